using UnityEngine;
using TMPro; // Cambia UI.Text por TMPro.TMP_Text si usas TextMeshPro.

/// <summary>
/// Button that cycles Time.timeScale through timeScales and shows the current value.
/// </summary>
public class TimeManagerButton : MonoBehaviour
{
    [SerializeField]
    private TimeManager timeManager;  // Referencia al script TimeManager
    [SerializeField]
    private TMP_Text displayText;     // Referencia al texto UI (si usas TextMeshPro).
    [SerializeField]
    private float[] timeScales = { 1f, 0.75f, 0.5f, 0.25f, 0.1f };// Los valores de movimiento
    private int currentIndex = 0;         // Índice actual del valor activo.

    private void Start()
    {
        // Obtener el TimeManager si no está asignado.
        if (timeManager == null)
        {
            GameObject timeManagerObject = GameObject.Find("TimeManager");
            if (timeManagerObject!=null)
            {
                timeManager = timeManagerObject.GetComponent<TimeManager>();
            }
        }

        // Inicializar el display.
        if (displayText == null)
        {
            displayText = GetComponentInChildren<TMP_Text>();
        }

        UpdateDisplay();
    }

    /// <summary>
    /// Steps to the next scale and wraps from the last back to the first. With five entries, index
    /// 4 goes to 0.
    /// </summary>
    public void ChangeTime()
    {
        // Incrementar el índice y ciclar si es necesario.
        currentIndex = (currentIndex + 1) % timeScales.Length;

        // Obtener el nuevo factor de tiempo.
        float newScale = timeScales[currentIndex];

        // Actualizar el TimeManager.
        timeManager.SlowTime(newScale);

        // Actualizar el texto mostrado.
        UpdateDisplay();
    }

    /// <summary>
    /// Re-syncs the index with Time.timeScale so that changes made elsewhere show on the button. A
    /// scale not in the list keeps the previous index. At timeScale 0 FixedUpdate does not run, so
    /// the label stays as it was.
    /// </summary>
    private void FixedUpdate()
    {
        for (int i = 0; i < timeScales.Length; i++)
        {
            if (Mathf.Approximately(Time.timeScale, timeScales[i]))
            {
                currentIndex = i;
                UpdateDisplay();
                break;
            }
        }

    }

    private void UpdateDisplay()
    {
        // Mostrar el factor de movimiento actual en el botón.
        if (displayText != null)
        {
            // "0.##" drops trailing zeros: 0.5 shows "0.5x" and 1 shows "1x".
            displayText.text = $"{timeScales[currentIndex]:0.##}x";
        }
    }
}
