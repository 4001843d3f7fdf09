using UnityEngine;

// Este script copia la escala de un objeto y lo aplica a otro, es para hacer que una
// zona de detección de objeto copie el tamaño de un objeto, para evitar colisiones
public class CopyCubeFromRadius : MonoBehaviour
{
    void Update()
    {
        this.CopyData();
    }
    /// <summary>
    /// Follows the first child of the parent's first child every frame, so that hierarchy must
    /// exist.
    /// </summary>
    public void CopyData()
    {
        transform.position = new Vector3(
            transform.parent.transform.GetChild(0).transform.GetChild(0).transform.position.x,
            transform.parent.transform.GetChild(0).transform.GetChild(0).transform.position.y,
            transform.parent.transform.GetChild(0).transform.GetChild(0).transform.position.z
        );
        // Copies localScale, which matches the followed cube's size only if both sit under equally
        // scaled parents.
        transform.localScale = new Vector3(
            transform.parent.transform.GetChild(0).transform.GetChild(0).transform.localScale.x,
            transform.parent.transform.GetChild(0).transform.GetChild(0).transform.localScale.y,
            transform.parent.transform.GetChild(0).transform.GetChild(0).transform.localScale.z
        );
    }
}
