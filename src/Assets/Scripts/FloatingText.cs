/*
 * Moves a text popup once from its spawn point, up by moveUp and toward negative Z by moveForward,
 * over moveDuration seconds with smoothstep easing. The clamp keeps it at the target afterwards.
 * The targets are fixed in Start, which runs after Instantiate returns, so a spawner can still
 * change moveUp and moveForward.
 */
using UnityEngine;
using TMPro;

public class FloatingText : MonoBehaviour
{
    public float moveUp = 1.5f;
    public float moveForward = 2f;
    public float moveDuration = 0.5f;

    private TextMeshProUGUI textMesh;
    private Vector3 startPos;
    private Vector3 targetPos;
    private float elapsedTime;

    void Awake()
    {
        // Buscar TextMeshProUGUI automáticamente en los hijos
        textMesh = GetComponentInChildren<TextMeshProUGUI>();
    }

    void Start()
    {
        startPos = transform.position;
        targetPos = startPos + new Vector3(0, moveUp, -moveForward);
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        float t = Mathf.Clamp01(elapsedTime / moveDuration);
        transform.position = Vector3.Lerp(startPos, targetPos, Mathf.SmoothStep(0, 1, t));
    }

    public void SetText(string message)
    {
        if (textMesh != null)
        {
            textMesh.text = message;
        }
        else
        {
            Debug.LogWarning("⚠️ No se encontró un TextMeshProUGUI en hijos del prefab.");
        }
    }
}
