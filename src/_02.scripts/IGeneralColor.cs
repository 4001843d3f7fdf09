using UnityEngine;

public interface IGeneralColor
{
    void ApplyColor(Material mat1, Material mat2);
    Material GetFacesMaterial();
    Material GetCubeMaterial();
}
