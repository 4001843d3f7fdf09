/*
 * When a Player-tagged object collides with this one, sets the material's _MustBlink property to 0
 * if the shader has that property.
 */
using UnityEngine;

public class ContactStopBlinkMovableCube : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Renderer renderer = GetComponent<Renderer>();
            if (renderer != null && renderer.material != null)
            {
                Material mat = renderer.material;
                if (mat.HasProperty("_MustBlink"))
                {
                    mat.SetInt("_MustBlink", 0);
                }
            }

        }

    }
}
