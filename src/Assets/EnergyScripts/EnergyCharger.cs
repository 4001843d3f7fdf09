using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lights up while at least one living player is inside, and changes each entering living player's
/// energy regeneration time.
/// </summary>
public class EnergyCharger : MonoBehaviour
{
    public EnergyController energyController;

    // HashSet que almacena los IDs de los jugadores vivos que están dentro del cargador.
    private HashSet<int> alivePlayersInside = new HashSet<int>();

    // Se activa cuando un objeto entra en el trigger.
    private void OnTriggerEnter(Collider other)
    {
        // Verifica que el objeto tenga el tag "Player".
        if (!other.CompareTag("Player")) return;

        // Obtiene el componente Info del jugador.
        Info playerInfo = other.GetComponent<Info>();
        if (playerInfo == null) return;

        // Usa el ID de instancia del GameObject del jugador para identificarlo.
        int playerId = other.gameObject.GetInstanceID();

        // Verifica que el jugador esté vivo.
        if (playerInfo.estado != EstadoJugador.Muerto)
        {
            // Si el jugador no está ya en la lista...
            if (alivePlayersInside.Add(playerId))
            {
                // Si es el primer jugador vivo que entra, activa el cargador.
                if (alivePlayersInside.Count == 1)
                {
                    // Add returns false for a player already counted, so only the step from zero
                    // to one living player switches the charger on.
                    ActivateCharger();
                }
            }

            // Obtiene el EnergyController asociado a este jugador y reduce su tiempo de regeneración.
            GameObject energyManager = GameObject.Find("EnergyManager" + playerInfo.numero);
            // The manager is found by the name "EnergyManager" plus the player's numero. If no
            // such object exists, the regeneration time is left unchanged.
            if (energyManager != null)
            {
                var energyController = energyManager.GetComponent<EnergyController>();
                // This runs on every enter by a living player, including one already counted.
                energyController.ChangeRegenerationTime(0.1f);
            }

        }
    }

    // Se ejecuta continuamente mientras un objeto permanece en el trigger.
    private void OnTriggerStay(Collider other)
    {
        // Verifica que el objeto tenga el tag "Player".
        if (!other.CompareTag("Player")) return;

        // Obtiene el componente Info del jugador.
        Info playerInfo = other.GetComponent<Info>();
        if (playerInfo == null) return;

        // A death inside the zone is caught here on each physics step. Remove succeeds only once,
        // so the reset and any deactivation happen a single time per death.
        int playerId = other.gameObject.GetInstanceID();

        // Si el jugador está marcado como muerto...
        if (playerInfo.estado == EstadoJugador.Muerto)
        {
            // …y estaba registrado como vivo, lo elimina de la lista.
            if (alivePlayersInside.Remove(playerId))
            {
                // Obtiene el EnergyController asociado y reinicia su tiempo de regeneración.
                GameObject energyManager = GameObject.Find("EnergyManager" + playerInfo.numero);
                if (energyManager != null)
                {
                    var energyController = energyManager.GetComponent<EnergyController>();
                    energyController.ResetRegenerationTime();
                }

                // Si ya no hay jugadores vivos dentro, desactiva el cargador.
                if (alivePlayersInside.Count == 0)
                {
                    ForceDeactivateCharger();
                }
            }
        }
    }

    // Se activa cuando un objeto sale del trigger.
    private void OnTriggerExit(Collider other)
    {
        // Verifica que el objeto tenga el tag "Player".
        if (!other.CompareTag("Player")) return;

        // Obtiene el componente Info.
        Info playerInfo = other.GetComponent<Info>();
        if (playerInfo == null) return;

        // Instance IDs match the IDs stored on entry, so the same GameObject is recognised across
        // enter, stay and exit.
        int playerId = other.gameObject.GetInstanceID();

        // Si el jugador estaba registrado, se elimina de la lista.
        if (alivePlayersInside.Remove(playerId))
        {
            // Si ya no hay jugadores vivos dentro, desactiva el cargador.
            if (alivePlayersInside.Count == 0)
            {
                ForceDeactivateCharger();
            }
        }

        // Obtiene el EnergyController asociado y reinicia su tiempo de regeneración.
        GameObject energyManager = GameObject.Find("EnergyManager" + playerInfo.numero);
        // The reset happens for every exiting player, including one who died inside and was
        // already removed.
        if (energyManager != null)
        {
            var energyController = energyManager.GetComponent<EnergyController>();
            energyController.ResetRegenerationTime();
        }
    }

    // Activa el cargador.
    // Activa los hijos 1 a 5 y configura el color del ParticleSystem en el hijo 0 con alfa 1.
    private void ActivateCharger()
    {
        // Children 1 to 5 are toggled, bounded by childCount, so fewer children are tolerated.
        // Child 0 holds the particle system.
        for (int i = 1; i <= 5 && i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        ParticleSystem ps = transform.GetChild(0).GetComponent<ParticleSystem>();
        if (ps != null)
        {
            // Setting startColor through the MainModule writes straight to the particle system, so
            // no reassignment is needed.
            var main = ps.main;
            Color col = main.startColor.color;
            col.a = 1f;
            main.startColor = col;
        }
    }

    // Desactiva el cargador.
    // Desactiva los hijos 1 a 5 y configura el color del ParticleSystem en el hijo 0 con alfa 30/255.
    private void ForceDeactivateCharger()
    {
        for (int i = 1; i <= 5 && i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        ParticleSystem ps = transform.GetChild(0).GetComponent<ParticleSystem>();
        if (ps != null)
        {
            var main = ps.main;
            Color col = main.startColor.color;
            // Inactive particles stay faintly visible at an alpha of 30/255, about 12 percent.
            col.a = 30f / 255f;
            main.startColor = col;
        }
    }
}
