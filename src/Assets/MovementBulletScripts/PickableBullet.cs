/*
 * Collectible bullet that a player can swallow, carry and throw back out. EatBullet writes the
 * bullet's effect, colour and data into the player's Info, turns off its physics and flies it in
 * an arc into the caller, where it is parented and hidden. LaunchAway clears that Info, unparents
 * the bullet and throws it with an impulse, turning collisions back on after a short delay.
 * Touching a DeadFloor trigger returns it to its spawn point, and a thrown bullet left too far
 * away is replaced there by a copy.
 */
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class PickableBullet : MonoBehaviour
{
    public BulletEffect bulletEffect;
    public BulletColor bulletColor;
    public BulletData function;
    private bool startAnimation = false;
    private Transform child;
    private Vector3 initialPosition;

    /// <summary>
    /// True from swallowing until LaunchAway, and the far-away check skips replacement while it is
    /// true.
    /// </summary>
    public bool isInsidePlayer = false;
    public float maxDistanceToRespawn;

    /// <summary>
    /// Records the spawn point; this also holds for copies made by CheckReturnToInitialPosition,
    /// because they are created at that point.
    /// </summary>
    private void Awake()
    {
        child = transform.GetChild(0);
        initialPosition = transform.position; // Guardamos la posición inicial
    }

    private void Start()
    {
        // Zero or negative means unset and falls back to 2000 units.
        if (maxDistanceToRespawn <= 0)
            maxDistanceToRespawn = 2000;
        string path = bulletColor.ToString();
        // The enum name picks the material, so ROJO loads BulletsMaterial/ROJO from a Resources
        // folder.
        Material materialToApply = Resources.Load("BulletsMaterial/" + path) as Material;
        GetComponent<Renderer>().material = materialToApply;
    }

    public void EatBullet(GameObject caller)
    {
        caller.GetComponentInParent<Info>().SetBulletEffect(bulletEffect);
        caller.GetComponentInParent<Info>().SetBulletPanelColor(bulletColor);
        caller.GetComponentInParent<Info>().SetBulletDomain(function);
        caller.GetComponent<BulletEat>().SuscribeBulletToThrow(gameObject);
        caller.GetComponent<BulletEat>().CantEat();
        isInsidePlayer = true;

        // The Info and BulletEat updates above happen on every call, but the flight starts only
        // once, until ResetBulletState clears startAnimation.
        if (!startAnimation)
        {
            startAnimation = true;

            caller.GetComponentInParent<Info>().SetBulletData(function);

            Collider myCollider = GetComponent<Collider>();
            Collider childCollider = child.GetComponent<Collider>();
            if (myCollider != null && childCollider != null)
            {
                myCollider.enabled = false;
                childCollider.enabled = false;
            }

            Rigidbody rb = GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.useGravity = false;
                rb.isKinematic = true;
            }

            StartCoroutine(MoveToTarget(caller));
        }
    }

    IEnumerator MoveToTarget(GameObject caller)
    {
        Vector3 startPosition = transform.position;
        float duration = 0.5f;
        float elapsedTime = 0f;
        float height = 2f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float progress = elapsedTime / duration;

            // The target is read again each frame, so the bullet follows a moving caller; the sine
            // adds an arc that peaks 2 units up halfway through, at 0.25 s.
            Vector3 targetPosition = caller.transform.position;
            Vector3 newPosition = Vector3.Lerp(startPosition, targetPosition, progress);
            float heightOffset = Mathf.Sin(Mathf.PI * progress) * height;
            newPosition.y += heightOffset;
            transform.position = newPosition;

            yield return null;
        }

        // Snapping to the caller removes the last frame's overshoot before parenting, so the
        // bullet rides along inside the player.
        transform.position = caller.transform.position;
        transform.SetParent(caller.transform);

        BulletEat bulletEat = caller.GetComponentInParent<BulletEat>();
        if (bulletEat != null)
        {
            bulletEat.SuscribeBulletToThrow(gameObject);
            bulletEat.BulletIsInside();
        }

        GetComponent<MeshRenderer>().enabled = false;
    }

    public void LaunchAway(GameObject caller)
    {
        GetComponent<MeshRenderer>().enabled = true;

        transform.SetParent(null);

        caller.GetComponent<BulletEat>().SuscribeBulletToThrow(null);
        caller.GetComponentInParent<Info>().SetBulletData(null);
        caller.GetComponentInParent<Info>().SetBulletPanelColor(BulletColor.CELESTE);
        caller.GetComponentInParent<Info>().SetBulletEffect(BulletEffect.NORMAL);
        caller.GetComponentInParent<Info>().SetBulletDomain(null);

        Vector3 randomDirection = Random.onUnitSphere;
        randomDirection.y = 0f;
        randomDirection.Normalize();

        float randomDistance = 1.5f;
        Vector3 randomPosition = transform.position + randomDirection * randomDistance;

        StartCoroutine(MoveToRandomPosition(randomPosition, caller));

        isInsidePlayer = false;
        StartCoroutine(CheckReturnToInitialPosition());
    }

    IEnumerator MoveToRandomPosition(Vector3 targetPosition, GameObject caller)
    {
        ResetBulletStateGravity();

        Rigidbody rb = GetComponent<Rigidbody>();

        if (rb != null)
        {
            rb.isKinematic = false;

            // A forward of (0,0,1) gives (0,3,1)/√10, so the 12-unit impulse is about (0, 11.4,
            // 3.8), mostly upward with some forward throw.
            Vector3 forceDirection = (caller.transform.forward + Vector3.up * 3f).normalized;
            float forceMagnitude = 12f;
            Vector3 forceToAdd = forceDirection * forceMagnitude;

            rb.AddForce(forceToAdd, ForceMode.Impulse);

            // Colliders stay disabled for these first 0.25 s of flight; without a Rigidbody they
            // are restored at once.
            yield return new WaitForSeconds(0.25f);
        }

        ResetBulletState(caller);
    }

    void ResetBulletState(GameObject caller)
    {
        Collider myCollider = GetComponent<Collider>();
        Collider childCollider = child.GetComponent<Collider>();
        if (myCollider != null && childCollider != null)
        {
            myCollider.enabled = true;
            childCollider.enabled = true;
        }

        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.isKinematic = false;
        }

        // Clearing startAnimation and calling CanEat lets the same player swallow the bullet
        // again.
        startAnimation = false;
        caller.GetComponent<BulletEat>().CanEat();
    }

    void ResetBulletStateGravity()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.useGravity = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DeadFloor"))
        {
            RespawnToInitialPosition();
        }
    }

    void RespawnToInitialPosition()
    {
        // Rotation and velocities are zeroed too, so the bullet restarts from rest with gravity
        // on.
        transform.position = initialPosition;
        transform.rotation = Quaternion.identity;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }

        // Reestablecer el estado de la bala
        ResetBulletStateGravity();
    }

    /// <summary>
    /// Checks once, 20 s after a throw. If the bullet is still farther than maxDistanceToRespawn
    /// and not held, a copy is spawned at the start point and this one is destroyed.
    /// </summary>
    IEnumerator CheckReturnToInitialPosition()
    {
        float minTimeOut = 20f;
        float maxDistance = maxDistanceToRespawn; // La distancia máxima permitida antes de volver a la posición inicial
        yield return new WaitForSeconds(minTimeOut);

        float distanceFromInitialPosition = Vector3.Distance(transform.position, initialPosition);
        if (distanceFromInitialPosition > maxDistance && !isInsidePlayer)
        {
            Instantiate(gameObject, initialPosition, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
