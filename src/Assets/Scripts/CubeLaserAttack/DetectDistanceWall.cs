using UnityEngine;

public class DetectDistanceWall : MonoBehaviour
{
    private LayerMask layerMask;
    private void Awake()
    {
        int ignorePlayerLayer = LayerMask.NameToLayer("IgnorePlayer");
        int ignorePlayerLayer2 = LayerMask.NameToLayer("IgnoreLaser");
        int ignorePlayerLayer3 = LayerMask.NameToLayer("IgnoreInteractable");
        int ignorePlayerLayer4 = LayerMask.NameToLayer("IgnoreLaserAndRotationCube");
        
        layerMask = ~(1 << ignorePlayerLayer) & ~(1 << ignorePlayerLayer2) & ~(1 << ignorePlayerLayer3) & ~(1 << ignorePlayerLayer4);
    }


    public float GetDistance()
    {
        if (Physics.Raycast(new Ray(transform.position, -transform.forward), out RaycastHit hit, Mathf.Infinity, layerMask))
            return hit.distance;

        return 0;
    }

}
