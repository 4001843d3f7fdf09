/*
 * Spawns one graphicable cube per configured element under this object, places it from the
 * element's values, and seeds the cube's Graphicable and HPManager with those values. For each
 * element, the spawned prefab is shifted, its first child is placed at the scaled value position,
 * and health is written once per axis with the matching bullet effect selected. The sequence ends
 * in NORMAL mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraphicableManager : MonoBehaviour
{
    public Vector4 offsetAppear;
    public Vector3 offsetReal;
    public List<GraphicableElement> graphicableElements;
    public GameObject graphicableCube;
    public float movFactor = 1;

    void Start()
    {

        // Recorremos la lista para crear los cubos
        foreach(GraphicableElement ge in graphicableElements){
            GameObject createdCube = Instantiate(graphicableCube, transform);
            // Establecer posición y rotación en base a los valores
            createdCube.transform.localPosition += offsetReal * createdCube.transform.localScale.x;
            // The Vector4 sum is narrowed to a Vector3, dropping w. Example: healthPosition
            // (2,3,4,1), movFactor 1, offsetAppear zero and offsetReal (1,0,0) give (2,3,4,1)
            // minus (0,0,1,0), which places the child at (2,3,3).
            createdCube.transform.GetChild(0).localPosition = ge.healthPosition * movFactor + offsetAppear - new Vector4(offsetReal.z,offsetReal.y,offsetReal.x,0);
            createdCube.GetComponentInChildren<Graphicable>().numbers = ge.healthPosition;
            HPManager hpManager = createdCube.GetComponentInChildren<HPManager>();
            Graphicable g = createdCube.GetComponentInChildren<Graphicable>();
                    g.movFactor = movFactor;
                    // Each Health write comes after selecting an effect, so the value is stored
                    // while that effect is active; the last step leaves the cube in NORMAL with
                    // health set from x.
                    g.SetBulletEffect(BulletEffect.XAXIS);
                    hpManager.Health = ge.healthPosition.x;

                    g.SetBulletEffect(BulletEffect.YAXIS);
                    hpManager.Health = ge.healthPosition.y;

                    g.SetBulletEffect(BulletEffect.ZAXIS);
                    hpManager.Health = ge.healthPosition.z;
                    
                    g.SetBulletEffect(BulletEffect.NORMAL);
                    hpManager.Health = ge.healthPosition.x;
        }

    
    
    }
}

[System.Serializable]
public class GraphicableElement{
     public Vector4 healthPosition;
}
