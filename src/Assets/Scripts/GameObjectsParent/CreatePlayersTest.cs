/*
 * Spawns two keyboard-scheme players bound to the first device in InputSystem.devices, then leaves
 * the loop. Info.numero is written on the prefab before each Instantiate so each copy carries its
 * own number. Child index 2 of each player must hold a Dead component, whose respawn point is set.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CreatePlayersTest : MonoBehaviour
{
    public GameObject playerPrefab;
    public Vector3 posInicio;
    void Start()
    {
        var devices = InputSystem.devices; // Obtener todos los dispositivos de entrada
        playerPrefab.GetComponent<Info>().controlScheme = "Keyboard";
        foreach (var device in devices)
        {
            // Crear dos jugadores, cada uno usando el mismo dispositivo


            // Jugador 1
            playerPrefab.GetComponent<Info>().numero = 1;
            var player1 = PlayerInput.Instantiate(playerPrefab, -1, "Keyboard", -1, device);
            player1.transform.position = posInicio;
            player1.name = "Player1";

            player1.transform.GetChild(2).GetComponent<Dead>().ChangeRespawn(new Vector3(0, 0.75f, 0));

            // Jugador 2, usando el mismo dispositivo que Jugador 1
            playerPrefab.GetComponent<Info>().numero = 2;
            var player2 = PlayerInput.Instantiate(playerPrefab, -1, "Keyboard", -1, device);
            // Player 2 starts two units forward of player 1.
            player2.transform.position = posInicio + Vector3.forward * 2;
            player2.name = "Player2";

            player2.transform.GetChild(2).GetComponent<Dead>().ChangeRespawn(new Vector3(0, 0.75f, 0));

            break;
        }
    }
}
