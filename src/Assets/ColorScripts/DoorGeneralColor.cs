/*
 * Whenever values change in the editor, applies the inspector's cube material to the first child's
 * renderer; the IGeneralColor getters return both assigned materials.
 */
using UnityEngine;

public class DoorGeneralColor : MonoBehaviour, IGeneralColor
{
    public Material materialToAssignFaces;  // Material asignado desde el inspector
    public Material materialToAssignCube;  // Material asignado desde el inspector

    private void OnValidate()
    {
        ApplyColor(materialToAssignFaces, materialToAssignCube);
    }

    public void ApplyColor(Material materialToAssignFaces, Material materialToAssignCube)
    {
        Transform cube = transform.GetChild(0);

        // A null cube material leaves the child's current material in place.
        if (materialToAssignCube != null)
        {
            cube.GetComponent<Renderer>().material = materialToAssignCube;
        }
    }

    public Material GetFacesMaterial()
    {
        return materialToAssignFaces;
    }

    public Material GetCubeMaterial()
    {
        return materialToAssignCube;
    }
}
