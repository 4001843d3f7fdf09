using UnityEngine;

public class MantainRotation : MonoBehaviour
{
    // The object whose rotation we want to set using Euler angles
    public Vector3 targetEulerAngles;

    // Reference to the child GameObject's Transform
    private Transform childTransform;

    // Original position and rotation of the child GameObject
    private Vector3 originalChildPosition;
    private Quaternion originalChildRotation;

    void Awake()
    {
        // Find the child GameObject's Transform component
        if (transform.childCount > 0)
        {
           // Only the first child is tracked; other children rotate with the parent.
           childTransform = transform.GetChild(0);
            // Store the original position and rotation of the child GameObject
            originalChildPosition = childTransform.position;
            originalChildRotation = childTransform.rotation;
        }
    }
    public void SetParentRotationWithoutAffectingChild(Vector3 eulerAngles)
    {
        // If Awake found no child, the parent's rotation is left unchanged too.
        if (childTransform != null)
        {
            // Store the original position and rotation of the child GameObject
            originalChildPosition = childTransform.position;
            originalChildRotation = childTransform.rotation;

            // Change the rotation of the parent GameObject
            transform.localRotation = Quaternion.Euler(eulerAngles);

            // Set back the position and rotation of the child GameObject to its original state
            childTransform.position = originalChildPosition;
            childTransform.rotation = originalChildRotation;
        }
    }
}
