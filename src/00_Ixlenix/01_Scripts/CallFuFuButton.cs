using UnityEngine;

public class CallFuFuButton : MonoBehaviour, IButton
{
	private PlayerManager playerManager;
	private GameObject mainPlayer;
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
		playerManager = Object.FindObjectOfType<PlayerManager>();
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
		Material material = Resources.Load<Material>("CallFuFuButton/CallFuFuButtonColorBaseBlack");
		Material material2 = Resources.Load<Material>("CallFuFuButton/CallFuFuButtonColorBasePink");
		Material material3 = Resources.Load<Material>("CallFuFuButton/CallFuFuButtonColorBlack");
		Material material4 = Resources.Load<Material>("CallFuFuButton/CallFuFuButtonPink");
		if (material == null || material2 == null || material3 == null || material4 == null)
		{
			Debug.LogError("Alguno de los materiales no fue encontrado en Resources/CallFuFuButton/");
			return;
		}
		int num = 0;
		Info component = mainPlayer.GetComponent<Info>();
		if (component != null)
		{
			num = component.numero;
		}
		else
		{
			Debug.LogWarning("Componente Info no encontrado en mainPlayer.");
		}
		Renderer component2 = GetComponent<Renderer>();
		Renderer renderer = ((base.transform.childCount > 0) ? base.transform.GetChild(0).GetComponent<Renderer>() : null);
		if (component2 == null)
		{
			Debug.LogWarning("Renderer no encontrado en el objeto base.");
			return;
		}
		if (renderer == null)
		{
			Debug.LogWarning("Renderer no encontrado en el hijo 0.");
			return;
		}
		if (num == 1)
		{
			component2.material = material2;
			renderer.material = material4;
			base.transform.GetChild(2).gameObject.SetActive(value: false);
			base.transform.GetChild(1).gameObject.SetActive(value: true);
		}
		else if (num == 2)
		{
			component2.material = material;
			renderer.material = material3;
			base.transform.GetChild(1).gameObject.SetActive(value: false);
			base.transform.GetChild(2).gameObject.SetActive(value: true);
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
		Vector3 position = base.transform.position;
		float num = Vector3.Distance(playerOne.transform.position, position);
		float num2 = Vector3.Distance(playerTwo.transform.position, position);
		GameObject obj = ((num > num2) ? playerOne : playerTwo);
		GameObject obj2 = ((num > num2) ? playerTwo : playerOne);
		Vector3 position2 = obj2.transform.position + teleportOffset;
		obj.transform.position = position2;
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
				GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
				if (gameObject != null)
				{
					float num = Vector3.Distance(gameObject.transform.position, base.transform.position);
					if (num <= 1.5f)
					{
						base.transform.GetChild(1).gameObject.SetActive(value: false);
						base.transform.GetChild(2).gameObject.SetActive(value: false);
					}
					else if (mainPlayer.GetComponent<Info>().numero == 1)
					{
						base.transform.GetChild(1).gameObject.SetActive(value: true);
						base.transform.GetChild(2).gameObject.SetActive(value: false);
					}
					else if (mainPlayer.GetComponent<Info>().numero == 2)
					{
						base.transform.GetChild(1).gameObject.SetActive(value: false);
						base.transform.GetChild(2).gameObject.SetActive(value: true);
					}
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
}
