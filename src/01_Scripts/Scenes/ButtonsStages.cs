/*
 * Menu handlers that load the tutorial or one of two level scenes by path, or quit the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonsStages : MonoBehaviour
{
	public void Tutorial()
	{
		SceneManager.LoadScene("00 Scenes/TUTORIAL");
	}
	public void Nivel1()
	{
		SceneManager.LoadScene("00 Scenes/NIVEL 1");
	}
	public void Nivel2()
	{
		SceneManager.LoadScene("00 Scenes/NIVEL 2");
	}
	public void Salir()
	{
		Application.Quit();
	}
}
