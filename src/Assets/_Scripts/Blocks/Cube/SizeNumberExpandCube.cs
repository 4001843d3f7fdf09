/*
 * Resizes an external BoxCollider from a number and rescales the number labels on the cube faces
 * to match. SetNumber clamps the value and maps its magnitude logarithmically onto a multiplier
 * between minMultiply and maxMultiply, then stores a target size. FixedUpdate eases the collider
 * toward that target every physics step. SetNumberTxtSize shrinks each face label by digit count
 * and by the target size on that face's axes.
 */
using System.Collections;
using UnityEngine;

public class SizeNumberExpandCube : MonoBehaviour, ISizeNumber
{
    #region Serialized Fields
    [SerializeField]
    private Vector3 expandVector = new Vector3(1,0,0);

    [SerializeField]
    private float minMultiply = 1f;

    [SerializeField]
    private float maxMultiply = 2f;

    [SerializeField]
    private float maxNumber = 1000;

    [SerializeField]
    private float originalValueNum = 0.2f;

    [SerializeField]
    private float smoothSpeed = 5f;
    #endregion

    [SerializeField]
    private float initialX;

    [SerializeField]
    private float initialY;

    [SerializeField]
    private float initialZ;

    [Header("Referencia externa del BoxCollider")]
    [SerializeField]
    private BoxCollider targetBoxCollider;

    private bool EXPAND_EN_X;
    private bool EXPAND_EN_Y;
    private bool EXPAND_EN_Z;

    // Valores objetivo
    private Vector3 targetSizeVector;

    private void Awake()
    {
        // Computes the axis flags at runtime as well, since Unity calls OnValidate only in the
        // editor.
        OnValidate();
    }

    private void OnValidate()
    {
        // Detectar qué ejes se expanden
        EXPAND_EN_X = expandVector.x != 0f;
        EXPAND_EN_Y = expandVector.y != 0f;
        EXPAND_EN_Z = expandVector.z != 0f;
    }

    public void SetNumber(float number)
    {
        if (targetBoxCollider == null)
        {
            Debug.LogWarning("No se ha asignado el BoxCollider externo.");
            return;
        }
        
        number = Mathf.Clamp(number, -maxNumber, maxNumber);
        float rawFactor = Mathf.Abs(number);  // Solo considera la magnitud
        float t = (rawFactor - 1f) / (maxNumber - 1f);  // Normalizamos entre 0 y 1
        // Mathf.Lerp clamps its parameter to 0..1. With maxNumber 1000, number 1 gives t 0 and
        // log10(1) = 0, so multiply is minMultiply. Number 1000 gives t 1 and log10(10) = 1, so it
        // is maxMultiply. Number 100 gives t ≈ 0.099 and log10(1.89) ≈ 0.28, so about 1.28 with
        // the defaults. Magnitudes under 1 make t negative and fall back to minMultiply.
        float multiply = Mathf.Lerp(minMultiply, maxMultiply, Mathf.Log10(1 + t * (10 - 1)));  // Aplicamos una función logarítmica suavizada
        
        // A zero number ignores the multiplier and targets a fixed (2,2,2); otherwise only the
        // axes flagged in expandVector grow, and the rest keep initialX, initialY or initialZ.
        targetSizeVector = (rawFactor != 0) ? 
            new Vector3(EXPAND_EN_X ? expandVector.x * multiply : initialX,
                        EXPAND_EN_Y ? expandVector.y * multiply : initialY,
                        EXPAND_EN_Z ? expandVector.z * multiply : initialZ) 
            :  new Vector3(2,2,2);

        SetNumberTxtSize(rawFactor);
    }

    private void FixedUpdate()
    {
        // Suavizado en el BoxCollider
        if (targetBoxCollider != null)
        {
            // Each step covers the fraction smoothSpeed × fixedDeltaTime of the remaining gap,
            // e.g. 5 × 0.02 = 10%, so the size approaches the target gradually.
            targetBoxCollider.size = Vector3.Lerp(targetBoxCollider.size, targetSizeVector, smoothSpeed * Time.fixedDeltaTime);
        }
    }



    private void SetNumberTxtSize(float number)
    {
        var childList = transform.GetDeepChild(0).GetAllChildren();

        foreach(Transform cara in childList)
        {
            Transform text = cara.GetDeepChild(0, 0);
            // Counts the characters of the float's string, so a decimal point counts too. 1000
            // gives 4 and scale 2/4 = 0.5, while whole numbers from 1 to 99 give scale 1.
            float digitCount = number.ToString().Length;
            float scale = digitCount > 1 ? 2f / digitCount : digitCount;
            if(number == 0)
            {
                text.localScale = new Vector3(originalValueNum, originalValueNum, originalValueNum);
            }
            else if(cara.name == "Cara5" || cara.name == "Cara6")
            {
                // Cara5 y Cara6 dependen de X y Z
                float newScale = originalValueNum * Mathf.Min(initialX, initialZ);
                // Dividing by the target size along the face's two axes makes the label smaller as
                // those axes grow; faces with other names keep their scale unless the number is
                // zero.
                text.localScale = new Vector3 (newScale * (1f / targetSizeVector.x), newScale * (1 / targetSizeVector.z),
                                              newScale ) * scale;
            }
            else if(cara.name == "Cara1" || cara.name == "Cara3")
            {
                // Cara1 y Cara3 dependen de X e Y
                float newScale = originalValueNum * initialY;
                text.localScale = new Vector3 (newScale * (1f / targetSizeVector.x), newScale * (1f / targetSizeVector.y),
                                              newScale) * scale;
            }
            else if(cara.name == "Cara2" || cara.name == "Cara4")  
            {
                // Cara2 y Cara4 dependen de Z e Y
                float newScale = originalValueNum * Mathf.Min(initialY, initialZ);
                text.localScale = new Vector3 (newScale * (1f / targetSizeVector.z), newScale * (1f / targetSizeVector.y), newScale) * scale;
            }
        }
    }

}
