/*
 * Each frame, if this object is not three levels below a TotemStack, such as after its piece has
 * been detached, sets the material's _MustBlink property to 0 when the shader has it.
 */
using UnityEngine;

public class ConstantBlinkMovableCube : MonoBehaviour
{
    private void Update()
    {
        var totemParent = transform.parent?.parent?.parent;

        if (totemParent == null || totemParent.GetComponent<TotemStack>() == null)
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
