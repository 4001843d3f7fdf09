/*
 * Two-player exit portal in which each instance belongs to one player. The static contador counts,
 * across all instances, how many portals are occupied by their own player. When a second portal
 * becomes occupied the counter is reset and the level ends: finNivelObject is activated and, one
 * second later, the players are disabled through PlayerManager.
 */
using UnityEngine;

public class NewPortal : MonoBehaviour
{
    public bool player2;

    /// <summary>
    /// Static, so every portal shares it; reaching 2 means both players stand on their portals.
    /// </summary>
    public static int contador;
    private bool playerOnPortal = false;
    private ParticleSystem portalParticles;
    private ParticleSystem.MainModule mainModule;
    private Color originalColor;

    public GameObject finNivelObject; // Objeto FinNivel que se activará al finalizar el nivel

    void Start()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);

        // Only the child matching this portal's player stays active, and that child's own child 1
        // supplies the particles that get recoloured.
        if (player2)
        {
            transform.GetChild(1).gameObject.SetActive(true);
            portalParticles = transform.GetChild(1).GetChild(1).GetComponent<ParticleSystem>();
        }   

        else
        {
            transform.GetChild(0).gameObject.SetActive(true);
            portalParticles = transform.GetChild(0).GetChild(1).GetComponent<ParticleSystem>();
        }

        mainModule = portalParticles.main;
        originalColor = mainModule.startColor.color;

        // Verificar si el objeto FinNivel está asignado
        if (finNivelObject == null)
        {
            Debug.LogError("FinNivelObject no está asignado en el inspector.");
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            string playerName = other.name;

            // Players are matched by GameObject name, and the playerOnPortal flag makes this
            // repeating callback count a player only once per visit.
            if (!player2 && playerName == "Player1" && !playerOnPortal)
            {
                playerOnPortal = true;
                contador++;
                mainModule.startColor = Color.cyan;
                CheckTeleport();
            }


            else if (player2 && playerName == "Player2" && !playerOnPortal)
            {
                playerOnPortal = true;
                contador++;
                mainModule.startColor = new Color(1, 0.09f, 0.71f);
                CheckTeleport();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            string playerName = other.name;

            if ((!player2 && playerName == "Player1") || (player2 && playerName == "Player2"))
            {
                if (playerOnPortal)
                {
                    playerOnPortal = false;
                    // Max keeps the count from going below zero, for example after CheckTeleport
                    // has already reset it to 0.
                    contador = Mathf.Max(0, contador - 1);
                    mainModule.startColor = originalColor;
                }
            }
        }
    }

    void OnDestroy()
    {
        if (playerOnPortal)
        {
            contador = Mathf.Max(0, contador - 1);
        }
    }

    void CheckTeleport()
    {
        if (contador >= 2)
        {
            contador = 0;
            FinNivel();
        }
    }

    void FinNivel()
    {
        if (finNivelObject != null)
        {
            finNivelObject.SetActive(true); // Activar el objeto FinNivel
        }

        // Invoke calls the method by name after 1 s, so the string must match the method name
        // exactly.
        Invoke("DesactivarJugadoresAux", 1f); // Desactivar los jugadores después de un segundo

    }

    void DesactivarJugadoresAux()
    {
        GameObject aux = GameObject.Find("PlayerManager");
        if (aux != null)
        {
            PlayerManager playerManager = aux.GetComponent<PlayerManager>();
            playerManager.DesactivarJugadores();
        }
    }
}
