/*
 * On start, turns off physics collisions between this object's layer and the layer named by
 * playerLayerName, warning if the layer or a Collider is missing. The setting applies globally to
 * that pair of layers, so it affects every object on them, not just this one.
 */
using UnityEngine;

public class ColliderManager : MonoBehaviour
{
    public string playerLayerName = "IgnorePlayer";

    void Start()
    {
        int playerLayer = LayerMask.NameToLayer(playerLayerName);

        if (playerLayer != -1)
        {
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                Physics.IgnoreLayerCollision(col.gameObject.layer, playerLayer);
            }
            else
            {
                Debug.LogWarning("Collider missing on this object.");
            }
        }
        else
        {
            Debug.LogWarning("Player layer not found.");
        }
    }

    void Update()
    {
        
    }
}
