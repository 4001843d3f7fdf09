/*
 * Spins the cube in place with a yaw that speeds up and then eases, pauses, then slides it across
 * XZ toward a destination while it spins the other way, and finally turns it back to its starting
 * rotation. The destination is the bounds center when the child collider starts outside
 * movementBounds, otherwise an offset along the facing captured in Start, otherwise the target's
 * position. Attack is a coroutine and relies on Start having cached the child collider and the
 * initial axes.
 */
using System.Collections;
using UnityEngine;

// Script que genera un movimiento rotativo que llama a un objeto y lo ataca hasta pararse y llegar al objeto-
// sigue un patrón que va acelerando poco a poco conforme más avanza el cubo, cuando va a impactar haya un poco
// de tiempo mirandolo y luego se mueve en el objeto a una cierta velocidad y tiempo que pueden eventualmente cambiarse.

public class CubeIceMovement : MonoBehaviour {
    public enum DirectionIceCube{
        Nothing,
        Front,
        Right
    }
    private Vector3 targetPosition;
    private float minVelocity;
    private float minRotationSpeed;
    private float initialVelocity;
    [SerializeField] private float rotationSpeed;
    private Quaternion initialRotation;
    [SerializeField] private float rotationDuration;
    [SerializeField] private DirectionIceCube directionIceCube;
    [SerializeField] private float directionStrength;
    /// <summary>
    /// These are captured once in Start, so the Front and Right offsets follow the spawn facing,
    /// not the facing left after spins.
    /// </summary>
    private Vector3 forwardInitial, rightInitial;

    [Header("Límites de movimiento (solo en XZ)")]
    public BoxCollider movementBounds;
    private BoxCollider childBoxCollider;

    private void Start()
    {
        minVelocity = 2f;
        minRotationSpeed = 80;

        forwardInitial = transform.forward;
        rightInitial = transform.right;

        if (transform.childCount > 0)
        {
            childBoxCollider = transform.GetChild(0).GetComponent<BoxCollider>();
            if (childBoxCollider == null)
            {
                Debug.LogError("❌ El hijo 0 no tiene BoxCollider.");
            }
        }
        else
        {
            Debug.LogError("❌ No hay hijos. Se esperaba un hijo con BoxCollider en index 0.");
        }
    }

    public IEnumerator Attack(Transform target)
    {
        if (target == null) yield break;

        bool forceReturnToCenter = false;
        Vector3 centerTarget = Vector3.zero;

        // The outside test compares the child collider center, in the bounds' local space, with
        // half the bounds size; if it is outside, the cube heads to the bounds center at its own
        // height.
        if (movementBounds != null && childBoxCollider != null)
        {
            Vector3 worldCenter = childBoxCollider.bounds.center;
            Vector3 localCenter = movementBounds.transform.InverseTransformPoint(worldCenter);
            Vector3 halfSize = movementBounds.size * 0.5f;

            if (Mathf.Abs(localCenter.x) > halfSize.x || Mathf.Abs(localCenter.y) > halfSize.y || Mathf.Abs(localCenter.z) > halfSize.z)
            {
                forceReturnToCenter = true;
                centerTarget = movementBounds.bounds.center;
                centerTarget.y = transform.position.y;
            }
        }
        // Zero values get defaults that are written back to the fields. Because rotationSpeed is
        // reset to 0 at the end, each call restarts from 60, while a randomly chosen duration
        // stays fixed for later calls.
        rotationDuration = rotationDuration != 0 ? rotationDuration : Random.Range(3f, 5f);
        rotationSpeed = rotationSpeed != 0 ? rotationSpeed : 60;

        float elapsedTime = 0f;
        float maxRotationSpeed = rotationSpeed;
        initialRotation = transform.rotation;

        while (elapsedTime < rotationDuration)
        {
            // Speed climbs by 150 degrees per second each second until the last second, then
            // eases. For example, a start of 60 and a duration of 4 s give about 510 at the 3 s
            // mark, and that becomes maxRotationSpeed.
            if (elapsedTime < rotationDuration - 1f)
            {
                rotationSpeed += Time.deltaTime * 150f;
                maxRotationSpeed = rotationSpeed;
            }
            else
            {

                float t = elapsedTime - (rotationDuration - 1f);
                float easing = Mathf.Lerp(1f, 0.1f, t);
                // Each frame removes a fraction easing*deltaTime of the speed, with easing sliding
                // from 1 to 0.1 over the final second; the floor below keeps the speed at least
                // 80.
                rotationSpeed = Mathf.Lerp(rotationSpeed, 0f, easing * Time.deltaTime);
            }

            rotationSpeed = Mathf.Max(minRotationSpeed, rotationSpeed);
            transform.Rotate(0f, rotationSpeed * Time.deltaTime, 0f);
            maxRotationSpeed = Mathf.Max(maxRotationSpeed, rotationSpeed);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        yield return new WaitForSeconds(0.3f);

        if (forceReturnToCenter)
        {
            targetPosition = centerTarget;
        }
        else if (directionIceCube != DirectionIceCube.Nothing)
        {
            Vector3 directionOffset = Vector3.zero;

            switch (directionIceCube)
            {
                case DirectionIceCube.Front:
                    directionOffset = forwardInitial * directionStrength;
                    break;
                case DirectionIceCube.Right:
                    directionOffset = rightInitial * directionStrength;
                    break;
            }

            targetPosition = transform.position + directionOffset;
            targetPosition.y = transform.position.y;
        }
        else
        {
            targetPosition = target.position;
            targetPosition.y = transform.position.y;
        }

        // Travel speed comes from the peak spin: 510 / 30 = 17 units per second, and the aim point
        // is pushed 17 * 0.3 = 5.1 units past the destination along the travel direction.
        initialVelocity = maxRotationSpeed / 30;

        Vector3 direction = (targetPosition - transform.position).normalized;
        float overshootDistance = initialVelocity * 0.3f;
        Vector3 overshootTarget = targetPosition + direction * overshootDistance;
        Vector3 startPosition = transform.position;
        overshootTarget.y = startPosition.y;

        float distance = Vector3.Distance(startPosition, overshootTarget);
        float velocity = initialVelocity;
        float timerFinal = 0f;

        while (true)
        {
            // Leaving the bounds ends travel early, except on a return-to-center trip, which
            // starts outside and must be allowed to move.
            if (movementBounds != null && childBoxCollider != null && !forceReturnToCenter)
            {
                Vector3 worldCenter = childBoxCollider.bounds.center;
                Vector3 localCenter = movementBounds.transform.InverseTransformPoint(worldCenter);

                Vector3 halfSize = movementBounds.size * 0.5f;
                if (Mathf.Abs(localCenter.x) > halfSize.x || Mathf.Abs(localCenter.y) > halfSize.y || Mathf.Abs(localCenter.z) > halfSize.z)
                {
                    break;
                }
            }

            if (distance > 0.01f)
            {
                float moveSpeed = velocity * Time.deltaTime;
                Vector3 movedPos = Vector3.MoveTowards(transform.position, overshootTarget, moveSpeed);
                transform.position = new Vector3(movedPos.x, startPosition.y, movedPos.z);

                distance = Vector3.Distance(transform.position, overshootTarget);
                float curveFactor = 20f * (velocity / initialVelocity);
                // Velocity decays faster as the remaining distance shrinks and as speed rises
                // relative to the start, but it never drops below minVelocity of 2, so the cube
                // keeps creeping toward the point.
                velocity -= velocity * Time.deltaTime / distance * curveFactor;
                velocity = Mathf.Max(minVelocity, velocity);
                rotationSpeed -= 60f * Time.deltaTime;
                rotationSpeed = Mathf.Max(minRotationSpeed, rotationSpeed);
            }
            else if (timerFinal < 1.5f)
            {
                timerFinal += Time.deltaTime;
                rotationSpeed -= 50f * Time.deltaTime;
                rotationSpeed = Mathf.Max(minRotationSpeed, rotationSpeed);
            }
            else
            {
                float angleToReturn = Quaternion.Angle(transform.rotation, initialRotation);
                if (angleToReturn < 1f) break;
            }

            // A negative yaw spins opposite to the charge-up spin.
            transform.Rotate(0f, -rotationSpeed * Time.deltaTime, 0f);
            yield return null;
        }

        // This is reached after an early break at the bounds as well. It turns the shortest way
        // back at the current speed, then snaps exactly and clears the speeds for the next call.
        while (Quaternion.Angle(transform.rotation, initialRotation) > 1f)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, initialRotation, rotationSpeed * Time.deltaTime);
            yield return null;
        }

        transform.rotation = initialRotation;
        rotationSpeed = 0;
        initialVelocity = 0f;
    }
}
