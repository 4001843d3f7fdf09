using UnityEngine;

public class SizeUpper : MonoBehaviour, ISizeNumber
{
    private Transform num;

    private void Start()
    {
        num = transform.GetChild(0).GetChild(0);
        SetNumber(transform.GetComponent<HPManager>().Health);
    }

    public void SetNumber(float number)
    {
        if (num == null)
        {
            return;
        }

        float aux = 0.7f + number.ToString().Length * 0.3f;
        num.localScale = Vector3.one / aux;

        transform.parent.GetComponent<AddUpForce>().SetForce(number);
    }
}
