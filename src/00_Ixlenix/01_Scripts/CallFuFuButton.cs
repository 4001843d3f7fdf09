/*
 * Drives a floor button that, when pressed, moves whichever of the two players is farther from it
 * to just above the nearer one. Start finds the PlayerManager and starts two coroutines. One polls
 * every frame until a main player exists and then colors the button for that player. The other
 * runs every 0.05 seconds and shows or hides the two indicator children by the first Player-tagged
 * object's distance. While the component is enabled, Change.OnLogicChangeEvent reruns the
 * coloring; child 0 holds the recolored renderer and children 1 and 2 are the indicators for
 * player numbers 1 and 2.
 */
using UnityEngine;

public class CallFuFuButton : MonoBehaviour, IButton
{
	private PlayerManager playerManager;
	private GameObject mainPlayer;
	/// <summary>
	/// Added to the nearer player's position: 2 units along x and z and 7.5 units up.
	/// </summary>
	private Vector3 teleportOffset = new Vector3(2f, 7.5f, 2f);
	private void OnEnable()
	{
		Change.OnLogicChangeEvent += AssignMaterialsAccordingToPlayer;
	}
	private void OnDisable()
	{
		Change.OnLogicChangeEvent -= AssignMaterialsAccordingToPlayer;
	}
	private void Start()
	{
		playerManager = FindObjectOfType<PlayerManager>();
		// Without a PlayerManager neither coroutine starts.
		if (playerManager == null)
		{
			Debug.LogError("PlayerManager no encontrado en la escena.");
			return;
		}
		StartCoroutine(WaitForMainPlayer());
		StartCoroutine(CheckPlayerDistance());
	}
	[ContextMenu("Asignar Materiales Según Jugador")]
	private void AssignMaterialsAccordingToPlayer()
	{
		mainPlayer = playerManager.GetMainPlayer();
		// Materials are loaded from a Resources subfolder on every call; if any of the four is
		// missing, nothing changes.
		Material baseBlackMaterial = Resources.Load<Material>("CallFuFuButton/CallFuFuButtonColorBaseBlack");
		Material basePinkMaterial = Resources.Load<Material>("CallFuFuButton/CallFuFuButtonColorBasePink");
		Material blackMaterial = Resources.Load<Material>("CallFuFuButton/CallFuFuButtonColorBlack");
		Material pinkMaterial = Resources.Load<Material>("CallFuFuButton/CallFuFuButtonPink");
		if (baseBlackMaterial == null || basePinkMaterial == null || blackMaterial == null || pinkMaterial == null)
		{
			Debug.LogError("Alguno de los materiales no fue encontrado en Resources/CallFuFuButton/");
			return;
		}
		int playerNumber = 0;
		Info playerInfo = mainPlayer.GetComponent<Info>();
		if (playerInfo != null)
		{
			playerNumber = playerInfo.numero;
		}
		else
		{
			Debug.LogWarning("Componente Info no encontrado en mainPlayer.");
		}
		Renderer baseRenderer = GetComponent<Renderer>();
		Renderer childRenderer = transform.childCount > 0 ? transform.GetChild(0).GetComponent<Renderer>() : null;
		if (baseRenderer == null)
		{
			Debug.LogWarning("Renderer no encontrado en el objeto base.");
			return;
		}
		if (childRenderer == null)
		{
			Debug.LogWarning("Renderer no encontrado en el hijo 0.");
			return;
		}
		// Player 1 gets the pink pair and indicator child 1, player 2 the black pair and indicator
		// child 2.
		if (playerNumber == 1)
		{
			baseRenderer.material = basePinkMaterial;
			childRenderer.material = pinkMaterial;
			transform.GetChild(2).gameObject.SetActive(false);
			transform.GetChild(1).gameObject.SetActive(true);
		}
		else if (playerNumber == 2)
		{
			baseRenderer.material = baseBlackMaterial;
			childRenderer.material = blackMaterial;
			transform.GetChild(1).gameObject.SetActive(false);
			transform.GetChild(2).gameObject.SetActive(true);
		}
		else
		{
			Debug.LogWarning("numero en Info no es 1 ni 2, no se asignarán materiales.");
		}
	}
	public void OnButtonPressed()
	{
		GameObject playerOne = playerManager.GetPlayerOne();
		GameObject playerTwo = playerManager.GetPlayerTwo();
		if (playerOne == null || playerTwo == null)
		{
			Debug.LogWarning("Uno o ambos jugadores no encontrados.");
			return;
		}
		Vector3 position = transform.position;
		float distanceOne = Vector3.Distance(playerOne.transform.position, position);
		float distanceTwo = Vector3.Distance(playerTwo.transform.position, position);
		// On equal distances the comparison is false, so player two counts as farther and is moved
		// onto player one. Example: distances 10 and 3 move player one to player two's position
		// plus (2, 7.5, 2).
		GameObject fartherPlayer = distanceOne > distanceTwo ? playerOne : playerTwo;
		GameObject nearerPlayer = distanceOne > distanceTwo ? playerTwo : playerOne;
		fartherPlayer.transform.position = nearerPlayer.transform.position + teleportOffset;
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
	private System.Collections.IEnumerator WaitForMainPlayer()
	{
		// Polls once per frame and stops as soon as GetMainPlayer returns an object, after
		// coloring the button once.
		while (mainPlayer == null)
		{
			mainPlayer = playerManager.GetMainPlayer();
			if (mainPlayer != null)
			{
				AssignMaterialsAccordingToPlayer();
				yield break;
			}
			yield return null;
		}
	}
	private System.Collections.IEnumerator CheckPlayerDistance()
	{
		while (true)
		{
			if (mainPlayer != null)
			{
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				if (player != null)
				{
					// Within 1.5 units both indicators hide; otherwise the one matching the main
					// player's number shows, and any other number leaves them as they are.
					if (Vector3.Distance(player.transform.position, transform.position) <= 1.5f)
					{
						transform.GetChild(1).gameObject.SetActive(false);
						transform.GetChild(2).gameObject.SetActive(false);
					}
					else if (mainPlayer.GetComponent<Info>().numero == 1)
					{
						transform.GetChild(1).gameObject.SetActive(true);
						transform.GetChild(2).gameObject.SetActive(false);
					}
					else if (mainPlayer.GetComponent<Info>().numero == 2)
					{
						transform.GetChild(1).gameObject.SetActive(false);
						transform.GetChild(2).gameObject.SetActive(true);
					}
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
}
