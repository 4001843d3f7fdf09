/*
 * Sizes a totem piece and its number labels from the piece's value. changeInitialValues sets the
 * base scale to width × height × width, lifts the piece by half its height, and scales each label.
 * SetNumber widens the piece on a log curve between minMultiply and maxMultiply as the absolute
 * value approaches maxNumber, then rescales the labels for the new width and digit count. The
 * width and height setters, and OnValidate in the editor, rerun changeInitialValues.
 */
using System.Collections.Generic;
using UnityEngine;

using Transform = UnityEngine.Transform;

public class SizeNumberVector : MonoBehaviour, ISizeNumber
{
    [SerializeField]
    private float minMultiply = 1f;
    [SerializeField]
    private float maxMultiply = 2f;
    [SerializeField]
    private float maxNumber = 1000f;
    [SerializeField]
    private float initialWidht = 1.5f;
    [SerializeField]
    private float initialHeight = 3f;


    private float originalWidth = 1.5f;
    private float originalHeight = 3f;
    private float originalValueNum = 0.1f;

    private void OnValidate()
    {
        changeInitialValues();
    }

    public void SetNumber(float number)
    {
        // Clamping and then taking the absolute value makes -5 and 5 give the same width.
        number = Mathf.Clamp(number, -maxNumber, maxNumber);

        number = Mathf.Abs(number);
        // With maxNumber 1000: number 1 gives t 0, log10(1) = 0, so minMultiply. Number 1000 gives
        // t 1, log10(10) = 1, so maxMultiply. Number 112 gives t ≈ 0.111, log10(2) ≈ 0.30, about
        // 30% of the way. Values under 1 stay at minMultiply because Mathf.Lerp clamps.
        float t = (number - 1f) / (maxNumber - 1f);
        float multiply = Mathf.Lerp(minMultiply, maxMultiply, Mathf.Log10(1f + (9f * t)));

        // Only x and z grow; the height stays at initialHeight.
        transform.localScale = new Vector3(initialWidht * multiply, initialHeight, initialWidht * multiply);

        // Every child under the first deep child carries a label at its own deep child (0, 0).
        Transform firstChild = transform.GetDeepChild(0);
        List<Transform> allChild = firstChild.GetAllChildren();
        foreach (Transform child in allChild)
        {
            Transform numberTotem = child.GetDeepChild(0, 0);
            Vector3 scale = new Vector3(originalValueNum * (initialWidht / originalWidth), originalValueNum * ((initialWidht * multiply) / initialHeight), originalValueNum * (initialWidht / originalWidth));
            // The digit count comes from ToString, so 12.5 counts as 4 characters, including the
            // point.
            int numChars = number.ToString().Length; 
            // With height 3 and width 1.5 the ratio is 2, so two characters give a divisor of 0.7
            // + 2 * 0.35 / 2 = 1.05. Three or more characters are also multiplied by 0.75.
            numberTotem.localScale = new Vector3(scale.x, scale.y, scale.z) / (0.7f + numChars * 0.35f / (initialHeight / initialWidht)) * (numChars >= 3 ?0.75f : 1f);
        }
    }

    public float getInitialWidth()
    {
        return this.initialWidht;
    }

    public void setInitialWidth(float value)
    {
        originalWidth = value;
        this.initialWidht = value;
        changeInitialValues();
    }
    public float getInitialHeight()
    {
        return this.initialHeight;
    }

    public void setInitialHeight(float value)
    {
        originalHeight = value;
        this.initialHeight = value;
        changeInitialValues();
    }

    /// <summary>
    /// Both number accessors go through the HPManager on this object, which must be present.
    /// </summary>
    public float getNumber()
    {
        return this.GetComponent<HPManager>().Health;
    }

    public void setNumber(float num)
    {
        this.GetComponent<HPManager>().Health = num;
    }

    public void setMaxMultiply(float value)
    {
        this.maxMultiply = value;
    }

    public void setMinMultiply(float value)
    {
        this.minMultiply = value;
    }

    public void changeInitialValues()
    {
        originalWidth = initialWidht;
        originalHeight = initialHeight;
        transform.localScale = new Vector3(initialWidht, initialHeight, initialWidht);
        // The piece is lifted by half its height, 1.5 for a height of 3.
        transform.localPosition = Vector3.up * initialHeight / 2f;
        Transform numberTotem;

        Transform firstChild = transform.GetDeepChild(0);
        List<Transform> allChild = firstChild.GetAllChildren();

        foreach (Transform child in allChild)
        {
            numberTotem = child.GetDeepChild(0, 0);
            Vector3 scale = new Vector3(originalValueNum * (initialWidht / initialWidht), originalValueNum * (initialWidht / initialHeight), originalValueNum * (initialWidht / initialWidht));
            // Here the digit count comes from the current HPManager health, and there is no extra
            // 0.75 factor for three or more characters.
            int numChars = gameObject.GetComponent<HPManager>().Health.ToString().Length; 
            numberTotem.localScale = new Vector3(scale.x, scale.y, scale.z) / (0.7f + numChars * 0.35f / (initialHeight / initialWidht));
        }
    }
}
