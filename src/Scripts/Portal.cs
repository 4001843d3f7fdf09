/*
 * Teleports the players to PositionFin two seconds after an interaction and then removes the room
 * this portal belongs to. Interaction stores the player array and count from PlayerManager and
 * disables interaction on each player's fourth child. The coroutine waits, places one player at
 * the target or two players 4 units apart along x, and re-enables interaction. It then destroys
 * the portal's grandparent and asks RoomManager to empty the current room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Portal : MonoBehaviour, Interactable
{
    PlayerManager playerManager;
    RoomManager roomManager;
    GameObject[] players;
    int playerCount;

    public Vector3 PositionFin;

    /// <summary>
    /// Finds both managers by object name each time this is enabled; the coroutine uses both.
    /// </summary>
    private void OnEnable()
    {
        GameObject findRoomManager = GameObject.Find("RoomManager");
        if(findRoomManager != null)
        {
            roomManager = findRoomManager.GetComponent<RoomManager>();
        }
        GameObject findPlayerManager = GameObject.Find("PlayerManager");
        if (findPlayerManager != null)
        {
            playerManager = findPlayerManager.GetComponent<PlayerManager>();
        }
    }

    public void Interaction(GameObject caller)
    {
        // Desactivar el interactuar en ambos jugadores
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
        yield return new WaitForSeconds(2f);

        if(playerCount == 1)
        {
            foreach (GameObject p in players) {
                if (p != null)
                {
                    p.transform.position = new Vector3(PositionFin.x, PositionFin.y + 0.75f, PositionFin.z);
                }
            }
        }
        if(playerCount == 2) {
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
        DestroyRoomIfExist();
        // Destroy takes effect at the end of the frame, so this call still runs even though this
        // portal sits inside the object being destroyed.
        roomManager.EmptyCurrentRoom();
    }

    private void DestroyRoomIfExist()
    {
        if (gameObject.transform.parent.gameObject != null)
        {
            // Destroys the grandparent, which contains this portal.
            Destroy(gameObject.transform.parent.parent.gameObject);
        }
    }
}
