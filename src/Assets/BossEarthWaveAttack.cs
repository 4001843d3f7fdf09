/*
 * Performs the boss's ground attack. After an initial delay it spawns waveCount copies of the
 * hitbox prefab, each farther in front of the boss and raised higher, with a crack sound and a
 * camera shake for each one. Each copy is lifted by its own coroutine and destroyed after
 * hitboxLifetime. CancelAttack, which OnDisable also calls, stops the spawning and, through the
 * shared isCancelled flag, freezes any lifts still running.
 */
using UnityEngine;
using System.Collections;

public class BossEarthWaveAttack : MonoBehaviour
{
    [Header("Configuración del ataque de tierra")]
    [SerializeField] private GameObject attackHitbox;
    [SerializeField] private CameraEffects cameraEffects;

    [Header("Ajustes de onda")]
    [SerializeField] private int waveCount = 5;
    [SerializeField] private float waveSpacing = 1.5f;
    [SerializeField] private float waveLiftHeight = 0.5f;
    [SerializeField] private float waveDelay = 0.2f;

    [Header("Comportamiento visual")]
    [SerializeField] private float riseSpeed = 3f;
    [SerializeField] private float hitboxLifetime = 2f;

    [Header("Tiempos y posición inicial")]
    [SerializeField] private float initialDelay = 0.5f;
    [SerializeField] private float frontOffset = 1f;

    private Coroutine waveCoroutine;
    private bool isAttacking = false;
    private bool isCancelled = false;

    private PlayerAudioManager playerAudioManager;

    void Start()
    {
        playerAudioManager = GetComponent<PlayerAudioManager>();
    }

    public void TriggerEarthWave()
    {
        // Only one wave runs at a time, so calls made during a wave are dropped.
        if (isAttacking) return;

        // Clears a cancel left over from an earlier wave so the new wave and its lifts can run.
        isCancelled = false;
        waveCoroutine = StartCoroutine(SpawnGroundWave());
    }

    public void CancelAttack()
    {
        // The flag also reaches the LiftOverTime coroutines, which StopCoroutine on waveCoroutine
        // does not stop because they were started separately.
        isCancelled = true;
        if (waveCoroutine != null)
        {
            StopCoroutine(waveCoroutine);
            waveCoroutine = null;
        }
        isAttacking = false;
    }

    private IEnumerator SpawnGroundWave()
    {
        isAttacking = true;

        if (initialDelay > 0f)
            yield return new WaitForSeconds(initialDelay);

        for (int i = 0; i < waveCount; i++)
        {
            if (isCancelled) break;

            if (attackHitbox != null)
            {
                // The i-th hitbox starts frontOffset + i * waveSpacing ahead and rises by i *
                // waveLiftHeight. With the defaults that is 1, 2.5, 4, 5.5 and 7 units ahead, with
                // rises of 0, 0.5, 1, 1.5 and 2.
                Vector3 startPosition = transform.position + transform.forward * (frontOffset + (i * waveSpacing));
                Vector3 targetPosition = startPosition + new Vector3(0f, i * waveLiftHeight, 0f);

                if (playerAudioManager != null)
                {
                    // Plays the sound registered under the child GameObject named "Crack".
                    playerAudioManager.PlayCommonAudio("Crack");
                }

                GameObject hitbox = Instantiate(attackHitbox, startPosition, transform.rotation);

                if (cameraEffects != null)
                {
                    cameraEffects.ShakeCamera(0.3f, 0.25f);
                }

                StartCoroutine(LiftOverTime(hitbox.transform, targetPosition, riseSpeed));
                // Destruction is timed from spawning, regardless of whether the lift has finished.
                Destroy(hitbox, hitboxLifetime);
            }

            yield return new WaitForSeconds(waveDelay);
        }

        isAttacking = false;
        waveCoroutine = null;
    }

    private IEnumerator LiftOverTime(Transform obj, Vector3 targetPos, float speed)
    {
        Vector3 startPos = obj.position;
        float t = 0f;

        while (t < 1f)
        {
            if (isCancelled) yield break;

            // t grows by speed per second, so with riseSpeed 3 the lift takes about a third of a
            // second, and Lerp clamps t at 1 on the last step.
            t += Time.deltaTime * speed;
            obj.position = Vector3.Lerp(startPos, targetPos, t);
            yield return null;
        }
    }

    private void OnDisable()
    {
        CancelAttack();
    }
}
