using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public float timeLevel = 1f; // Tiempo del nivel: no toca Time.timeScale, así el final (Fin) sigue corriendo

    public void SlowTime(float newScale)
    {
        Time.timeScale = newScale;
        Time.fixedDeltaTime = 0.02f * Time.timeScale; // Física al mismo ritmo real (Dodge divide la velocidad por timeScale)
    }

    public void NormalTime()
    {
        SlowTime(1f);
    }

    public void SetTimeLevel(float level)
    {
        timeLevel = level;
    }
}
