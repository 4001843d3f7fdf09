/*
 * Menu handlers that load MainLobby: at once for one player, or for two players only after
 * GameManager reports that the players are connected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonsPlayer : MonoBehaviour
{
	public void OnePlayer()
	{
		SceneManager.LoadScene("MainLobby");
	}
	public void TwoPlayer()
	{
		GameManager gm = GameManager.Instance;
		StartCoroutine(WaitForPlayers(gm));
	}

	private System.Collections.IEnumerator WaitForPlayers(GameManager gm) {
		gm.ShowPanelConnectControl();
		yield return new WaitUntil(() => gm.connectedPlayers);
		SceneManager.LoadScene("MainLobby");
	}
}
