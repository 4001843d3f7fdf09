/*
 * Keeps one persistent GameManager across scenes that owns the input setup: a map from device id
 * to player number, the list of spawned PlayerInputs and the last device the user touched. Every
 * frame, Update looks for a pressed gamepad, keyboard or mouse. When the device changes, it
 * switches every enabled player to that device's scheme, and OnSceneLoaded reapplies the scheme
 * after a scene change. ShowPanelConnectControl and ConnectControlRegister bracket the join panel,
 * pausing PlayerInputManager while it is shown.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }
    private Transform canvasParent;
    public GameObject PanelConnectControl;
    GameObject tempPanelConnectControl;
    public Dictionary<int, int> jugadores;
    public bool connectedPlayers;
    public bool gameOverOn = true;
    public int lastDeviceIdUsed = -1;
    public List<PlayerInput> playersList = new List<PlayerInput>();
    private PlayerInputManager playerInputManager;

    public bool multiplayer;

    [SerializeField]
    private bool useGamepad = false;

    [SerializeField]
    GameObject gameover;

    public InputDevice lastDeviceUsed;
    private void Awake()
    {

        // vSync is turned off because Unity ignores targetFrameRate while vSync is on.
        Application.targetFrameRate = 120;
        QualitySettings.vSyncCount = 0;
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
            PlayerPrefs.DeleteKey("initialVolumeSet");
            PlayerPrefs.Save();

        }
        else
        {
            // Destroy takes effect later in the frame, so the lines below still run on this
            // duplicate.
            Destroy(gameObject);
        }

        // The map starts with one entry at most, the default device as player 1.
        jugadores = new Dictionary<int, int>();
        RegisterDefaultPlayer();
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("Escena cargada: " + scene.name);

        if (lastDeviceUsed != null)
        {
            UpdatePlayersControlScheme(lastDeviceUsed);
        }
    }

    private void Update()
    {
        InputDevice detectedDevice = null;

        // Detectar si se están usando gamepads
        foreach (var gamepad in Gamepad.all)
        {
            // Only the south, north and start buttons count, so moving a stick alone does not make
            // a gamepad the active device. Gamepads are checked before keyboard and mouse.
            if (gamepad.buttonSouth.isPressed || gamepad.buttonNorth.isPressed || gamepad.startButton.isPressed)
            {
                detectedDevice = gamepad;
                break; // Salir del bucle una vez encontrado un gamepad
            }
        }

        // Si no se detectó gamepad, verificar teclado y mouse
        if (detectedDevice == null)
        {
            if (Keyboard.current != null && Keyboard.current.anyKey.isPressed)
            {
                detectedDevice = Keyboard.current;
            }
            else if (Mouse.current != null && (Mouse.current.leftButton.isPressed || Mouse.current.rightButton.isPressed))
            {
                // A mouse click records the keyboard, since the Keyboard scheme binds both
                // together.
                detectedDevice = Keyboard.current; // Usar teclado como el dispositivo más apropiado si el mouse está activo
            }
        }

        // Si se detectó un dispositivo
        if (detectedDevice != null)
        {
            // Actualiza las referencias de último dispositivo usado
            if (detectedDevice != lastDeviceUsed)
            {
                // The scheme is switched only when the device changes, not on every frame with
                // input.
                lastDeviceUsed = detectedDevice;
                lastDeviceIdUsed = detectedDevice.deviceId;
                UpdatePlayersControlScheme(detectedDevice);
            }
        }
    }

    public void UpdatePlayersControlScheme(InputDevice device)
    {
        if (device == null)
        {
            return;
        }

        string controlScheme = device is Gamepad ? "Gamepad" : "Keyboard";

        foreach (var playerInput in playersList)
        {
            // Disabled players keep their scheme, and null entries are skipped.
            if (playerInput != null && playerInput.enabled)
            {
                // Manejo de asignación de dispositivos combinados para teclado y mouse
                if (controlScheme == "Keyboard")
                {
                    // The Keyboard scheme pairs the current keyboard and mouse, whichever of them
                    // was pressed.
                    playerInput.SwitchCurrentControlScheme("Keyboard", Keyboard.current, Mouse.current);
                }
                else
                {
                    playerInput.SwitchCurrentControlScheme(controlScheme, device);
                }

                // Establecer el defaultControlScheme según el dispositivo usado
                if (controlScheme == "Keyboard")
                {
                    playerInput.defaultControlScheme = "Keyboard";
                }
                else
                {
                    playerInput.defaultControlScheme = "Gamepad";
                }
            }
        }
    }

    public void GameOver()
    {
        // With no prefab, or with gameOverOn false, GameOver does nothing.
        if (gameover != null && gameOverOn)
        {
            Instantiate(gameover);
        }
    }

    void RegisterDefaultPlayer()
    {
        InputDevice device = null;

        if (useGamepad)
        {
            Debug.Log("Buscando Gamepad para registrar jugador");
            // Busca cualquier dispositivo de tipo Gamepad
            device = InputSystem.devices.FirstOrDefault(d => d is Gamepad);
        }
        else
        {
            Debug.Log("Buscando Teclado o Mouse para registrar jugador");
            // Busca cualquier dispositivo de tipo Teclado o Mouse
            device = InputSystem.devices.FirstOrDefault(d => d is Keyboard || d is Mouse);
        }

        // Only the first matching device is taken. If none exists, the map stays empty and
        // connectedPlayers stays false.
        if (device != null)
        {
            Debug.Log($"Dispositivo encontrado: {device.displayName}");
            // Asocia el dispositivo con el playerId 1 (o el que prefieras)
            int playerId = 1;
            // Add would throw on a repeated id, but the map was created just before this call, so
            // this is its first entry.
            jugadores.Add(device.deviceId, playerId); // Solo se puede registrar uno como default
            connectedPlayers = true;
        }
        else
        {
            Debug.LogWarning("No se encontró ningún dispositivo de entrada compatible.");
        }
    }
    public void ConnectControlRegister(Dictionary<int, int> jugadores)
    {
        DestroyPanel();
        if (playerInputManager != null)
        {
            playerInputManager.enabled = true;
        }
        // The caller's dictionary is stored as is, replacing the default registration.
        this.jugadores = jugadores;
        connectedPlayers = true;
    }

    public void ShowPanelConnectControl()
    {
        GameObject playerManagerObject = GameObject.Find("PlayerManager");
        if (playerManagerObject != null)
        {
            playerInputManager = playerManagerObject.GetComponent<PlayerInputManager>();
            // Joining is paused while the panel is up; ConnectControlRegister re-enables the same
            // PlayerInputManager.
            playerInputManager.enabled = false;
        }
        GameObject canvasObject = GameObject.Find("CanvasConnect");
        canvasParent = canvasObject != null ? canvasObject.transform : null;

        tempPanelConnectControl = Instantiate(PanelConnectControl);
        // Asignar el canvas como padre de 'tempPanelConnectControl'
        if (canvasParent != null)
        {
            // Without CanvasConnect the panel is still created, but it is left at the scene root.
            tempPanelConnectControl.transform.SetParent(canvasParent, false); // 'false' para mantener la escala y posiciones locales
        }
        else
        {
            Debug.LogError("El canvasParent no está asignado.");
        }
    }


    public void DestroyPanel()
    {
        Destroy(tempPanelConnectControl);
    }
}
