using System.Collections;
using UnityEngine;

public class Pedestal : MonoBehaviour
{
    /// <summary>
    /// Holds the running animation so that a new BajarPedestal call stops it and restarts from the
    /// current scale.
    /// </summary>
    private Coroutine currentRoutine;

    // Método público para iniciar la bajada
    public void BajarPedestal(float finalScaleY, float duration)
    {
        // Detenemos cualquier coroutine en curso
        if (currentRoutine != null)
            StopCoroutine(currentRoutine);

        // Iniciamos la coroutine de bajada
        currentRoutine = StartCoroutine(AnimarBajada(finalScaleY, duration));
    }

    /// <summary>
    /// Only Y changes, from the scale at call time to targetY. X and Z are kept, and a duration of
    /// 0 snaps straight to the target.
    /// </summary>
    private IEnumerator AnimarBajada(float targetY, float duration)
    {
        Vector3 initialScale = transform.localScale;
        float elapsed = 0f;

        // Animamos la prolongación en el eje Y
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // The clamp keeps the last frame from overshooting targetY.
            float t = Mathf.Clamp01(elapsed / duration);
            float newY = Mathf.Lerp(initialScale.y, targetY, t);
            transform.localScale = new Vector3(initialScale.x, newY, initialScale.z);
            yield return null;
        }

        // Fijamos la escala final en Y
        transform.localScale = new Vector3(initialScale.x, targetY, initialScale.z);

        currentRoutine = null;
    }
}
