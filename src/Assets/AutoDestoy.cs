using UnityEngine;

public class AutoDestoy : MonoBehaviour
{
    [SerializeField] private float time;

    /// <summary>
    /// Timer starts at Start, so it counts from first activation.
    /// </summary>
    void Start()
    {
        // Llama al método AutoDestroyBullet después de un tiempo de "time"
        Invoke("AutoDestroyBullet", time);
    }

    /// <summary>
    /// Called by name through Invoke; renaming it breaks the timer.
    /// </summary>
    void AutoDestroyBullet()
    {
        // Destruye el GameObject para el cual se asigna este script
        Destroy(gameObject);
    }

}
