/*
 * A laser trigger that stays alive after hits. Each HPManager it touches gets the BulletData
 * applied through BulletCollider.ApplyFunction at most once, tracked in hitTargets.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletLaserCollider : MonoBehaviour
{
    public BulletData bullet;
    public BulletEffect be;
    private List<HPManager> hitTargets = new List<HPManager>();

    private void OnTriggerEnter(Collider other)
    {
        HPManager hpManager = other.GetComponentInParent<HPManager>();
        if (hpManager == null || bullet == null || hitTargets.Contains(hpManager))
            return;

        hitTargets.Add(hpManager);
        BulletCollider.ApplyFunction(hpManager, bullet, be);
    }
}
