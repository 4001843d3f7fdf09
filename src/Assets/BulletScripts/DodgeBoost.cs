/*
 * Animates two child objects while this object sits inside a trigger tagged DodgeBoostZone. On
 * entry both children grow to fixed uniform sizes and spin in opposite directions; on exit they
 * stop spinning and shrink back. The trigger callbacks flip isInside and restart a single scaling
 * coroutine, and Update reads isInside each frame to decide whether to rotate.
 */
using System.Collections;
using UnityEngine;

public class DodgeBoost : MonoBehaviour
{
    public float rotationSpeed = 180f;
    public float scaleUpTime = 0.25f; // Tiempo de crecimiento
    public float scaleDownTime = 0.15f; // Tiempo de encogimiento

    // Tamaños específicos para cada hijo
    public float targetScaleChild0 = 0.125f;  // Tamaño al estar dentro para el primer hijo
    public float targetScaleChild1 = 0.25f;  // Tamaño al estar dentro para el segundo hijo

    private Transform child0;
    private Transform child1;
    private Vector3 originalScale0;
    private Vector3 originalScale1;
    private Vector3 targetScale0;
    private Vector3 targetScale1;
    private bool isInside = false;

    void Start()
    {
        // Needs at least two children, and their scales at startup are what exit restores.
        child0 = transform.GetChild(0);
        child1 = transform.GetChild(1);

        originalScale0 = child0.localScale;
        originalScale1 = child1.localScale;

        // Asignar los tamaños objetivo específicos
        targetScale0 = Vector3.one * targetScaleChild0;
        targetScale1 = Vector3.one * targetScaleChild1;
    }

    void Update()
    {
        if (isInside)
        {
            // Rotate defaults to local space, so at 180 degrees per second and 60 fps each child
            // turns 3 degrees about its own Z axis per frame.
            child0.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
            child1.Rotate(Vector3.forward, -rotationSpeed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DodgeBoostZone") && !isInside)
        {
            isInside = true;
            // Only one scaling coroutine may run at a time, so an unfinished shrink is cancelled
            // before growing starts.
            StopAllCoroutines();
            StartCoroutine(ScaleChildren(originalScale0, targetScale0, originalScale1, targetScale1, scaleUpTime));
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("DodgeBoostZone") && isInside)
        {
            isInside = false;
            StopAllCoroutines();
            // Shrinking starts from the current scales, so a grow cut short part way eases back
            // from wherever it stopped instead of jumping.
            StartCoroutine(ScaleChildren(child0.localScale, originalScale0, child1.localScale, originalScale1, scaleDownTime));
        }
    }

    private IEnumerator ScaleChildren(Vector3 start0, Vector3 end0, Vector3 start1, Vector3 end1, float duration)
    {
        float elapsed = 0f;

        while (elapsed < duration)
        {
            float t = elapsed / duration;
            child0.localScale = Vector3.Lerp(start0, end0, t);
            child1.localScale = Vector3.Lerp(start1, end1, t);
            elapsed += Time.deltaTime;
            yield return null;
        }

        // If duration is zero or less the loop is skipped and the children snap straight to their
        // end scales.
        child0.localScale = end0;
        child1.localScale = end1;
    }
}
