/*
 * A fired bullet flies along its forward axis at speed, with gravity off, and is destroyed after
 * lifeTime seconds. Its first trigger or collision with an object that has an HPManager on itself
 * or an ancestor applies the carried BulletData, then clears it and destroys the bullet.
 * ApplyFunction, also used by the laser, applies the damage; a Graphicable other than
 * GraphicableModify is first given the effect's type and afterwards moved from the old health to
 * the new.
 */
using UnityEngine;

public class BulletCollider : MonoBehaviour
{
    public BulletData bullet;
    public BulletEffect be;
    public float speed = 20f;
    public float lifeTime = 3f;

    private void Start()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        rb.useGravity = false;
        rb.velocity = transform.forward * speed;
        Destroy(gameObject, lifeTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        Hit(other);
    }

    private void OnCollisionEnter(Collision collision)
    {
        Hit(collision.collider);
    }

    private void Hit(Collider other)
    {
        HPManager hpManager = other.GetComponentInParent<HPManager>();
        if (hpManager == null || bullet == null)
            return;

        ApplyFunction(hpManager, bullet, be);
        bullet = null; // Bala gastada: un solo impacto
        Destroy(gameObject);
    }

    public static void ApplyFunction(HPManager hpManager, BulletData bullet, BulletEffect be)
    {
        // GraphicableModify mueve el cubo por su cuenta (ApplyDamage -> CheckHealthChange)
        Graphicable graphicable = hpManager.GetComponent<Graphicable>();
        if (graphicable == null || graphicable is GraphicableModify)
        {
            hpManager.ApplyDamage(bullet);
            return;
        }

        graphicable.ChangeType(be);
        float initialHealth = hpManager.Health;
        hpManager.ApplyDamage(bullet);
        graphicable.Move(initialHealth, hpManager.Health, be);
    }
}
