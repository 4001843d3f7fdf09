/*
 * Runs a scripted tutorial for two players. Start turns the object and launches a
 * one-frame-delayed setup that finds Player1 and Player2 by name, hides the second player's panel,
 * marks Player2 as dead, locks player switching and sets respawn points. When a VoiceManager is
 * assigned, Start also launches the main sequence. That sequence advances voice lines and Moni's
 * hints step by step and moves the respawner between checkpoints. Each step waits on dialogue,
 * movement or rotation, held functions, cube health or BaseConditions triggers. Update feeds the
 * movement and rotation checks once the sequence enables them.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
	//Referencias auxiliares
	private GameObject player1;

    private GameObject player2;

    private BlockActions player1BlockActions;

    private Dead player1Dead;
    private Dead player2Dead;
    private Info info1;
    private Info info2;

    public MoniBehaviour moni;

	public VoiceManager voiceManager;
	public GameObject firstBullet;

    public GameObject secondBullet;

    public GameObject thirdBullet;

    public GameObject fourthBullet;

    public GameObject InitialJumpCube;

	public GameObject domain1;

    public GameObject domain2;

    public GameObject archerDoor;

    public GameObject respawner;

    public BaseConditions baseCondition1;

    public BaseConditions baseConditionSalto;

    public BaseConditions baseCondition2;

    public BaseConditions baseCondition3;

    public BaseConditions baseCondition4;

    public BaseConditions baseCondition5;

    public BaseConditions baseCondition6;

    public BaseConditions baseCondition7;
    
    public BaseConditions baseCondition8;
    
    public BaseConditions baseConditionquedaPoco;
    
    public BaseConditions baseConditiontraeATuCompa;
    
    public BaseConditions baseConditionFinEscaleras;

    public BaseConditions baseCondition9;

	public PlayerManager pm;

	public GameObject panelPlayer2;

	public GameObject fin;


    void Start()
    {
        transform.rotation = Quaternion.Euler(0, 45, 0);
		// Both coroutines start together; CheckConditionsAndPlay waits one second before reading
		// player1, by which time this one-frame setup has found the players.
		StartCoroutine(InitializeAfterOneFrame());

		// Iniciar la verificación de condiciones del tutorial
		if (voiceManager != null)
		{
			StartCoroutine(CheckConditionsAndPlay());
		}
	}


    private IEnumerator InitializeAfterOneFrame()
    {
        // Esperar al final del frame actual
        yield return null;

        // Ahora los players deberían estar listos
        player1 = GameObject.Find("Player1");
        player2 = GameObject.Find("Player2");
		if(panelPlayer2 != null)
			panelPlayer2.GetComponent<RectTransform>().localScale = new Vector3(0, panelPlayer2.GetComponent<RectTransform>().localScale.y, panelPlayer2.GetComponent<RectTransform>().localScale.z);


        if (player2 != null)
        {
            player2.transform.rotation = Quaternion.Euler(0, -145, 0);

            // Obtener los componentes necesarios
            info2 = player2.GetComponent<Info>();

            // Player2 stays Muerto until the sequence sets it Disponible after baseCondition8.
            info2.estado = EstadoJugador.Muerto;
        }

        if (player1 != null)
        {
            player1BlockActions = player1.GetComponent<BlockActions>();
            if (player1BlockActions != null)
            {
                // Player switching stays locked until CanChange is called near the end of the
                // sequence.
                player1BlockActions.CantChange();
            }

            // Obtener los componentes necesarios
            info1 = player1.GetComponent<Info>();

            player1Dead = player1.GetComponentInChildren<Dead>();
            if (player1Dead != null)
            {
                player1Dead.respawnInP2position = false;
                // Both players get the same fixed respawn point instead of respawning at Player2's
                // position.
                player1Dead.respawnPosition = new Vector3(1, 0.6f, -3);

            }


            player2Dead = player2.GetComponentInChildren<Dead>();
            if (player2Dead != null)
            {
                player2Dead.respawnInP2position = false;
                player2Dead.respawnPosition = new Vector3(1, 0.6f, -3);
            }

        }

    }



	bool conditionPlayerMoved;
	bool conditionPlayerLooked;

	/// <summary>
	/// Polling stays off until the sequence has taken the baseline position or rotation.
	/// </summary>
	bool canCheckMoved = false;
	bool canCheckLooked = false;

	Vector3 lastPosition;
	Quaternion lastRotation;

	float movementCheckInterval = 2f; // Cada cuántos segundos chequear
	float movementCheckTimer;


	void Update()
	{
		if (canCheckMoved)
		{
			ConditionPlayerMoved();
		}
		if (canCheckLooked)
		{
			ConditionPlayerLooked();
		}
	}

	/// <summary>
	/// Samples the position every two seconds and flags movement when it changed by more than 0.2
	/// units since the previous sample; drifting 0.15 units in that window does not count. The
	/// timer is frozen while dialogue plays, and once set the flag is never cleared.
	/// </summary>
	void ConditionPlayerMoved()
	{
		if (player1 == null || conditionPlayerMoved || voiceManager.DialogueInProgress())
			return;
		
		movementCheckTimer += Time.deltaTime;
		if (movementCheckTimer >= movementCheckInterval)
		{
			Vector3 currentPosition = player1.transform.position;
			if (Vector3.Distance(currentPosition, lastPosition) > 0.2f)
			{
				// El jugador se movió
				conditionPlayerMoved = true;
			}
			lastPosition = currentPosition;
			movementCheckTimer = 0f;
		}
	}

	void ConditionPlayerLooked()
	{
		if (player1 == null || conditionPlayerLooked || voiceManager.DialogueInProgress())
			return;

		Quaternion currentRotation = player1.transform.rotation;
		// Compares against the previous frame's rotation, so the turn must exceed 15 degrees
		// within a single frame; slower rotation never sets the flag.
		if (Quaternion.Angle(currentRotation, lastRotation) > 15f)
		{
			conditionPlayerLooked = true;
		}
		lastRotation = currentRotation;
	}


	/// <summary>
	/// Runs the tutorial as one linear script. Each step plays the next voice line with PlayNext,
	/// waits for the dialogue to end or for a player action or trigger, then updates Moni's hint
	/// text and movement. Steps never go back, so a condition that never becomes true stops every
	/// later step.
	/// </summary>
	private IEnumerator CheckConditionsAndPlay() {
		yield return new WaitForSeconds(1f);
		// Gabriel 1
		voiceManager.PlayNext();

		
		// Primera verificación: Movimiento --> luego Gabriel 2
		lastPosition = player1.transform.position;
		canCheckMoved = true;
		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());
		moni.SetTexto("Puedes moverte con A,W,S,D");
		yield return new WaitUntil(() => conditionPlayerMoved);
		moni.CleanText();
		voiceManager.PlayNext();

		// Segunda verificación: Rotación --> luego Gabriel 3
		yield return new WaitForSeconds(1f);
		lastRotation = player1.transform.rotation;
		canCheckLooked = true;
		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());
		moni.SetTexto("Mueve el mouse para rotar");
		yield return new WaitUntil(() => conditionPlayerLooked);
		moni.CleanText();
		voiceManager.PlayNext();

		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());
		firstBullet.SetActive(true);

		// Esperar 2 segundos antes de jugar la siguiente línea de Moni
		yield return new WaitForSeconds(2f);  // Esperar 2 segundos
		voiceManager.PlayNext();  // Reproducir siguiente diálogo de Moni


		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		moni.SetTexto("Presiona E para abosorber la función");

		// GetBulletData becomes non-null once the player holds a function, which ends this wait.
		yield return new WaitUntil(() => info1.GetBulletData() != null);

		moni.CleanText();

		voiceManager.PlayNext();

		moni.SetTexto("¡Puedes disparar con el click izquierdo!");

		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		// Gabriel 7
		yield return new WaitForSeconds(4f);  // Esperar 4 segundos
		voiceManager.PlayNext();
		// Moni 2
		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());
		moni.CleanText();


		moni.MoverAdelante();
		moni.MoverAdelante();
		moni.MoverAdelante();




		if(InitialJumpCube != null)
			InitialJumpCube.SetActive(true);

		// Gabriel 8
		yield return new WaitForSeconds(3.5f);  // Esperar 3.5 segundos
		voiceManager.PlayNext();

		// Esperar a que Gabriel termine de hablar
    	yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		yield return new WaitForSeconds(2f);

		// Esperar a que el cubo tenga al menos 5 de vida
		yield return new WaitUntil(() => InitialJumpCube.GetComponentInChildren<HPManager>().Health >= 5f);

		// Gabriel 9
		voiceManager.PlayNext();
		moni.CleanText();

		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		yield return new WaitForSeconds(2f);

		// Gabriel 10
		voiceManager.PlayNext();

		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		moni.SetTexto("Presiona \"E\" para tirar la función");

		yield return new WaitForSeconds(1f);

		// Esperar a que el jugador suelte la función (es decir, no tenga funciones)
		yield return new WaitUntil(() => info1.GetBulletData() == null);

		moni.CleanText();

		voiceManager.PlayNext();

		secondBullet.SetActive(true);

		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		moni.SetTexto("Presiona \"E\" para abosorber la función");

		// Esperar a que el jugador agarre la función con resta y espera 0.5
		yield return new WaitUntil(() => info1.GetBulletData() != null && info1.GetBulletData().bulletType == "subtraction");

		yield return new WaitForSeconds(0.5f); // Espera antes de que Gabriel hable

		moni.CleanText();
		voiceManager.PlayNext();

		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// waits until the jump cube has been destroyed.
		yield return new WaitUntil(() => InitialJumpCube == null);


		moni.SetTexto("¡Las funciones son geniales!");
		moni.ChangeSpeed(6);

		voiceManager.PlayNext();

		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());


		if(archerDoor != null && archerDoor.transform.GetChild(0).gameObject != null)
			archerDoor.transform.GetChild(1).gameObject.SetActive(false);


		moni.CleanText();

		moni.MoverAdelante();
		moni.MoverAdelante();
		moni.MoverAdelante();
		// Gabriel 13
		yield return new WaitUntil(() => baseCondition1.GetCondition());
		voiceManager.PlayNext();

		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		yield return new WaitUntil(() => baseConditionSalto.GetCondition());

		moni.SetTexto("Yo también quiero intentarlo");
		// Invoke runs these on timers independent of the coroutine: Moni jumps forward after 2 s
		// and its text clears after 8 s, even if the next condition is met sooner.
		Invoke(nameof(AuxMoniMov1), 2f);
		Invoke(nameof(AuxMoniMov2), 8f);
		// Gabriel 14
		yield return new WaitUntil(() => baseCondition2.GetCondition());
		// Moves the respawner to the checkpoint for baseCondition2; later steps move it again at
		// baseCondition5 and baseCondition8.
		respawner.transform.position = new Vector3(40.4f, 6.365f, 36.39f);
		voiceManager.PlayNext();

		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());
		moni.SetTexto("Presiona click derecho para un DASH");

		// Gabriel 15
		yield return new WaitUntil(() => baseCondition3.GetCondition());
		voiceManager.PlayNext();
		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		// Gabriel 16
		yield return new WaitUntil(() => baseCondition4.GetCondition());
		voiceManager.PlayNext();
		moni.CleanText();
		moni.ChangeSpeed(1000);
		moni.MoverAdelante();
		moni.MoverAdelante();

		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		// Gabriel 18
		yield return new WaitUntil(() => baseCondition5.GetCondition());
		respawner.transform.position = new Vector3(92.113f, 6.365f, 88.074f);
		voiceManager.PlayNext();

		// Gabriel 17
		yield return new WaitUntil(() => baseCondition6.GetCondition());
		voiceManager.PlayNext();

		yield return new WaitUntil(() => baseCondition7.GetCondition());
		voiceManager.PlayNext();

		// Gabriel 20
		yield return new WaitUntil(() => baseCondition8.GetCondition());
		moni.SetTexto("¡Ahora son 2!");
		respawner.transform.position = new Vector3(117.95f, 6.365f, 113.86f);
		voiceManager.PlayNext();
		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		// Switching is unlocked and Player2 made available only when Player1's BlockActions was
		// found during setup.
		if(player1BlockActions != null) {
			player1BlockActions.CanChange();
			info2.estado = EstadoJugador.Disponible;
		}

		moni.SetTexto("Presiona SHIFT para cambiar de FUFU");

		// Gabriel 21
		yield return new WaitUntil(() => pm.GetMainPlayer().name == "Player2");
		moni.CleanText();
		panelPlayer2.GetComponent<RectTransform>().localScale = new Vector3(0.75f, panelPlayer2.GetComponent<RectTransform>().localScale.y, panelPlayer2.GetComponent<RectTransform>().localScale.z);
		voiceManager.PlayNext();
		yield return new WaitUntil(() => !voiceManager.DialogueInProgress());

		// Gabriel 22
		yield return new WaitUntil(() => baseConditionquedaPoco.GetCondition());
		Invoke(nameof(AuxMoniMov0), 3f);
		yield return new WaitUntil(() => baseConditiontraeATuCompa.GetCondition());

		// Gabriel 23
		Invoke(nameof(AuxMoniMov3), 3f);
		Invoke(nameof(AuxMoniMov4), 5f);
		Invoke(nameof(AuxMoniMov5), 15f);
		// Gabriel 24
		yield return new WaitUntil(() => baseConditionFinEscaleras.GetCondition());

		moni.ChangeSpeed(1000);
		moni.MoverAdelante();
		moni.MoverAdelante();


		// Gabriel 25
		yield return new WaitUntil(() => baseCondition9.GetCondition());
		voiceManager.PlayNext();

		// The last step waits until the fin object is active, then clears Moni's text.
		yield return new WaitUntil(() => fin.activeSelf);

		moni.SetTexto("");
	}
	/// <summary>
	/// Invoke targets referenced through nameof; each performs one delayed Moni action.
	/// </summary>
	private void AuxMoniMov1() {
		moni.SetTexto("Mira como salto!!");
		moni.MoverAdelante();
		moni.MoverAdelante();
		moni.MoverAdelante();
		moni.MoverAdelante();
		moni.MoverAdelante();
	}
	private void AuxMoniMov2() {
		moni.CleanText();
	}
	private void AuxMoniMov3() {
		moni.ChangeSpeed(6);
		moni.MoverAdelante();
	}
	private void AuxMoniMov4() {
		moni.SetTexto("Trae a el otro FUFU para activar el botón");
	}
	private void AuxMoniMov5() {
		moni.CleanText();
	}
	private void AuxMoniMov0() {
		moni.MoverAdelante();
		moni.MoverAdelante();
	}
	
}
