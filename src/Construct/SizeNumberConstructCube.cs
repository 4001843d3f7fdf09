/*
 * Sizes a number cube from the value it shows and rescales the text on each named face to match.
 * SetNumber maps the value's magnitude onto a scale factor between minMultiply and maxMultiply,
 * then calls changeNumbersSize with the new size and the digit count.
 */
using UnityEngine;

public class SizeNumberConstructCube : MonoBehaviour, ISizeNumber
{
	[SerializeField]
	private float minMultiply = 1f;
	[SerializeField]
	private float maxMultiply = 2f;
	[SerializeField]
	private float maxNumber = 1000f;

	[SerializeField] 
	private float initialX = 1.5f;
	[SerializeField]
	private float initialY = 3f;
	[SerializeField]
	private float initialZ = 1.5f;

	void OnValidate(){
        // Whenever inspector values change, keeps local y at half the y scale.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localScale.y / 2, transform.localPosition.z);
    }

	public void SetNumber(float number)
	{
		number = Mathf.Clamp(number, -maxNumber, maxNumber); // Rango
		number = Mathf.Abs(number); // Valor positivo

		// Normalizamos el mumero entre 0 y 1, donde 1 representa el valor maximo y 0 el minimo
		float t = (number - 1) / (maxNumber - 1);

		// Interpolacion logaritmica entre minMultiply y maxMultiply
		float multi = Mathf.Lerp(minMultiply, maxMultiply, Mathf.Log10(1 + 9 * t)); 
		// Example: 100 gives t of about 0.099, log10(1.89) of about 0.28 and a factor of about
		// 1.28 with the defaults. 1000 gives exactly maxMultiply, and 0 or 1 give minMultiply
		// because Lerp clamps the slightly negative t.
		Vector3 newSize = new Vector3(initialX, initialY, initialZ) * multi;

		transform.localScale = newSize; // Cambia la escala del cubo

		// The digit count is the number of characters in the clamped absolute value, for example 3
		// for 250.
		changeNumbersSize(newSize, number.ToString().Length);
	}

	public void changeNumbersSize(Vector3 newSize, float digits){
		var Caras = transform.GetDeepChild(0).GetAllChildren();

		foreach(Transform cara in Caras){
			Transform texto = cara.GetDeepChild(0, 0);

			int size_text =  GetComponent<HPManager>().Health.ToString().Length;


			// Example: 3 digits give 1.4, shrinking the text relative to the 1.0 of a single
			// digit.
			float mult = 0.8f + (0.2f * digits);

			if(cara.name == "Cara5" || cara.name == "Cara6"){

				// Dividing by the cube's scale offsets it, so the text's effective size follows
				// newSize divided by mult. Faces with other names keep their scale.
				float valor = 0.15f * Mathf.Min(initialX, initialZ);
				texto.localScale = new Vector3(valor / newSize.x, valor / newSize.z, valor) * (initialX <= initialZ ? newSize.x / ((mult) * Mathf.Min(initialX, initialZ)) : newSize.z / (Mathf.Min(initialX, initialZ)));
			}

			else if(cara.name == "Cara1" || cara.name == "Cara3"){
				float valor = 0.15f * Mathf.Min(initialX, initialY);
				texto.localScale = new Vector3(valor / newSize.x, valor / newSize.y, valor) * (initialX <= initialY ? newSize.x / ((mult) *Mathf.Min(initialX, initialY)) : newSize.y / ( Mathf.Min(initialX, initialY)));
			}

			else if(cara.name == "Cara2" || cara.name == "Cara4"){
				float valor = 0.15f * Mathf.Min(initialZ, initialY);
				texto.localScale = new Vector3(valor / newSize.z, valor / newSize.y, valor) * (initialZ <= initialY ? newSize.z / ((mult) *Mathf.Min(initialZ, initialY)) : newSize.y / ( Mathf.Min(initialZ, initialY)));
			}
		}
	}
}
