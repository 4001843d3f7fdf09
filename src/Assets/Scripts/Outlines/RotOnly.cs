/*
 * Turns this object toward targetVector at rotationSpeed degrees per second. The rotation builds
 * up on an unparented helper object, so the turn goes on in world space whatever the parent does,
 * and the helper is destroyed with this object.
 */
using UnityEngine;

public class RotOnly : MonoBehaviour
{
    public Vector3 targetVector = Vector3.forward; // Target vector for rotation
    public float rotationSpeed = 1.0f; // Speed of rotation

    private GameObject rotationHelper;

    void Start()
    {
        rotationHelper = new GameObject("Rotation Helper");
        rotationHelper.transform.position = transform.position;
        rotationHelper.transform.rotation = transform.rotation;
    }

    void Update()
    {
        rotationHelper.transform.rotation = Quaternion.RotateTowards(rotationHelper.transform.rotation, Quaternion.LookRotation(targetVector, Vector3.up), rotationSpeed * Time.deltaTime);

        if (transform.parent != null)
        {
            // Inverse of the parent's rotation times the world rotation gives the local rotation
            // that reproduces the helper's world rotation.
            transform.localRotation = Quaternion.Inverse(transform.parent.rotation) * rotationHelper.transform.rotation;
        }
        else
        {
            transform.rotation = rotationHelper.transform.rotation;
        }
    }

    void OnDestroy()
    {
        Destroy(rotationHelper);
    }
}
