/*
 * Keeps at most one room. InstanciarRoom instantiates roomPrefab only while none is held, and
 * EmptyCurrentRoom forgets the room without destroying it.
 */
using UnityEngine;

public class RoomManager : MonoBehaviour
{
    public GameObject roomPrefab;
    private GameObject currentRoom;

    public bool InstanciarRoom()
    {
        if (currentRoom != null)
            return false;

        currentRoom = Instantiate(roomPrefab);
        return true;
    }

    public void EmptyCurrentRoom()
    {
        currentRoom = null;
    }
}
