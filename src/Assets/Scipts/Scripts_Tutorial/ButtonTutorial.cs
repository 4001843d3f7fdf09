/*
 * Hides the door's second child when the button is pressed and shows it again on exit; this is the
 * same child ArcherDoorSound watches. Touch and press do nothing.
 */
using UnityEngine;

public class ButtonTutorial : MonoBehaviour, IButton
{
    [SerializeField] private GameObject ArcherDoorToOpen;

    public void OnButtonPressed()
    {
        ArcherDoorToOpen.transform.GetChild(1).gameObject.SetActive(false);
    }
    public void OnButtonExit()
    {
        ArcherDoorToOpen.transform.GetChild(1).gameObject.SetActive(true);
    }
    public void OnButtonTouch()
    {
        
    }
    public void OnButtonPress()
    {
        
    }
}
