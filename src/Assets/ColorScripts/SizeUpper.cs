/*
 * Shrinks the shown number as its text gets longer and forwards the same number to the parent's
 * AddUpForce.
 */
using UnityEngine;

public class SizeUpper : MonoBehaviour, ISizeNumber
{
    private Transform numberTransform;

    private void Start()
    {
        numberTransform = transform.GetChild(0).GetChild(0);
        SetNumber(transform.GetComponent<HPManager>().Health);
    }

    public void SetNumber(float number)
    {
        if (numberTransform == null)
        {
            return;
        }

        // For example, Health 100 prints as three characters, so aux is 1.6 and the scale is
        // 0.625.
        float aux = 0.7f + number.ToString().Length * 0.3f;
        numberTransform.localScale = Vector3.one / aux;

        transform.parent.GetComponent<AddUpForce>().SetForce(number);
    }
}
