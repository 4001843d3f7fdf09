/*
 * Stores this object as the respawner on the Dead component of any Player-tagged collider that
 * enters its trigger.
 */
using UnityEngine;

public class RespawnerFirstReach : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Dead script = other.GetComponentInChildren<Dead>();
            if (script != null)
            {
                script.respawnerFirstReach = gameObject;
            }
        }
    }
}
