/*
 * Calls Kill on the HPManager of every object registered through AddEnemyToDelete, then spawns the
 * same scaled particle burst as the single-leaf effect. What each Kill does depends on that
 * manager's figure type, and some types do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeafDeadBoss : MonoBehaviour, IDeadAnimation
{

    [SerializeField] private GameObject deadEffectPrefab;

    /// <summary>
    /// Filled only through AddEnemyToDelete and never cleared here. Entries destroyed in the
    /// meantime compare equal to null through Unity's overloaded equality, so the loop skips them.
    /// </summary>
    List<GameObject> EnemiesToDelete = new List<GameObject>();
    public void PlayDeadAnimation()
    {
        foreach(GameObject pivote in EnemiesToDelete)
        {
            if (pivote != null)
            {
                // The search includes the registered object itself as well as its children.
                HPManager h = pivote.GetComponentInChildren<HPManager>();
                if (h != null)
                {
                    h.Kill();
                }

            }
        }
        if (deadEffectPrefab != null)
        {
            Vector3 scale = transform.GetChild(0).transform.localScale;
            GameObject effect = Instantiate(deadEffectPrefab, gameObject.transform.position, Quaternion.Euler(-90f, 0f, 0f));

            ParticleSystem ps = effect.GetComponent<ParticleSystem>();
            ParticleSystemRenderer psr = effect.GetComponent<ParticleSystemRenderer>();

            if (ps != null)
            {
                var emission = ps.emission;

                var bursts = new ParticleSystem.Burst[emission.burstCount];
                emission.GetBursts(bursts);

                if (bursts.Length > 0)
                {
                    bursts[0].count = 60;
                    emission.SetBursts(bursts);
                }

                var shape = ps.shape;
                shape.radius = shape.radius * scale.x;
                psr.minParticleSize = psr.minParticleSize * scale.x;
                psr.maxParticleSize = psr.maxParticleSize * scale.x;
            }

            effect.transform.parent = null;
        }
    }

    /// <summary>
    /// Duplicate registrations are ignored, so each object is killed at most once per call to
    /// PlayDeadAnimation.
    /// </summary>
    public void AddEnemyToDelete(GameObject enemy)
    {
        if (!EnemiesToDelete.Contains(enemy))
        {
            EnemiesToDelete.Add(enemy);
        }
    }
}
