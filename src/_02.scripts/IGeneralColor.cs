/*
 * Implementers take two materials together and return each one separately.
 */
using UnityEngine;

public interface IGeneralColor
{
    void ApplyColor(Material materialToAssignFaces, Material materialToAssignCube);
    Material GetFacesMaterial();
    Material GetCubeMaterial();
}
