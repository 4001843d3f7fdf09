/*
 * Positions a camera anchor each frame from the two players provided by PlayerManager, following
 * the selected CameraMode. Nothing moves unless the PlayerManager object was found, both player
 * transforms exist and at least one player is not Muerto. Offsets are added on x and z, while posy
 * is either an added height or an absolute one depending on the mode.
 */
using UnityEngine;

public class CameraPoint : MonoBehaviour
{
    public enum CameraMode
    {
        Promedio,
        Principal,
        Fijo1,
        Fijo2
    }

    public CameraMode currentMode;
    private Transform[] playerList;
    private GameObject alive;
    private PlayerManager pms;
    public float offsetx;
    public float posy;
    public float offsetz;
    public bool followInY = false;

    private void Awake()
    {
        // Found by object name; if it is absent, pms stays null and Update does nothing.
        GameObject pmsObject = GameObject.Find("PlayerManager");

        if (pmsObject != null)
        {
            pms = pmsObject.GetComponent<PlayerManager>();
        }
    }

    private void Update()
    {
        if (pms != null)
        {
            playerList = pms.GetPlayersTransform();
            pms.GetActivePlayersCount();

            GameObject mainPlayer = pms.GetMainPlayer();

            // Indices 0 and 1 are read directly, so the list needs at least two entries.
            if (playerList[0] != null && playerList[1] != null &&
                (playerList[0].GetComponent<Info>().estado != EstadoJugador.Muerto ||
                 playerList[1].GetComponent<Info>().estado != EstadoJugador.Muerto))
            {
                alive = pms.Alive();

                switch (currentMode)
                {
                    case CameraMode.Promedio:
                        MoveToAveragePosition();
                        break;

                    case CameraMode.Principal:
                        MoveToMainPlayer(mainPlayer);
                        break;

                    case CameraMode.Fijo1:
                        MoveToFixedPlayer(0);
                        break;

                    case CameraMode.Fijo2:
                        MoveToFixedPlayer(1);
                        break;
                }
            }
        }
    }

    private void MoveToAveragePosition()
    {
        // Example: players at (0,0,0) and (10,0,4) are about 10.8 units apart, under 20, so with
        // offsets (0, 10, -8) the anchor goes to (5, 10, -6).
        float distance = Vector3.Distance(playerList[0].position, playerList[1].position);
        Vector3 averagePosition = (playerList[0].position + playerList[1].position) / 2;
        float maxAllowedDistance = 20f;

        // When Alive returns an object, or the players are 20 units or more apart, the anchor
        // keeps its last position.
        if (alive == null && distance < maxAllowedDistance)
        {
            transform.position = new Vector3(
                averagePosition.x + offsetx,
                averagePosition.y + posy,
                averagePosition.z + offsetz
            );
        }
    }

    private void MoveToMainPlayer(GameObject mainPlayer)
    {
        if (mainPlayer != null)
        {
            // With followInY off, posy is an absolute height; with it on, posy is added to the
            // player's height.
            float targetY = followInY ? mainPlayer.transform.position.y + posy : posy;

            transform.position = new Vector3(
                mainPlayer.transform.position.x + offsetx,
                targetY,
                mainPlayer.transform.position.z + offsetz
            );
        }
    }

    private void MoveToFixedPlayer(int playerIndex)
    {
        if (playerList[playerIndex] != null)
        {
            transform.position = new Vector3(
                playerList[playerIndex].position.x + offsetx,
                posy,
                playerList[playerIndex].position.z + offsetz
            );
        }
    }
}
