using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Launches a "Player" rigidbody upward when it enters the trigger, at most once every
/// tiempoCooldown seconds per rigidbody.
/// </summary>
public class AddUpForce : MonoBehaviour
{
    public float initialForce = 10f;
    [SerializeField]
    public float force = 10f;                // Fuerza a aplicar en el salto
    [SerializeField]
    float tiempoCooldown = 0.5f;           // Tiempo mínimo entre aplicaciones de fuerza
    [Header("Configuración de límite")]
    [SerializeField]
    float maxNumber = 80;                // Número que se pasa a la fórmula

    // Ahora usamos un Diccionario para almacenar, por cada Rigidbody, el último tiempo en que se aplicó la fuerza.
    Dictionary<Rigidbody, float> ultimoTiempoAplicado = new Dictionary<Rigidbody, float>();

    private PlayerAudioManager playerAudioManager;

    void Start()
    {
        playerAudioManager = GetComponent<PlayerAudioManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Rigidbody rb = other.attachedRigidbody;
            if (rb != null)
            {
                // Entries are keyed by Rigidbody and never removed, so each body that touched this
                // trigger keeps its own cooldown.
                float tiempoActual = Time.time;

                // Verifica si el Rigidbody ya está en el diccionario y si el cooldown ha pasado.
                if (!ultimoTiempoAplicado.ContainsKey(rb) || (tiempoActual - ultimoTiempoAplicado[rb]) >= tiempoCooldown)
                {
                    // The collider must carry Info and Dodge components, because both are read
                    // without null checks.
                    if (playerAudioManager != null && other.GetComponent<Info>().estado != EstadoJugador.Muerto)
                    {
                        playerAudioManager.PlayCommonAudio("Jump");
                    }

                    other.GetComponent<Dodge>().ActiveDodgeInAir();

                    // Detiene cualquier movimiento previo
                    rb.velocity = Vector3.zero;
                    // Zeroing velocity before the impulse makes every jump start from rest,
                    // whatever the body's speed on entry.
                    rb.angularVelocity = Vector3.zero;

                    // Aplica la fuerza de salto
                    rb.AddForce(Vector3.up * force, ForceMode.Impulse);

                    // Actualiza el registro del tiempo para este Rigidbody
                    ultimoTiempoAplicado[rb] = tiempoActual;
                }
            }
        }
    }

    public void SetForce(float number)
    {
        // Clamped to 0..maxNumber, so force ranges from initialForce to initialForce + 0.5 *
        // maxNumber. With the defaults that is 10 to 50, and a number of 30 gives 25.
        number = Mathf.Clamp(number, 0, maxNumber);
        force = initialForce + 0.5f * number;
    }
}
