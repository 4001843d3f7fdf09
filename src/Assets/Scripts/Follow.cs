/*
 * After other updates each frame, sets each selected axis to the followed object's position plus
 * the offset and leaves the other axes as they were; nothing moves while objectToFollow is null.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
    public GameObject objectToFollow;
    [Header("Ejes a seguir (1 = sigue, 0 = no sigue)")]
    public Vector3 followAxes = new Vector3(1, 1, 1);
    [Header("Offset del seguimiento")]
    public Vector3 offset = Vector3.zero;
    void LateUpdate()
    {
        if (objectToFollow != null)
        {
            Vector3 newPosition = transform.position;

            // Any nonzero component turns an axis on; the value does not act as a weight.
            if (followAxes.x != 0)
                newPosition.x = objectToFollow.transform.position.x + offset.x;
            if (followAxes.y != 0)
                newPosition.y = objectToFollow.transform.position.y + offset.y;
            if (followAxes.z != 0)
                newPosition.z = objectToFollow.transform.position.z + offset.z;

            transform.position = newPosition;
        }
    }

}
