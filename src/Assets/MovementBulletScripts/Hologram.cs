/*
 * Label that floats above a pickable bullet and always faces the camera. It shows the bullet's
 * function text with its constants filled in, on a background tinted by the bullet's colour. Start
 * reads the PickableBullet two levels up and its BulletData only once, so later changes to them
 * are not shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Hologram : MonoBehaviour
{
    public float altura = 2f;
    TextMeshProUGUI texto;
    Image imagenUI;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        texto = GetComponentInChildren<TextMeshProUGUI>();
        imagenUI = GetComponentInChildren<Image>();

        PickableBullet padre = transform.parent.parent.GetComponent<PickableBullet>();
        BulletData data = padre.function;

        texto.text = ReplaceConstants(data.nameFunction, data.constantes);

        ChangeColorToPanel(padre.bulletColor,imagenUI,texto);
    }

    void LateUpdate()
    {
        if (transform.parent != null)
            transform.position = transform.parent.position + Vector3.up * altura;

        // Copying the camera's forward and up keeps the label parallel to the screen rather than
        // turning it toward the camera position.
        transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward, Camera.main.transform.up);
    }

    /// <summary>
    /// Replaces each placeholder made of c followed by digits with the matching one-based constant.
    /// It writes 0 when the index is out of range or too large to parse; for example, "c1*x+c2"
    /// with constants {3, 5} becomes "3*x+5".
    /// </summary>
    public string ReplaceConstants(string input, int[] constantes)
    {
        string pattern = @"c\d+";

        while (System.Text.RegularExpressions.Regex.IsMatch(input, pattern))
        {
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(input, pattern);

            if (int.TryParse(match.Value.Substring(1), out int index))
            {
                if (index >= 1 && index <= constantes.Length)
                {
                    // The lookahead stops c1 from matching the start of c10, so each pass replaces
                    // every exact copy of the first placeholder found.
                    input = System.Text.RegularExpressions.Regex.Replace(input, match.Value + @"(?!\d)", constantes[index - 1].ToString());
                }
                else
                {
                    input = System.Text.RegularExpressions.Regex.Replace(input, match.Value + @"(?!\d)", "0");
                }
            }
            else
            {
                input = System.Text.RegularExpressions.Regex.Replace(input, match.Value + @"(?!\d)", "0");
            }
        }

        return input;
    }


    public void ChangeColorToPanel(BulletColor bulletColor, Image imagenUI, TextMeshProUGUI textoUI)
    {
        // Any value without a case below keeps these defaults: a white background with white text.
        Color backgroundColor = Color.white;
        Color textColor = Color.white;

        switch (bulletColor)
        {
            case BulletColor.AZUL:
                backgroundColor = Color.blue;
                break;
            case BulletColor.ROJO:
            case BulletColor.ROJO2:
            case BulletColor.ROJO3:
                backgroundColor = Color.red;
                break;
            case BulletColor.VERDE:
            case BulletColor.VERDE2:
            case BulletColor.VERDE3:
                backgroundColor = Color.green;
                // Green and white backgrounds get black text; every other case keeps white text.
                textColor = Color.black;
                break;
            case BulletColor.AMARILLO:
                backgroundColor = Color.yellow;
                break;
            case BulletColor.MORADO:
                backgroundColor = new Color(0.5f, 0f, 0.5f);
                break;
            case BulletColor.CELESTE:
                backgroundColor = new Color(0f, 250f / 255f, 1f);
                break;
            case BulletColor.NEGRO:
                backgroundColor = Color.black;
                break;
            case BulletColor.BLANCO:
                backgroundColor = Color.white;
                textColor = Color.black;
                break;
        }

        // Every background ends at 75% opacity, whatever colour was picked.
        backgroundColor.a = 0.75f;

        imagenUI.color = backgroundColor;
        textoUI.color = textColor;
    }

}
