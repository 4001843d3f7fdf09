using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Spawns one PlayerInput per entry in GameManager.Instance.jugadores when the scene starts.
/// Nothing spawns if the map is null or empty.
/// </summary>
public class CreatePlayersInGame : MonoBehaviour
{
    public GameObject playerPrefab;
    [SerializeField]
    private Vector3 player1Offset = new Vector3(-2, 0, 0); // Offset para jugador 1
    [SerializeField]
    private Vector3 player2Offset = new Vector3(2, 0, 0);  // Offset para jugador 2
    [Header("Al activarse se ignora playerOffSet")]
    [SerializeField]
    private bool instantiateInRespawner;

    GameObject respawner;
    private void Awake()
    {
        respawner = GameObject.Find("Respawner");
    }
    void Start()
    {
        if (GameManager.Instance.jugadores != null && GameManager.Instance.jugadores.Count > 0)
        {
            InstantiatePlayers();
        }
    }

    void InstantiatePlayers()
    {
        // Si no es multijugador, asignar el mismo dispositivo a ambos jugadores
        if (!GameManager.Instance.multiplayer)
        {
            // In single player only the first dictionary entry is used, and its device drives both
            // player 1 and player 2.
            foreach (var deviceInput in GameManager.Instance.jugadores)
            {
                int deviceId = deviceInput.Key;

                // Crear Jugador 1
                InstantiatePlayer(deviceId, 1); // Jugador 1 usa el mismo dispositivo
                InstantiatePlayer(deviceId, 2); // Jugador 2 también usa el mismo dispositivo
                break;  // Solo necesitas un dispositivo, así que puedes salir del bucle
            }
        }
        else
        {
            // Si es multijugador, asignar dispositivos diferentes
            foreach (var deviceInput in GameManager.Instance.jugadores)
            {
                // Each key is a device id, and its value is the player number.
                InstantiatePlayer(deviceInput.Key, deviceInput.Value); // Usar el PlayerId correspondiente
            }
        }
    }

    void InstantiatePlayer(int deviceId, int playerId)
    {
        // Obtener el dispositivo por ID
        InputDevice device = InputSystem.GetDeviceById(deviceId);

        // A device id that no longer resolves, for example after unplugging, skips this player.
        if (device == null)
        {
            return;
        }

        string controlScheme;
        if (device is Gamepad)
        {
            controlScheme = "Gamepad";
        }
        else if (device is Keyboard || device is Mouse)
        {
            controlScheme = "Keyboard";
        }
        else
        {
            controlScheme = "Unknown";
        }

        // Asignar el offset según el jugador
        Vector3 playerOffset = playerId == 1
            ? (respawner != null && instantiateInRespawner ? respawner.transform.position : player1Offset)
            : (respawner != null && instantiateInRespawner  ? respawner.transform.position : player2Offset);

            


        // These values are written on the prefab before Instantiate, so the clone copies them. The
        // prefab keeps the last player's values afterwards.
        Info info = playerPrefab.GetComponent<Info>();
        info.numero = playerId;
        info.deviceId = deviceId;
        info.device = device;
        info.controlScheme = controlScheme;

        // Instanciar el jugador con "Join As Player"
        PlayerInput newPlayer = PlayerInput.Instantiate(playerPrefab, playerId, controlScheme, -1, device);
        // The spawn position is the prefab position plus the offset. With instantiateInRespawner
        // on and a "Respawner" found in Awake, the offset is the respawner's position for both
        // players.
        newPlayer.name = "Player" + playerId;

        // Asignar posición inicial del jugador
        newPlayer.transform.position = playerPrefab.transform.position + playerOffset;

        // Registered so that GameManager can switch this player's control scheme when another
        // device is used.
        GameManager.Instance.playersList.Add(newPlayer);

        // Cambiar materiales
        if ( playerId == 2 )
        {
            // Player 2 also ends with PlayerInput disabled, so UpdatePlayersControlScheme skips
            // it.
            ApplyPlayer2VisualsAndDisabledPlayerInput(newPlayer);
        }

        GameManager.Instance.UpdatePlayersControlScheme(GameManager.Instance.lastDeviceUsed);

    }

    /// <summary>
    /// Each missing resource or child is skipped on its own, so only what was found changes. Input
    /// is disabled in every case.
    /// </summary>
    private void ApplyPlayer2VisualsAndDisabledPlayerInput(PlayerInput playerInput)
    {
        GameObject playerObject = playerInput.gameObject;

        // Cambiar efecto de muerte
        var explosionDead2 = Resources.Load<GameObject>("Players/Dead/ExplosionDead2");
        var dead = playerObject.GetComponentInChildren<Dead>();

        if (dead != null && explosionDead2 != null)
        {
            dead.deadExplosion = explosionDead2;
        }

        // Cargar materiales
        var player2Material = Resources.Load<Material>("Players/Materials/player2");
        var eye2Material = Resources.Load<Material>("Players/Materials/EyeBaseCornea2");

        // Asignar material al cuerpo
        var bodyRenderer = playerObject.transform.Find("Body")?.GetComponent<Renderer>();
        if (bodyRenderer != null && player2Material != null)
        {
            bodyRenderer.material = player2Material;
        }

        // Asignar material al ojo
        var eyeRenderer = playerObject.transform.Find("Eye")?.Find("BaseCornea")?.GetComponent<Renderer>();
        if (eyeRenderer != null && eye2Material != null)
        {
            eyeRenderer.material = eye2Material;
        }

        // Desactivar control del jugador
        playerInput.enabled = false;
    }

    /// <summary>
    /// Read only when a player spawns, so toggling this affects later spawns only.
    /// </summary>
    public void ActiveRespawnInstantiateInRespawner()
    {
        instantiateInRespawner = true;
    }

    public void DeactiveRespawnInstantiateInRespawner()
    {
        instantiateInRespawner = false;
    }
}
