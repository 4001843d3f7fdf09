/*
 * Teleports the players to PositionFin after an interaction, but only if RoomManager reports that
 * a room could be instantiated. Interaction stores the player array and count, turns off
 * interaction on each player's fourth child, and starts a coroutine. The coroutine calls
 * InstanciarRoom first, waits two seconds, places the players and then re-enables interaction,
 * whether or not the teleport happened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainPortal : MonoBehaviour, Interactable
{
    PlayerManager playerManager;
    GameObject[] players;
    int playerCount;
    RoomManager rm;

    public Vector3 PositionFin;

    /// <summary>
    /// Finds both managers by object name each time this is enabled; objects named PlayerManager
    /// and RoomManager must exist for Interaction to work.
    /// </summary>
    private void OnEnable()
    {
        GameObject findPlayerManager = GameObject.Find("PlayerManager");
        if (findPlayerManager != null)
        {
            playerManager = findPlayerManager.GetComponent<PlayerManager>();
        }
        GameObject findRoomManager = GameObject.Find("RoomManager");
        if (findRoomManager != null) 
        {
            rm = findRoomManager.GetComponent<RoomManager>();
        }
    }

    public void Interaction(GameObject caller)
    {
        players = playerManager.GetPlayersGameobject();
        playerCount = playerManager.GetActivePlayersCount();
        foreach (GameObject p in players) {
            if (p != null)
            {
                p.transform.GetChild(3).GetComponent<InteractableZone>().CantInteract();
            }
        }
        CoroutineTeleport(caller);
    }

    /// <summary>
    /// Uses the player array stored by Interaction, so it must run after Interaction.
    /// </summary>
    public void InteractionEnabled(GameObject caller)
    {
        foreach (GameObject p in players)
        {
            if (p != null)
            {
                p.transform.GetChild(3).GetComponent<InteractableZone>().CanInteract();
            }
        }
    }

    private void CoroutineTeleport(GameObject caller) // Este método se llama cuando un jugador interactúa
    {
        StartCoroutine(GoAheadToThePortal(caller));
    }

    IEnumerator GoAheadToThePortal(GameObject caller)
    {
        Debug.Log("Teletransportando...");

        bool canTeleport = rm.InstanciarRoom();

        yield return new WaitForSeconds(2f);
        if (playerCount == 1 & canTeleport)
        {
            foreach (GameObject p in players) {
                if(p != null)
                {
                    // Players land 0.75 units above the target's y.
                    p.transform.position = new Vector3(PositionFin.x, PositionFin.y + 0.75f, PositionFin.z);
                } 
            }
        }
        // With two players, the first slot lands 2 units left of the target and the second 2 units
        // right. The offset advances even past an empty slot, so each slot keeps its side.
        if (playerCount == 2 && canTeleport)
        {
            int cont = -2;
            foreach (GameObject p in players)
            {
                if (p != null)
                {
                    p.transform.position = new Vector3(PositionFin.x + cont, PositionFin.y + 0.75f, PositionFin.z);
                }
                cont = cont + 4;
            }
        }
        InteractionEnabled(caller);
    }
}
