/*
 * Fills a two-sided shot panel: child 0 of this transform belongs to player 1 and child 1 to
 * player 2, and any other player number leaves the panel untouched. Within each side, child 4 is
 * the function text, child 5 the domain box and child 0 the background image. The function text
 * comes from ReplaceConstants, which substitutes the bullet's constants into the c-tokens of its
 * name.
 */
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FunctionManager : MonoBehaviour
{
    //Al hacer el disparo se pone aquí la función que se disparo
    public void SetFunctionVisualInPanel(BulletData bulletData, int player)
    {
        string textFunction = "";

        // A null bulletData clears the text to an empty string instead of skipping the update.
        if (bulletData != null)
        {
            textFunction = ReplaceConstants(bulletData.nameFunction, bulletData.constantes);
        }
        

        if (player == 1)
        {
            transform.GetChild(0).transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = textFunction;
        }
        else if (player == 2) 
        {
            transform.GetChild(1).transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = textFunction;
        }
    }

    //El dominio de la función que estaba anteriormente en la ventana
    public void SetDomainVisualInPanel(BulletData bulletData, int player)
    {
        string left = "";
        string right = "";

        // A missing bullet or an empty domain hides the domain box and returns without touching
        // its labels.
        if (!bulletData || bulletData.domain == "")
        {
            if (player == 1)
            {
                transform.GetChild(0).transform.GetChild(5).gameObject.SetActive(false);
            }
            else if (player == 2)
            {
                transform.GetChild(1).transform.GetChild(5).gameObject.SetActive(false);

            }

            return;
        }

        // The domain is read as "left, right": "0, 5" puts 0 in the first label and 5 in the
        // second. Fields past the second are ignored, and a domain with no comma leaves the right
        // label empty.
        string[] campos = bulletData.domain.Split(','); // Divide la cadena por comas

        // Verifica que la división resultó en al menos dos elementos
        left = campos.Length > 0 ? campos[0].Trim() : "";
        right = campos.Length > 1 ? campos[1].Trim() : "";

        if (player == 1)
        {
            transform.GetChild(0).transform.GetChild(5).gameObject.SetActive(true);
            transform.GetChild(0).transform.GetChild(5).GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = left;
            transform.GetChild(0).transform.GetChild(5).GetChild(2).GetChild(0).GetComponent<TextMeshProUGUI>().text = right;
        }
        else if (player == 2)
        {
            transform.GetChild(1).transform.GetChild(5).gameObject.SetActive(true);
            transform.GetChild(1).transform.GetChild(5).GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = left;
            transform.GetChild(1).transform.GetChild(5).GetChild(2).GetChild(0).GetComponent<TextMeshProUGUI>().text = right;
        }


    }

    public void ChangeColorToPanel(BulletColor bulletColor, int player)
    {
        Color color = Color.white;
        Color colorTemp = Color.white;

        // Colours without a case stay white. colorTemp is the text colour: black on the green and
        // white backgrounds, white otherwise.
        switch (bulletColor)
        {
            case BulletColor.AZUL:
                color = Color.blue;
                break;
            case BulletColor.ROJO:
            case BulletColor.ROJO2:
            case BulletColor.ROJO3:
                color = Color.red;
                break;
            case BulletColor.VERDE:
            case BulletColor.VERDE2:
            case BulletColor.VERDE3:
                color = Color.green;
                colorTemp = Color.black;
                break;
            case BulletColor.AMARILLO:
                color = Color.yellow;
                break;
            case BulletColor.MORADO:
                color = new Color(0.5f, 0, 0.5f);
                break;
            case BulletColor.CELESTE:
                color = new Color(0, 250, 255);
                break;
            case BulletColor.NEGRO:
                color = Color.black;
                break;
            case BulletColor.BLANCO:
                color = Color.white;
                colorTemp = Color.black;
                break;


        }

        // Only the background gets the 0.9 alpha; the text colour stays opaque.
        color.a = 0.9f;

        if (player == 1)
        {
            transform.GetChild(0).GetChild(0).GetComponent<Image>().color = color;
            transform.GetChild(0).GetChild(4).GetComponent<TextMeshProUGUI>().color = colorTemp;

        }else if (player == 2)
        {
            transform.GetChild(1).GetChild(0).GetComponent<Image>().color = color;
            transform.GetChild(1).GetChild(4).GetComponent<TextMeshProUGUI>().color = colorTemp;
        }
         
        
    }

    public string ReplaceConstants(string input, int[] constantes)
    {
        string pattern = @"c\d+"; // Expresión regular para encontrar c0, c1, c2, etc.

        // Each pass takes the first c-token and replaces every copy of it, so the loop ends once
        // no token is left. Tokens are 1-based: with constants {3, 5}, "c1*x+c2" becomes "3*x+5",
        // while c0, c3 or a number too large for int becomes 0.
        while (Regex.IsMatch(input, pattern))
        {
            Match match = Regex.Match(input, pattern);
            if (int.TryParse(match.Value.Substring(1), out int index))
            {
                if (index >= 1 && index <= constantes.Length)
                {
                    // The (?!\d) lookahead keeps c1 from also rewriting the start of c12.
                    input = Regex.Replace(input, match.Value + @"(?!\d)", constantes[index - 1].ToString());
                }
                else
                {
                    input = Regex.Replace(input, match.Value + @"(?!\d)", 0.ToString());
                }

            }
            else
            {
                input = Regex.Replace(input, match.Value + @"(?!\d)", 0.ToString());
            }
        }

        return input;
    }
}
