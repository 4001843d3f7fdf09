/*
 * Scripts level two with four coroutines started together: player setup, the guide's tutorial
 * lines, a praise line when the linked cubes form a slope, and the zone-driven progression that
 * moves the respawn point, wakes the boss and opens the portals. The flags textoBoton and
 * textoPendiente are set by the later coroutines and checked by the earlier ones. Once a player
 * reaches the button zone or forms the slope, the older tutorial lines are skipped instead of
 * replacing newer ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nivel2 : MonoBehaviour
{
    public MoniBehaviour moni;

    public Pedestal pedestal;

    public GameObject b1;
    public GameObject b2;

    private GameObject player1;
    private GameObject player2;

    private BlockActions player1BlockActions;

    private Dead player1Dead;
    private Dead player2Dead;

    public GameObject panelPlayer2;

    private Info info1;
    private Info info2;

    public GameObject cubesGraphic1;

    public ConditionZone conditionZone1;
    public ConditionZone conditionZone2;
    public ConditionZone conditionZone3;
    public ConditionZone conditionZone4;
    public ConditionZone conditionZonePendienteNegativa;
    public ConditionZone conditionZone5;

    public GameObject respawner;

    public GameObject respawnerFirstReach1;
    public GameObject respawnerFirstReach2;

    public GameObject boss;

    public GameObject portal1;
    public GameObject portal2;

    private bool textoBoton = false;
    private bool textoPendiente = false;

    void Awake()
    {
        transform.rotation = Quaternion.Euler(0, 45, 0);
    }

    void Start()
    {
        StartCoroutine(InitializeAfterOneFrame());
        StartCoroutine(CheckConditionsAndPlay());
        StartCoroutine(CheckConditionsAndPlayParalelMToMoni());
        StartCoroutine(CheckConditionsAndPlayParalelToMoni());
    }

    void Update()
    {
    }

    IEnumerator InitializeAfterOneFrame()
    {
        yield return null;

        player1 = GameObject.Find("Player1");
        player2 = GameObject.Find("Player2");

        if (player2 != null)
        {
            player2.transform.rotation = Quaternion.Euler(0, -145, 0);
            info2 = player2.GetComponent<Info>();
        }

        if (player1 != null)
        {
            player1BlockActions = player1.GetComponent<BlockActions>();
            info1 = player1.GetComponent<Info>();

            player1Dead = player1.GetComponentInChildren<Dead>();
            if (player1Dead != null)
            {
                // In level two the respawn flag is off for both players from the start.
                player1Dead.respawnInP2position = false;
            }
            player2Dead = player2 != null ? player2.GetComponentInChildren<Dead>() : null;
            if (player2Dead != null)
            {
                player2Dead.respawnInP2position = false;
            }
        }
    }

    private IEnumerator CheckConditionsAndPlay()
    {
        yield return new WaitForSeconds(1f);

        moni.SetTexto("¡Hola!");

        yield return new WaitForSeconds(3f);

        moni.SetTexto("¡Vamos a aprender algo divertido!");

        yield return new WaitForSeconds(3f);

        moni.MoverAdelante();
        yield return new WaitForSeconds(2f);

        // Lowers the pedestal; b1 is enabled 2 s later.
        pedestal.BajarPedestal(1f, 2f);

        yield return new WaitForSeconds(2f);

        if (b1 != null)
        {
            b1.SetActive(true);
        }

        yield return new WaitForSeconds(2f);

        


        // Skipped if a player has already reached the button zone.
        if(textoBoton == false)
        {
            moni.SetTexto("Toma la función con E");
        }

        // Passes when either player holds bullet data; player two only counts if it was found.
        yield return new WaitUntil(() => info1.GetBulletData() != null || (info2 != null && info2.GetBulletData() != null));

        yield return new WaitForSeconds(1f);

        moni.SetTexto("");
        moni.MoverAdelante();

        yield return new WaitForSeconds(5f);

        // Each hint needs both flags false, so the hints stop once the button zone is reached or
        // the slope has formed.
        if(textoBoton == false && textoPendiente == false)
        {
            moni.SetTexto("¡Mira! Estos cubos están enlazados");
        }

        yield return new WaitForSeconds(4f);

        if (textoBoton == false && textoPendiente == false)
        {
            moni.SetTexto("Deben ser atacados al mismo tiempo");
        }

        yield return new WaitForSeconds(5f);

        if (textoBoton == false && textoPendiente == false)
        {
            moni.SetTexto("Prueba disparando un laser");
        }

        yield return new WaitForSeconds(5f);

        if (textoBoton == false && textoPendiente == false)
        {
            moni.SetTexto("Manten click izquierdo para cargar el laser");
        }

        // The slope counts as formed when the first grandchild of cubesGraphic1 rises above local
        // y 0.5.
        yield return new WaitUntil(() => cubesGraphic1.transform.GetChild(0).GetChild(0).localPosition.y > 0.5f);



        if (textoBoton == false && textoPendiente == false)
        {
            moni.SetTexto("Manten click izquierdo para cargar el laser");
        }
    }

    private IEnumerator CheckConditionsAndPlayParalelMToMoni()
    {
        yield return new WaitUntil(() => cubesGraphic1.transform.GetChild(0).GetChild(0).localPosition.y > 0.5f);

        // Set before the praise so the main coroutine's remaining hints are skipped.
        textoPendiente = true;

        if (textoBoton == false)
        {
            moni.SetTexto("¡Muy bien!");
        }

        yield return new WaitForSeconds(3f);

        if (textoBoton == false)
        {
            moni.SetTexto("se formó una PENDIENTE positiva");
        }
    }

    private IEnumerator CheckConditionsAndPlayParalelToMoni()
    {
        yield return new WaitUntil(() => conditionZone1.GetCondition() == true);

        respawner.transform.position = new Vector3(8.959044f, 17, -30.99249f);

        yield return new WaitUntil(() => conditionZone2.GetCondition() == true);

        // From here on the other two coroutines skip their texts, and this one sets moni's lines.
        textoBoton = true;

        moni.ChangeSpeed(100f);

        moni.MoverAdelante();
        moni.MoverAdelante();

        moni.SetTexto("Este botón debe activar algo...");

        respawner.transform.position = new Vector3(62.07478f, 16.81f, -1.612916f);

        // Reaching this zone starts the negative-slope part: moni clears its text, moves forward
        // twice and speaks 4 s later.
        yield return new WaitUntil(() => conditionZonePendienteNegativa.GetCondition() == true);


        moni.SetTexto("");
        moni.MoverAdelante();
        moni.MoverAdelante();


        yield return new WaitForSeconds(4f);

        moni.SetTexto("ahora veamos una PENDIENTE negativa");


        yield return new WaitUntil(() => conditionZone5.GetCondition() == true);

        // The first-reach respawners are switched off before the respawner moves to its last
        // position and the boss is enabled.
        if (respawnerFirstReach1 != null)
        {
            respawnerFirstReach1.SetActive(false);
        }
        if(respawnerFirstReach2 != null)
        {
            respawnerFirstReach2.SetActive(false);
        }

        respawner.transform.position = new Vector3(138.5187f, 37.651f, 94.58331f);

        boss.SetActive(true);

        // A destroyed boss compares equal to null, which opens both portals.
        yield return new WaitUntil(() => boss == null);

        if (portal1 != null)
        {
            portal1.SetActive(true);
        }
        if (portal2 != null)
        {
            portal2.SetActive(true);
        }
    }


}
