/*
 * Maps a number's magnitude, capped at maxNumber, to a uniform scale along a logarithmic curve.
 */
using UnityEngine;

// Cambia el tamaño del objeto dependiendo de un número
public class SizeNumberXYZ : MonoBehaviour, ISizeNumber
{
    [SerializeField] private float minSize = 1f;
    [SerializeField] private float maxSize = 5f;
    [SerializeField] private float maxNumber = 1000f;
    
    public void SetNumber(float number)
    {
        number = Mathf.Clamp(number, -maxNumber, maxNumber);
        number = Mathf.Abs(number);
        // With maxNumber 1000, 1 gives minSize, 1000 gives maxSize and 100 gives about 0.28 of the
        // way; 0 dips below zero and Lerp clamps it to minSize.
        float normalizedScale = (number - 1) / (maxNumber - 1);
        float uniformSize = Mathf.Lerp(minSize, maxSize, Mathf.Log10(1 + 9 * normalizedScale)); 

        transform.localScale = new Vector3(uniformSize, uniformSize, uniformSize);
    }
}
