/*
 * Casts a ray backwards from this object along -forward and reports the distance to the first
 * collider it hits, or 0 when nothing is hit.
 */
using UnityEngine;

public class DetectDistanceWall : MonoBehaviour
{
    private LayerMask layerMask;
    private void Awake()
    {
        int ignorePlayerLayer = LayerMask.NameToLayer("IgnorePlayer");
        int ignoreLaserLayer = LayerMask.NameToLayer("IgnoreLaser");
        int ignoreInteractableLayer = LayerMask.NameToLayer("IgnoreInteractable");
        int ignoreLaserAndRotationCubeLayer = LayerMask.NameToLayer("IgnoreLaserAndRotationCube");
        
        // The mask starts from all layers and clears one bit for each of the four named layers, so
        // the ray hits every other layer.
        layerMask = ~(1 << ignorePlayerLayer) & ~(1 << ignoreLaserLayer) & ~(1 << ignoreInteractableLayer) & ~(1 << ignoreLaserAndRotationCubeLayer);
    }


    public float GetDistance()
    {
        if (Physics.Raycast(new Ray(transform.position, -transform.forward), out RaycastHit hit, Mathf.Infinity, layerMask))
            return hit.distance;

        return 0;
    }

}
