/*
 * Assigns one material to the cube renderer and another to each face renderer, both found by fixed
 * child positions, and reapplies them whenever inspector values change.
 */
using UnityEngine;


// Este script se encarga de ir asignando materiales a los objetos
public class GeneralColor : MonoBehaviour, IGeneralColor
{
    // Entrada del material
    public Material materialToAssignFaces; // Material que desea asignar
    public Material materialToAssignCube;
    void OnValidate()
    {
        ApplyColor(materialToAssignFaces, materialToAssignCube);
    }

    public void ApplyColor(Material materialToAssignFaces, Material materialToAssignCube)
    {
        
        // Child 0 of child 0 must be the cube, and its child 0 must hold the faces; a null
        // material leaves those renderers untouched.
        Transform cube = transform.GetChild(0).GetChild(0);

        if (materialToAssignCube != null)
        {
            cube.GetComponent<Renderer>().material = materialToAssignCube;
        }

        if(materialToAssignFaces != null)
        {
            for (int i = 0; i < cube.GetChild(0).childCount; i++)
            {
                cube.GetChild(0).GetChild(i).GetComponent<Renderer>().material = materialToAssignFaces;
            }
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
