/*
 * Moves the cube along a parabolic arc from where it stands to the target's X and Z, then leaves
 * two crack objects on the ground. Height is written to the parent transform while X and Z are
 * written to this transform. The object therefore needs a parent, a grandparent whose Y is the
 * landing height, and at least one child whose scale sizes the cracks.
 */
using System.Collections;
using UnityEngine;

public class JumpAttack : MonoBehaviour
{
    public GameObject crack;
    public GameObject crackBlack;
    public float jumpHeight = 15f;
    public float jumpDuration = 1.25f;

    public IEnumerator Attack(Vector3 targetPosition)
    {
        // Posición inicial del cubo
        Vector3 startPosition = new Vector3(transform.position.x, transform.parent.position.y, transform.position.z);
        float time = 0;

        // Loop para interpolar la posición del cubo
        while (time <= jumpDuration)
        {
            float t = time / jumpDuration;

            // The landing height is read from the grandparent on every frame, so if it moves
            // during the jump the arc ends at its new Y; the target's own Y is thrown away.
            targetPosition = new Vector3(targetPosition.x, transform.parent.parent.position.y, targetPosition.z);
            Vector3 currentPosition = Vector3.Lerp(startPosition, targetPosition, t);
            // The arc offset is 0 at t = 0 and t = 1 and equals jumpHeight at t = 0.5; with
            // jumpHeight 15, t = 0.25 gives -4 * 15 * 0.0625 + 15 = 11.25.
            currentPosition += Vector3.up * CalculateJumpHeight(jumpHeight, t);

            // Actualiza solo la posición del cubo
            transform.parent.position = new Vector3(transform.parent.position.x, currentPosition.y, transform.parent.position.z);
            transform.position = new Vector3(currentPosition.x, transform.position.y, currentPosition.z);

            time += Time.deltaTime;
            yield return null;
        }

        // Asegurar que el cubo llegue a la posición final exacta
        transform.parent.position = new Vector3(transform.parent.position.x, targetPosition.y, transform.parent.position.z);
        transform.position = new Vector3(targetPosition.x, transform.position.y, targetPosition.z);

        Vector3 scale = transform.GetChild(0).transform.localScale;

        //Creación de las dos grietas
        GameObject crackInstance = Instantiate(crack, transform.position - 0.085f * Vector3.right, Quaternion.identity);
        // Both cracks are three times the first child's X and Z scale and nearly flat; the first
        // one sits 0.085 units along negative world X from the second.
        crackInstance.transform.localScale = new Vector3(scale.x * 3, 0.001f, scale.z * 3);
        crackInstance.transform.parent = null;
        GameObject blackCrackInstance = Instantiate(crackBlack, transform.position, Quaternion.identity);
        blackCrackInstance.transform.localScale = new Vector3(scale.x * 3, 0.001f, scale.z * 3);
        blackCrackInstance.transform.parent = null;

    }

    public void ChangeJumpDuration(float value)
    {
        jumpDuration = value;
    }
    public void ChangeJumpHeight(float value)
    {
        jumpHeight = value;
    }


    // Función para calcular la curva parabólica
    private float CalculateJumpHeight(float jumpHeight, float t)
    {
        // Crear un arco parabólico basado en el tiempo (t)
        return -4 * jumpHeight * (t - 0.5f) * (t - 0.5f) + jumpHeight;
    }
}
