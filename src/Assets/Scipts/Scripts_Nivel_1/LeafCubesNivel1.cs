/*
 * Runs a leaf cube that turns in place in a fixed pattern until a player enters its detection
 * radius, then keeps jumping at players. Start maps direction names to CubeRotationObject calls
 * and picks a starting direction from the object's name, so cubes numbered 1 to 4 start on
 * different directions. Update switches once from the idle coroutine to the attack coroutine.
 * playerDetected is never cleared, so the cube does not return to idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeafCubesNivel1 : BaseBehaviour
{
    [Header("Jump Settings")]
    [SerializeField] private float minJumpDelay = 1f;
    [SerializeField] private float maxJumpDelay = 6f;

    [Header("Target Offset Settings")]
    [SerializeField] private float maxOffsetX = 3f;
    [SerializeField] private float maxOffsetZ = 3f;

    [Header("Attack First Jump Settings")]
    [SerializeField] private float firstJumpDelay = 0.2f;

    private int currentIndex;
    private int offset;
    private string[] sequence = { "Right", "Front", "Left", "Back" };

    private bool playerDetected = false;
    private Coroutine idleCoroutine;
    private Coroutine attackCoroutine;

    private Dictionary<string, System.Action> rotationActions;

    void Start()
    {
        rotationActions = new Dictionary<string, System.Action>
        {
            { "Front", () => CubeRotationObject.RotateFront() },
            { "Back", () => CubeRotationObject.RotateBack() },
            { "Left", () => CubeRotationObject.RotateLeft() },
            { "Right", () => CubeRotationObject.RotateRight() }
        };

        string objectName = gameObject.name; // LeafCube1, LeafCube2, ...
        int contador;
        if(objectName.StartsWith("LeafCube") && int.TryParse(objectName.Replace("LeafCube", ""), out contador))
        {
            // Example: "LeafCube3" gives (3 - 1) % 4 = 2, so it starts with Left. A name that does
            // not parse leaves offset at 0, which is Right.
            offset = ((contador-1) % sequence.Length);
        }
        currentIndex = offset;

        idleCoroutine = StartCoroutine(IdleBehaviour());
    }

    private void Update()
    {

        // The null check on attackCoroutine keeps a second attack loop from starting.
        if (!playerDetected && DetectionRadiusObject.CheckObjectInRange())
        {
            playerDetected = true;

            if (idleCoroutine != null)
                StopCoroutine(idleCoroutine);

            SignalOn();

            if (attackCoroutine == null)
                attackCoroutine = StartCoroutine(AttackBehaviour());
        }
    }

    private IEnumerator IdleBehaviour()
    {
        // Each round waits 1 s, turns four times in the same direction 1.5 s apart, then moves on
        // to the next direction. The loop test only runs between rounds, but Update stops this
        // coroutine directly.
        while (!playerDetected)
        {
            yield return new WaitForSeconds(1);
            string action = sequence[currentIndex];
            for(int i = 0; i < 4; i++)
            {
                rotationActions[action]?.Invoke();

                yield return new WaitForSeconds(1.5f);
            }

            currentIndex = (currentIndex + 1) % sequence.Length;
        }
    }

    private IEnumerator AttackBehaviour()
    {
        ChangeDetectionRadius(13f);
        yield return new WaitForSeconds(1f);

        bool firstJump = true;

        while (true)
        {
            // Delay entre ataques (rápido en la primera, aleatorio luego)
            float delay = firstJump ? firstJumpDelay : Random.Range(minJumpDelay, maxJumpDelay);
            firstJump = false;
            yield return new WaitForSeconds(delay);

            Vector3 targetPos = GetClosestPlayerPos();

            // Pequeño offset aleatorio alrededor del jugador
            Vector3 offset = new Vector3(
                Random.Range(-maxOffsetX, maxOffsetX),
                0,
                Random.Range(-maxOffsetZ, maxOffsetZ)
            );

            // With the default settings, each jump lands within 3 units on x and z of the nearest
            // player.
            Vector3 finalTarget = targetPos + offset;

            // Atacar
            yield return StartCoroutine(CubeJumpExplosionObject.Attack(finalTarget));
        }
    }

}
