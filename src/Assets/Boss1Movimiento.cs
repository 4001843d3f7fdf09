/*
 * Drives the boss: each physics step it finds the nearest living player and walks toward it while
 * that player is inside startRadius. The first detection plays a camera intro that freezes the
 * boss. A background coroutine launches earth-wave attacks at random intervals, and coming within
 * stopRadius forces an attack with a one-second cooldown. The blockWalk and blockAttack flags are
 * shared by FixedUpdate, both attack routines and the intro, and BlockWalk/UnblockWalk let
 * Boss1Disassemble pause all of this from outside.
 */
using UnityEngine;

public class Boss1Movimiento : MonoBehaviour
{
    [Header("Movimiento")]
    [SerializeField] private float speed = 2f;
    /// <summary>
    /// Players farther than this are ignored; this radius also bounds the walk band and
    /// random-attack targets.
    /// </summary>
    [SerializeField] private float startRadius = 10f;
    /// <summary>
    /// Inside this distance the boss stops walking and forces an attack.
    /// </summary>
    [SerializeField] private float stopRadius = 3f;

    [Header("Ataque aleatorio")]
    [SerializeField] private float minAttackInterval = 3f;
    [SerializeField] private float maxAttackInterval = 6f;
    [SerializeField] private float attackDuration = 2f;

    [Header("Intro / Primera detección")]
    [SerializeField] private float introDelay1 = 2f;
    [SerializeField] private float introDelay2 = 2f;

    private PlayerManager playerManager;
    private GameObject[] playersGameObject;
    private Animator animator;
    private BossEarthWaveAttack earthAttack;
    private CameraEffects cameraEffects;

    /// <summary>
    /// Serialized, so setting it in the Inspector skips the intro sequence.
    /// </summary>
    [SerializeField] private bool hasStarted = false;
    private bool blockWalk = false;
    private bool blockAttack = false;
    private bool isAttacking = false;
    /// <summary>
    /// Set for the whole ForcedAttack coroutine, including its cooldown, so only one forced attack
    /// runs at a time.
    /// </summary>
    private bool isForcedAttacking = false;

    void Start()
    {
        playerManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
        animator = GetComponent<Animator>();
        earthAttack = GetComponent<BossEarthWaveAttack>();
        cameraEffects = Camera.main.GetComponent<CameraEffects>();

        if (playerManager == null)
            Debug.LogError("PlayerManager not found in scene!");

        if (earthAttack == null)
            Debug.LogError("BossEarthWaveAttack not found on this GameObject!");

        if (cameraEffects == null)
            Debug.LogWarning("⚠️ No se encontró CameraEffects en la cámara principal.");

        // The routine loops forever for as long as this component runs coroutines.
        StartCoroutine(RandomAttackRoutine());
    }

    void FixedUpdate()
    {
        // While blocked, the boss does no targeting at all and holds the idle animation.
        if (blockWalk)
        {
            animator.SetBool("isWalking", false);
            animator.SetBool("isAttacking", false);
            return;
        }

        playersGameObject = playerManager.GetPlayersGameobject();
        GameObject closestPlayer = null;
        float closestDistance = Mathf.Infinity;

        foreach (GameObject player in playersGameObject)
        {
            // Destroyed or empty entries and players whose Info reports Muerto are never chosen as
            // targets.
            if (player == null) continue;

            Info playerInfo = player.GetComponent<Info>();
            if (playerInfo == null || playerInfo.estado == EstadoJugador.Muerto)
                continue;

            float distance = Vector3.Distance(transform.position, player.transform.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestPlayer = player;
            }
        }

        // With no reachable player the boss idles and isAttacking is cleared here, even if an
        // attack coroutine is still waiting.
        if (closestPlayer == null || closestDistance > startRadius)
        {
            animator.SetBool("isWalking", false);
            animator.SetBool("isAttacking", false);
            isAttacking = false;
            return;
        }

        // 🎬 INTRO cuando se detecta por primera vez a un jugador
        if (!hasStarted)
        {
            // The intro sets blockWalk, so the following steps return early above until the intro
            // finishes.
            hasStarted = true;
            StartCoroutine(BossIntroSequence());
            return;
        }

        // The target is flattened to the boss's own height so the boss moves only horizontally.
        // For example, boss at (0,0,0) and player at (3,5,4) give direction (3,0,4) and distance
        // 5, while the 3D distance used for selection was about 7.07.
        Vector3 direction = new Vector3(closestPlayer.transform.position.x, transform.position.y, closestPlayer.transform.position.z) - transform.position;
        float distanceToPlayer = direction.magnitude;

        bool isWalking = false;

        // Walks only in the band stopRadius < distance <= startRadius and never while an attack is
        // playing.
        if (!isAttacking && distanceToPlayer <= startRadius && distanceToPlayer > stopRadius)
        {
            isWalking = true;
            direction.Normalize();
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so speed is in units
            // per second.
            transform.position += direction * speed * Time.deltaTime;

            Quaternion targetRotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up);
            // A factor of 5 * deltaTime turns the boss gradually toward the target instead of
            // snapping to it.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 5f * Time.deltaTime);
        }
        else if (distanceToPlayer <= stopRadius && !isAttacking && !isForcedAttacking)
        {
            isWalking = false;
            // The !isForcedAttacking condition keeps this from starting a new coroutine every
            // physics step while the player stays close.
            StartCoroutine(ForcedAttack());
        }

        animator.SetBool("isWalking", isWalking);
        animator.SetBool("isAttacking", isAttacking);
    }

    private System.Collections.IEnumerator RandomAttackRoutine()
    {
        while (true)
        {
            float waitTime = Random.Range(minAttackInterval, maxAttackInterval);
            // Skipped ticks still use up this wait, so the next chance comes after a new random
            // interval.
            yield return new WaitForSeconds(waitTime);

            // Attacks are held during the intro, during disassembly and during a forced attack,
            // and before the first detection.
            if (blockAttack || blockWalk || isForcedAttacking || !hasStarted)
                continue;

            playersGameObject = playerManager.GetPlayersGameobject();
            bool hasValidTarget = false;

            foreach (GameObject player in playersGameObject)
            {
                if (player == null) continue;

                Info playerInfo = player.GetComponent<Info>();
                if (playerInfo == null || playerInfo.estado == EstadoJugador.Muerto)
                    continue;

                float distance = Vector3.Distance(transform.position, player.transform.position);
                // Any living player within startRadius is enough, so the loop stops at the first
                // match.
                if (distance <= startRadius)
                {
                    hasValidTarget = true;
                    break;
                }
            }

            if (hasValidTarget)
            {
                isAttacking = true;
                animator.SetBool("isAttacking", true);

                if (earthAttack != null)
                {
                    // TriggerEarthWave returns without effect if a wave is already running.
                    earthAttack.TriggerEarthWave();
                }

                yield return new WaitForSeconds(attackDuration);
                isAttacking = false;
                animator.SetBool("isAttacking", false);
            }
        }
    }

    private System.Collections.IEnumerator ForcedAttack()
    {
        isForcedAttacking = true;
        isAttacking = true;
        animator.SetBool("isWalking", false);
        animator.SetBool("isAttacking", true);

        if (earthAttack != null)
        {
            earthAttack.TriggerEarthWave();
        }

        yield return new WaitForSeconds(attackDuration);

        isAttacking = false;
        animator.SetBool("isAttacking", false);

        // This extra second is a cooldown: isAttacking is already false, but no new forced attack
        // can start until the flag clears.
        yield return new WaitForSeconds(1f);
        isForcedAttacking = false;
    }

    private System.Collections.IEnumerator BossIntroSequence()
    {
        blockWalk = true;
        blockAttack = true;
        animator.SetBool("isWalking", false);
        animator.SetBool("isAttacking", false);

        // The boss stays frozen for introDelay1 + introDelay2, plus 0.3 seconds when a camera
        // effect is played.
        yield return new WaitForSeconds(introDelay1);

        if (cameraEffects != null)
        {
            // Zooms toward a point 22 units above and 18 units behind the boss along world Z.
            cameraEffects.ZoomEffect(transform.position + new Vector3(0, 22f, -18f), 0.8f, 2f);
            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(introDelay2);

        // 🔓 DESBLOQUEAR después de la intro
        blockWalk = false;
        blockAttack = false;
    }

    /// <summary>
    /// Called by Boss1Disassemble.Desarmar. It clears the attack state but does not stop attack
    /// coroutines that are already running.
    /// </summary>
    public void BlockWalk()
    {
        blockWalk = true;
        blockAttack = true;
        animator.SetBool("isWalking", false);
        animator.SetBool("isAttacking", false);
        isAttacking = false;
    }

    public void UnblockWalk()
    {
        blockWalk = false;
        blockAttack = false;
    }
    /// <summary>
    /// Draws filled spheres for the start and stop radii at all times, and outlines when the object
    /// is selected.
    /// </summary>
    private void OnDrawGizmos()
{
        Gizmos.color = new Color(1, 0.5f, 0, 0.2f); // naranja translúcido
        Gizmos.DrawSphere(transform.position, startRadius);

        Gizmos.color = new Color(1, 0, 0, 0.3f); // rojo translúcido
        Gizmos.DrawSphere(transform.position, stopRadius);
}

private void OnDrawGizmosSelected()
{
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, startRadius);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, stopRadius);
}
}
