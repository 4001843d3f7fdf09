/*
 * Spawns the floating text prefab at this object's position and picks its rise and forward offsets
 * from this object's scale.
 */
using UnityEngine;

public class FloatingTextManager : MonoBehaviour
{

    [SerializeField]
    private GameObject text;
    public bool fromCenter; //Es true cuando queremos que salga de la esfera y no de la parte superior


    public void ShowInfoText(string texto)
    {
        GameObject textObject = Instantiate(text, transform.position, Quaternion.identity);
        FloatingText floatingText = textObject.GetComponent<FloatingText>();
        if (floatingText != null)
        {
            if (fromCenter)
            {
                // Rising from the center: a quarter of the height, and half the depth plus 2
                // toward -Z, so scale 4 gives 1 and 4. Otherwise the text rises half the height
                // plus 1.5 (3.5 for scale 4) and does not move forward.
                floatingText.moveUp = transform.localScale.y / 4;
                floatingText.moveForward = transform.localScale.z / 2 + 2;
            }
            else
            {
                floatingText.moveUp = transform.localScale.y / 2 + 1.5f;
                floatingText.moveForward = 0;
            }
            floatingText.SetText(texto);

        }

    }
}
