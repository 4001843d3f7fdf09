using System.Collections;
using UnityEngine;

/// <summary>
/// After a 5 second wait, fades the material's "Alpha" property to 0 over 2 seconds, then destroys
/// the object.
/// </summary>
public class DissapearCrack : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(Dissapear());
    }

    private IEnumerator Dissapear()
    {
        // Esperar 5 segundos
        yield return new WaitForSeconds(5f);

        // Calcular variables para el fade-out
        float fadeDuration = 2f; // Duración del desvanecimiento
        float elapsedTime = 0f;

        // Obtener el material y la propiedad Alpha
        Renderer renderer = GetComponent<Renderer>();
        // Reading .material gives this renderer its own material instance, so the fade leaves
        // other objects that share the material untouched.
        Material material = renderer.material;
        float startAlpha = material.GetFloat("Alpha");
        float targetAlpha = 0f;

        // Realizar el fade-out
        while (elapsedTime < fadeDuration)
        {
            float t = elapsedTime / fadeDuration;
            float currentAlpha = Mathf.Lerp(startAlpha, targetAlpha, t);
            material.SetFloat("Alpha", currentAlpha);

            // Time advances after the value is set, so the last frame in the loop still has alpha
            // slightly above 0.
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Asegurarse de que el valor final de Alpha sea 0
        material.SetFloat("Alpha", targetAlpha);

        // Destruir el objeto
        Destroy(gameObject);
    }
}
