/*
 * Scripts level one with three coroutines started together: one finds the players and sets their
 * respawn flag, one walks the progression gates, and one runs the guide's hints after the first
 * cubes fall. Progress is found by polling: destroyed objects compare equal to null and
 * ConditionZone flags turn true. The progression ends by enabling the boss and, once it is
 * destroyed, the two portals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nivel1 : MonoBehaviour
{
    private GameObject player1;
    private GameObject player2;

    public MoniBehaviour moni;

    private BlockActions player1BlockActions;

    private Dead player1Dead;
    private Dead player2Dead;

    public GameObject panelPlayer2;

    private Info info1;
    private Info info2;

    public ConditionZone conditionZone1;
    public ConditionZone conditionZone2;

    public GameObject respawner;

    public GameObject totemTree;

    public GameObject upper1;

    public GameObject[] cubitosSection1;
    public GameObject[] cubitos;

    public GameObject boss;

    public GameObject portal1;
    public GameObject portal2;

    private bool appearedAfterDefeatCubes = false;

    void Awake()
    {
        transform.rotation = Quaternion.Euler(0, 45, 0);
    }

    void Start()
    {
        StartCoroutine(InitializeAfterOneFrame());
        StartCoroutine(CheckConditionsAndPlay());
        StartCoroutine(CheckCubitosSection1AndPlay());
        moni.ChangeSpeed(100f);
        moni.SetTexto("¡Hola!, bienvenido al primer nivel");
        // Invoke calls these by name after 7 and 12 seconds. Each returns early once the
        // section-one cubes are gone, so it does not overwrite the later hints.
        Invoke("auxInitialTextMoni", 7f);
        Invoke("auxInitialTextMoni2", 12f);
    }

    void auxInitialTextMoni()
    {
        if(appearedAfterDefeatCubes == true)
        {
            return;
        }
        moni.SetTexto("En frente hay una puerta que bloquea el camino");
    }

    void auxInitialTextMoni2()
    {
        if (appearedAfterDefeatCubes == true)
        {
            return;
        }
        moni.SetTexto("¡Intenta dispararle con distintas funciones!");
    }


    void Update()
    {
    }

    IEnumerator InitializeAfterOneFrame()
    {
        // Waiting one frame lets objects created during this frame's Start calls exist before the
        // Find calls.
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
            // The flag is turned on here and turned off again in CheckConditionsAndPlay once the
            // second condition zone is reached.
            if (player1Dead != null)
            {
                player1Dead.respawnInP2position = true;
            }
            // Player two's Dead is only looked up when player one was found.
            player2Dead = player2 != null ? player2.GetComponentInChildren<Dead>() : null;
            if (player2Dead != null)
            {
                player2Dead.respawnInP2position = true;
            }


        }
    }
    private IEnumerator CheckConditionsAndPlay()
    {
        yield return new WaitForSeconds(1f);
        

        // A destroyed GameObject compares equal to null, so this waits until the totem tree has
        // been destroyed.
        yield return new WaitUntil(() => totemTree == null);

        upper1.SetActive(true);

        yield return new WaitUntil(() => conditionZone1.GetCondition() == true);
        moni.SetTexto("¡Buen salto!");

        // Each zone reached moves the respawn point further along the level.
        respawner.transform.position = new Vector3(25.657f, 20.25f, 21.224f);

        yield return new WaitUntil(() => conditionZone2.GetCondition() == true);

        respawner.transform.position = new Vector3(115.2089f, 30.86f, 110.7541f);

        if(player1Dead != null)
        {
            player1Dead.respawnInP2position = false;
        }
        if (player2Dead != null)
        {
            player2Dead.respawnInP2position = false;
        }

        

        // Passes once every entry is null, whether destroyed or never assigned; an empty array
        // passes at once.
        yield return new WaitUntil(() =>
        {
            for (int i = 0; i < cubitos.Length; i++)
            {
                if (cubitos[i] != null)
                {
                    return false;
                }
            }

            return true;
        });

        boss.SetActive(true);

        

        // Portals are only enabled after the boss object has been destroyed.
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

    private IEnumerator CheckCubitosSection1AndPlay()
    {
        yield return new WaitUntil(() =>
        {
            for (int i = 0; i < cubitosSection1.Length; i++)
            {
                if (cubitosSection1[i] != null)
                {
                    return false;
                }
            }

            return true;
        });

        // From here on the delayed greeting texts from Start return early.
        appearedAfterDefeatCubes = true;

        moni.SetTexto("");
        moni.MoverAdelante();
        moni.MoverAdelante();

        // The hints only play while the totem still exists with more than two children; each line
        // stays for 4 s.
        if(totemTree != null && totemTree.transform.childCount > 2)
        {
            yield return new WaitForSeconds(4f);

            moni.SetTexto("!Bien hecho!");

            yield return new WaitForSeconds(4f);

            moni.SetTexto("Mira el tronco de este arbol");

            yield return new WaitForSeconds(4f);

            moni.SetTexto("Intenta utilizar distintas funciones");

            yield return new WaitForSeconds(4f);
        }

        

        // This and CheckConditionsAndPlay both wait for the same tree, so both continue on the
        // same frame.
        yield return new WaitUntil(() => totemTree == null);


        moni.SetTexto("¡Que divertido!");

        yield return new WaitForSeconds(2f);

        moni.SetTexto("El árbol ha dejado un trampolín");

        yield return new WaitForSeconds(4f);

        moni.SetTexto("Hazlo crecer para saltar más alto");
    }


}
