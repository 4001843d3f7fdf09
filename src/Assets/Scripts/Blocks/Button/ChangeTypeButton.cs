/*
 * Button handler for IButton: pressing it walks each child of the Graphic object, and the exit,
 * touch and press callbacks do nothing.
 */
using UnityEngine;

public class ChangeTypeButton : MonoBehaviour, IButton
{
    public GameObject Graphic;

    public void OnButtonPressed()
    {
        for (int i = 0; i < Graphic.transform.childCount; i++)
        {
            GameObject child = Graphic.transform.GetChild(i).gameObject;
        }
    }
    public void OnButtonExit()
    {
    }
    public void OnButtonTouch()
    {
    }
  public void OnButtonPress()
    {
    }

}
