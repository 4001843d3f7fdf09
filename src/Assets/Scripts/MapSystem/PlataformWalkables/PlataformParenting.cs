/*
 * Carries players along with a moving platform. Player-tagged objects are tracked from collision
 * start until collision end, and each frame they are shifted by the platform's world-position
 * change since the previous frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlataformParenting : MonoBehaviour
{
    Vector3 lastPosition;
    private void Start()
    {
        lastPosition = transform.position;
    }
    void Update()
    {
        if (playersOnPlatform.Count > 0)
        {
            // If the platform goes from y = 2 to y = 2.1 in one frame, every tracked player is
            // moved up by 0.1.
            Vector3 movementDelta = transform.position - lastPosition;

            foreach (Transform player in playersOnPlatform)
            {
                if (player != null)
                {
                    player.position += movementDelta;
                }
            }
        }
        // Updated every frame, even with no players, so a player who lands later does not receive
        // movement built up before landing.
        lastPosition = transform.position;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Transform playerTransform = collision.transform;
            // The Contains check keeps a player from being listed twice, which would shift them
            // twice per frame.
            if (!playersOnPlatform.Contains(playerTransform))
            {
                playersOnPlatform.Add(playerTransform);
            }
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Transform playerTransform = collision.transform;

            if (playersOnPlatform.Contains(playerTransform))
            {
                playersOnPlatform.Remove(playerTransform);
            }
        }
    }

    private List<Transform> playersOnPlatform = new List<Transform>();

}
