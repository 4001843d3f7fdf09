using System.Collections;
using UnityEngine;

public class LeafRandomJumpCubes : BaseBehaviour
{
    [Header("Jump Settings")]
    private float minJumpDelay = 1f;
    private float maxJumpDelay = 6f;

    [Header("Target Offset Settings")]
    private float maxOffsetX = 3f;
    private float maxOffsetZ = 3f;

    [Header("Idle Settings")]
    private float idleRadius = 5f;
    private float idleDelayMin = 2f;
    private float idleDelayMax = 7f;
    
    [Header("Attack First Jump Settings")]
    private float firstJumpDelay = 0.2f;

    // Internals
    private bool playerDetected = false;
    private Coroutine idleCoroutine;
    private Coroutine attackCoroutine;

    private void Start()
    {
        // Begin idle state
        idleCoroutine = StartCoroutine(IdleBehaviour());
    }

    private void Update()
    {
        // Transition from idle to attack on player detection
        if (!playerDetected && DetectionRadiusObject.CheckObjectInRange())
        {
            // Set first so this branch runs once and the idle loop stops at its next check.
            playerDetected = true;
            // This halts only the idle loop; an idle jump it already started runs on as its own
            // coroutine.
            if (idleCoroutine != null) StopCoroutine(idleCoroutine);
            SignalOn();
            if (attackCoroutine == null)
                attackCoroutine = StartCoroutine(AttackBehaviour());
        }
    }

    private IEnumerator IdleBehaviour()
    {
        while (!playerDetected)
        {
            // Wait a random time between min and max before the next idle jump
            float waitTime = Random.Range(idleDelayMin, idleDelayMax);
            yield return new WaitForSeconds(waitTime);

            // Choose a random spot around this object within idleRadius
            Vector3 randomPos = new Vector3(
                Random.Range(-idleRadius, idleRadius),
                0f,
                Random.Range(-idleRadius, idleRadius)
            );
            // Offsets fill a square of half-width idleRadius, so its corners reach about 7.07
            // units away.
            Vector3 target = transform.position + randomPos;

            // Do a jump to this idle target 
            yield return StartCoroutine(CubeJumpExplosionObject.Attack(target));
        }
    }

    private IEnumerator AttackBehaviour()
    {
        ChangeDetectionRadius(100f);
        yield return new WaitForSeconds(1);
        bool firstJump = true;
        // Continue jumping at random intervals until the object is destroyed.
        while (true)
        {
            // For the first jump, use the custom delay; afterwards, use a random delay.
            float waitTime = firstJump ? firstJumpDelay : Random.Range(minJumpDelay, maxJumpDelay);
            firstJump = false;
            yield return new WaitForSeconds(waitTime);
            // Add a random offset within defined bounds using the player's current position.
            Vector3 targetPos = GetPlayerPos();
            Vector3 randomOffset = new Vector3(
                Random.Range(-maxOffsetX, maxOffsetX),
                0,
                Random.Range(-maxOffsetZ, maxOffsetZ)
            );
            // Example: the player at (10,0,4) plus an offset of (-2,0,1.5) gives (8,0,5.5).
            Vector3 destinationPosition = targetPos + randomOffset;
            // Perform the jump attack to that location.
            yield return StartCoroutine(CubeJumpExplosionObject.Attack(destinationPosition));
        }
    }
}
