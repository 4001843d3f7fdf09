/*
 * Plays a timed end-of-level sequence each time the object is enabled, then waits for an answer.
 * Correcto flashes the final panel green and loads the Inicio scene; Incorrecto flashes it red and
 * back. Awake caches the panel Image and an opaque copy of its colour, which the red flash returns
 * to. The oneTime flag makes the first Correcto final, and later calls to either answer method do
 * nothing.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Fin : MonoBehaviour
{
    public GameObject confeti;

    public GameObject texto1;

    public GameObject texto2;

    public GameObject texto3;

    public GameObject panelFinal;

    public GameObject pregunta;

    public PlayerAudioManager audioManager;
    private Image panelImage;
    private Color originalColor;

    private bool oneTime = false;

    private void Awake()
    {
        if (panelFinal != null)
        {
            panelImage = panelFinal.GetComponent<Image>();
            if (panelImage != null)
            {
                originalColor = panelImage.color;
                originalColor.a = 1f; // <- Forzar alpha a 255
            }
        }
    }

    private void OnEnable()
    {
        // Unity stops this object's coroutines when it is deactivated, so each enable restarts the
        // sequence from its first step.
        finNivel();
    }

    [ContextMenu("Ejecutar finNivel")]
    public void finNivel()
    {
        StartCoroutine(SecuenciaFinal());
    }

    /// <summary>
    /// Shows confetti at 1 s, texto1 at 5 s and texto2 at 7 s. It fades the panel in from 13 s over
    /// 2 s, swaps to texto3 about 1 s later and replaces it with the question 4 s after that,
    /// roughly 20 s in total.
    /// </summary>
    IEnumerator SecuenciaFinal()
    {
        TimeManager levelTime = FindObjectOfType<TimeManager>();
        if (levelTime != null)
            levelTime.SetTimeLevel(0); // Detener tiempo

        // Esperar inicial
        yield return new WaitForSeconds(1f);

        // Activar confeti
        confeti.SetActive(true);

        yield return new WaitForSeconds(4f);

        // Mostrar texto1
        texto1.SetActive(true);

        yield return new WaitForSeconds(2f);

        // Mostrar texto2
        texto2.SetActive(true);

        yield return new WaitForSeconds(6f);

        // Activar panel final con fade in
        panelFinal.SetActive(true);
        if (panelImage != null)
        {
            Color panelColor = panelImage.color;
            panelColor.a = 0f;
            panelImage.color = panelColor;

            float fadeDuration = 2f;
            float elapsed = 0f;

            while (elapsed < fadeDuration)
            {
                elapsed += Time.deltaTime;
                // Alpha follows elapsed divided by 2, so it is 0.5 after one second; Clamp01 stops
                // the last frame from overshooting above 1.
                panelColor.a = Mathf.Clamp01(elapsed / fadeDuration);
                panelImage.color = panelColor;
                yield return null;
            }

            panelColor.a = 1f;
            panelImage.color = panelColor;
        }

        yield return new WaitForSeconds(1f);

        // Mostrar texto3 y desactivar los anteriores
        texto1.SetActive(false);
        texto2.SetActive(false);
        texto3.SetActive(true);

        yield return new WaitForSeconds(4f);

        // Desactivar texto3
        texto3.SetActive(false);

        // Activar pregunta
        pregunta.SetActive(true);
    }


    /// <summary>
    /// Lerps the panel from its current colour to an opaque target over duration. With revert it
    /// holds for 0.5 s and then lerps back to the cached original colour.
    /// </summary>
    private IEnumerator FadePanelColor(Color targetColor, float duration, bool revert = false)
    {
        if (panelImage == null) yield break;

        Color startColor = panelImage.color;
        float elapsed = 0f;

        // Asegurarse de que el color objetivo también tenga alpha 255
        targetColor.a = 1f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            panelImage.color = Color.Lerp(startColor, targetColor, elapsed / duration);
            yield return null;
        }

        panelImage.color = targetColor;

        // Esperar y volver al color original si se pide
        if (revert)
        {
            yield return new WaitForSeconds(0.5f);

            elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                panelImage.color = Color.Lerp(targetColor, originalColor, elapsed / duration);
                yield return null;
            }

            // Forzar alpha a 255 al finalizar
            originalColor.a = 1f;
            panelImage.color = originalColor;
        }
    }



    private IEnumerator CorrectoCoroutine()
    {
        // The fade runs as its own coroutine, so the 6.5 s wait before loading Inicio overlaps the
        // 0.6 s flash and the sound.
        StartCoroutine(FadePanelColor(Color.green, 0.6f));
        audioManager.PlayCommonAudio("Correcto");
        yield return new WaitForSeconds(6.5f);
        SceneManager.LoadScene("Inicio");
    }

    private IEnumerator IncorrectoCoroutine()
    {
        StartCoroutine(FadePanelColor(Color.red, 0.4f, true));
        audioManager.PlayCommonAudio("Incorrecto");
        yield return null;
    }

    public void Correcto()
    {
        if (!oneTime)
        {
            StartCoroutine(CorrectoCoroutine());
        }
        oneTime = true;
    }

    /// <summary>
    /// Does not set oneTime, so each wrong answer replays the red flash until Correcto is called.
    /// </summary>
    public void Incorrecto()
    {
        if (!oneTime)
        {
            StartCoroutine(IncorrectoCoroutine());
        }
    }
}
