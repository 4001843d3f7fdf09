/*
 * Moves a platform along one local axis in proportion to a number it receives. It eases from its
 * current spot to the target over moveDuration. A new number stops any move in progress and starts
 * again from wherever the platform is.
 */
using System.Collections;
using UnityEngine;

public class SizeNumberPlataformCube : MonoBehaviour, ISizeNumber
{
    public enum MoveAxis { X, Y, Z }

    [Header("Movimiento")]
    [SerializeField] private MoveAxis moveAxis;
    [SerializeField] private float movePerUnit = 0.5f;
    [SerializeField] private float moveDuration = 0.5f;


    private Vector3 initialPosition;
    private Coroutine moveCoroutine;


    private void Start()
    {
        initialPosition = transform.localPosition;

    }
    public void SetNumber(float number)
    {
        Vector3 direction = GetDirectionVector();
        // The target is measured from the Start position, not the current one. With axis Y,
        // movePerUnit 0.5 and number 4, the target is the initial position plus (0, 2, 0).
        // Negative numbers move the other way.
        Vector3 targetPosition = initialPosition + direction * number * movePerUnit;

        // Outside play mode, or when this component is inactive, no coroutine is started and the
        // call does nothing.
        if (!Application.isPlaying || !this.isActiveAndEnabled)
            return;

        if (moveCoroutine != null) StopCoroutine(moveCoroutine);

        moveCoroutine = StartCoroutine(MoveSmoothly(targetPosition));
    }

    private IEnumerator MoveSmoothly(Vector3 targetPosition)
    {
        Vector3 startPos = transform.localPosition;
        float elapsed = 0f;

        while (elapsed < moveDuration)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / moveDuration);
            // Smoothstep curve: t = 0.25 gives 0.15625 and t = 0.5 gives 0.5, so the motion eases
            // in and out.
            float smoothT = t * t * (3f - 2f * t);

            transform.localPosition = Vector3.Lerp(startPos, targetPosition, smoothT);
            yield return null;
        }

        // Also sets the final position when moveDuration is zero or less and the loop never runs.
        transform.localPosition = targetPosition;
        moveCoroutine = null;
    }

    private Vector3 GetDirectionVector()
    {
        switch (moveAxis)
        {
            case MoveAxis.X: return Vector3.right;
            case MoveAxis.Y: return Vector3.up;
            case MoveAxis.Z: return Vector3.forward;
            default: return Vector3.zero;
        }
    }
}
