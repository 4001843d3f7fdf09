using UnityEngine;

public class MantainPosition : MonoBehaviour
{
    // New position for the parent GameObject
    public Vector3 newPosition;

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
            // Only the first child is tracked; any further children still move with the parent.
            childTransform = transform.GetChild(0);
            // Store the original position and rotation of the child GameObject
            originalChildPosition = childTransform.position;
            originalChildRotation = childTransform.rotation;
        }
    }

    // Method to change the parent's position after Awake
    public void ChangeParentPositionWithoutAffectingChild(Vector3 parentNewPosition)
    {
        // If Awake found no child, the parent is not moved either.
        if (childTransform != null)
        {
            // Store the original position and rotation of the child GameObject
            originalChildPosition = childTransform.position;
            originalChildRotation = childTransform.rotation;

            // Change the position of the parent GameObject
            transform.localPosition = parentNewPosition;

            // Set back the position and rotation of the child GameObject to its original state
            childTransform.position = originalChildPosition;
            childTransform.rotation = originalChildRotation;
        }
    }

    public void ChangeParentPositionWithoutAffectingChildAbsolute(Vector3 parentNewPosition)
    {
        if (childTransform != null)
        {
            // Store the original position and rotation of the child GameObject
            originalChildPosition = childTransform.position;
            originalChildRotation = childTransform.rotation;

            // Change the position of the parent GameObject
            transform.position = parentNewPosition;

            // Set back the position and rotation of the child GameObject to its original state
            childTransform.position = originalChildPosition;
            childTransform.rotation = originalChildRotation;
        }
    }
}
