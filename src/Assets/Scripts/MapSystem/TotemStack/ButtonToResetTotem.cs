/*
 * Each press instantiates a new copy of the totem prefab at the spawn reference's pose, as a child
 * of parent.
 */
using UnityEngine;

public class ButtonToResetTotem : MonoBehaviour, IButton
{
    public GameObject totem;
    public GameObject parent;
    public GameObject spawnReference;

    private Vector3 initialPosition;
    private Quaternion initialRotation;

    private void Start()
    {
        // The pose is read once at Start, so moving the spawn reference later does not change
        // where totems appear.
        initialPosition = spawnReference.transform.position;
        initialRotation = spawnReference.transform.rotation;
    }

    public void OnButtonPressed()
    {
        if (totem != null && parent != null)
        {
            GameObject.Instantiate(totem, initialPosition, initialRotation, parent.transform);
        }
        else
        {
            Debug.LogWarning("⚠️ Faltan referencias: asigna 'totem' y 'parent' en el inspector.");
        }
    }

    public void OnButtonExit()
    {
    }

    public void OnButtonTouch()
    {
    }

    public void OnButtonPress()
    {
    }
}
