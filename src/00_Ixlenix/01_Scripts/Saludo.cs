/*
 * Button reaction that sets the linked HPManager's Health to 5 when pressed and back to 0 on
 * release.
 */
using UnityEngine;

public class Saludo : MonoBehaviour, IButton
{
	public HPManager hpManager;
	public void OnButtonPressed()
	{
		hpManager.Health = 5f;
	}

	public void OnButtonExit()
	{
		hpManager.Health = 0f;
	}

	public void OnButtonTouch() { }
	public void OnButtonPress() { }
}
