/*
 * Handles death and respawn for a player, sitting on a child object and acting on the parent's
 * Info, PlayerInput and position. Touching a Damage, Enemy or DeadFloor trigger, or calling
 * ForceDeath, hides the player, marks it Muerto, disables input and may trigger game over. Only
 * the trigger path schedules ActivePlayer after respawnTime. ActivePlayer chooses a position,
 * marks the player Vivo and starts a blink that finally sets Disponible and clears
 * oneDeadAtTheTime, so no new death registers until that blink ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class Dead : MonoBehaviour
{
    public Vector3 respawnPosition;
    private GameObject respawner;
    public GameObject respawnerFirstReach;
    public bool respawnInP2position;
    public float respawnTime = 5f;

    private int countDead;
    /// <summary>
    /// Set at death and cleared only at the end of BlinkAndHideMeshRenderer, about 2.15 scaled
    /// seconds after respawn.
    /// </summary>
    private bool oneDeadAtTheTime;
    public MeshRenderer body;

    public GameObject eye;
    public GameObject effects;
    public GameObject deadExplosion;

    private PlayerManager pm;
    private PlayerAudioManager audioManager;

    void Awake()
    {
        countDead = 0;
        pm = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
        respawner = GameObject.Find("Respawner");
        audioManager = transform.parent.GetComponentInChildren<PlayerAudioManager>();

        if (audioManager == null)
        {
            Debug.LogError("No se encontró PlayerAudioManager en los hijos del jugador.");
        }
    }


    void OnTriggerStay(Collider other)
    {


        // OnTriggerStay, unlike Enter, kills again a player who is still inside a hazard once the
        // guard clears.
        if (other.gameObject.CompareTag("Damage") || other.gameObject.CompareTag("Enemy") || other.gameObject.CompareTag("DeadFloor"))
        {
            if (oneDeadAtTheTime == false)
            {
                countDead++;
                oneDeadAtTheTime = true;

                DesactivePlayer();
                Invoke("ActivePlayer", respawnTime);
            }
        }
    }

    [ContextMenu("Forzar Muerte")]
    public void ForceDeath()
    {
        // No ActivePlayer is scheduled here, so the player stays dead until forceRespawn or other
        // code brings it back.
        if (!oneDeadAtTheTime)
        {
            countDead++;
            oneDeadAtTheTime = true;
            DesactivePlayer();
        }
    }

    [ContextMenu("Forzar Resurrección")]
    public void forceRespawn()
    {
        // Acts only on a Muerto player, and cancels the pending Invoke so ActivePlayer does not
        // run a second time.
        if (transform.parent.GetComponent<Info>().estado == EstadoJugador.Muerto)
        {
            CancelInvoke("ActivePlayer");
            ActivePlayer();
        }

    }

    void DesactivePlayer()
    {
        audioManager.PlayCommonAudio("Death");
        transform.parent.GetComponent<Info>().SetDeathImage(true);
        transform.parent.GetComponent<Info>().estado = EstadoJugador.Muerto;
        // The call to Change.logicChange is delayed by 0.35 seconds through auxLogicChange.
        Invoke("auxLogicChange", 0.35f);
        transform.parent.GetComponent<PlayerInput>().enabled = false; //No se queda congelado si el player sale del mapa

        Instantiate(deadExplosion, transform.parent.position, Quaternion.identity);
        body.enabled = false;

        if (eye != null)
        {
            eye.SetActive(false);
        }

        if (effects != null)
        {
            effects.SetActive(false);
        }

        // Runs after estado is set to Muerto, and ends the game only when PlayerManager finds no
        // living player and gameOverOn is set.
        if (pm.Alive() == null && GameManager.Instance.gameOverOn)
        {
            GameManager.Instance.GameOver();
        }

    }


    void auxLogicChange()
    {
        transform.parent.GetComponent<Change>().logicChange();
    }


    void ActivePlayer()
    {
        transform.parent.GetComponent<Info>().SetDeathImage(false);

        audioManager.PlayCommonAudio("Respawn");

        body.enabled = true;
        if (eye != null)
        {
            eye.SetActive(true);
        }

        if (effects != null)
        {
            effects.SetActive(true);
        }
        transform.parent.GetComponent<PlayerInput>().enabled = true; //No se queda congelado si el player sale del mapa

        // With a living player, at least two active players and respawnInP2position, this one
        // reappears on the living player. Otherwise it uses the active respawnerFirstReach, then
        // the Respawner found in Awake, then a fixed fallback point.
        if (pm.Alive() != null && pm.GetActivePlayersCount() >= 2 && respawnInP2position)
        {
            transform.parent.position = new Vector3(pm.Alive().transform.position.x, pm.Alive().transform.position.y, pm.Alive().transform.position.z);
        }
        else
        {
            if (respawnerFirstReach != null && respawnerFirstReach.activeSelf)
            {
                respawnPosition = respawnerFirstReach.transform.position;
            }
            else if (respawner != null)
            {
                respawnPosition = respawner.transform.position;
            }
            else
            {
                respawnPosition = new Vector3(50f, 0.75f, 0f);
            }

            // When no player is alive, this player is made the main player before it is moved.
            if (pm.Alive() == null)
            {
                pm.SetMainPlayer(transform.parent.GetComponent<Info>().numero);
            }

            transform.parent.position = respawnPosition;
        }

        transform.parent.GetComponent<Info>().estado = EstadoJugador.Vivo;
        StartCoroutine("BlinkAndHideMeshRenderer");

    }

    IEnumerator BlinkAndHideMeshRenderer()
    {
        // Eight hide/show cycles, each half lasting Lerp(0.2, 0.05, i/8): 0.2 at i=0, 0.125 at i=4
        // and about 0.069 at i=7, totalling about 2.15 seconds.
        float iteraciones = 8f;

        for (int i = 0; i < iteraciones; i++)
        {
            float espera = Mathf.Lerp(0.2f, 0.05f, i / iteraciones);

            body.enabled = false;
            yield return new WaitForSeconds(espera);
            body.enabled = true;
            yield return new WaitForSeconds(espera);
        }

        oneDeadAtTheTime = false;
        transform.parent.GetComponent<Info>().estado = EstadoJugador.Disponible;
    }

    public void ChangeRespawn(Vector3 pos)
    {
        respawnPosition = pos;
    }
}
