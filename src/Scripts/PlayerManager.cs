/*
 * Registers up to two joining players in fixed slots chosen by each player's Info.numero and
 * answers queries about them for other scripts. OnPlayerJoined is the only code that fills the
 * slots and the count. The first player numbered 1 also becomes the main player once;
 * SetMainPlayer can change that later. All other methods read the same two parallel arrays, which
 * are sized to two in Awake.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerManager : MonoBehaviour
{
    private GameObject mainPlayer;
    private GameObject actualPlayer;
    /// <summary>
    /// Counts accepted joins, not filled slots; once it reaches 2, further joins are ignored.
    /// </summary>
    private int count;

    private Transform[] playersTransform;
    private GameObject[] playersGameObject;

    bool noMasPlayers;
    bool oneTimeSetMainPlayer;

    void Awake()
    {
        playersTransform = new Transform[2];
        playersGameObject = new GameObject[2];
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPlayerJoined(PlayerInput playerInput)
    {
        if (count >= 2)
        {
            return;
        }

        count++;
        actualPlayer = playerInput.gameObject;
        int number = actualPlayer.GetComponent<Info>().numero;
        // The slot index is numero - 1, so numero must be 1 or 2. Two players with the same number
        // would share one slot while the count still reaches 2.
        playersTransform[number - 1] = playerInput.gameObject.transform;
        playersGameObject[number - 1] = playerInput.gameObject;

        if (number == 1 && !oneTimeSetMainPlayer)
        {
            mainPlayer = playerInput.gameObject;
            oneTimeSetMainPlayer = true;
        }
    }
    
    /// <summary>
    /// With two joined players, returns the survivor when exactly one has the Muerto state, and
    /// null when both are alive or both are dead. With fewer than two joined players, it returns
    /// null.
    /// </summary>
    public GameObject Alive()
    {
        if(GetActivePlayersCount() >= 2)
        {
            EstadoJugador estado_p1 = playersGameObject[0].GetComponent<Info>().estado;
            EstadoJugador estado_p2 = playersGameObject[1].GetComponent<Info>().estado;

            if (estado_p1 != EstadoJugador.Muerto && estado_p2 != EstadoJugador.Muerto)
            //Si no esta muerto ninguno
            {
                return null;
            }
            else
            {
                if (estado_p1 != EstadoJugador.Muerto)
                {
                    return playersGameObject[0];
                }
                if (estado_p2 != EstadoJugador.Muerto)
                {
                    return playersGameObject[1];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Any number other than 1 maps to slot 0.
    /// </summary>
    public GameObject GetPartner(int num)
    {
        if (num == 1)
        {
            return playersGameObject[1];
        }
        else
        {
            return playersGameObject[0];
        }
    }

    /// <summary>
    /// Disables both PlayerInput components and then re-enables only the chosen one; both slots
    /// must be filled.
    /// </summary>
    public void enabledPlayerInSolo(int num)
    {
        playersGameObject[0].GetComponent<PlayerInput>().enabled = false;
        playersGameObject[1].GetComponent<PlayerInput>().enabled = false;
        if (num == 1)
        {
            playersGameObject[0].GetComponent<PlayerInput>().enabled = true;
        } else
        {
            playersGameObject[1].GetComponent<PlayerInput>().enabled = true;
        }
    }

    public bool isAlive(GameObject player)
    {
        if(player.GetComponent<Info>().estado != EstadoJugador.Muerto)
        {
            return true;
        } else
        {
            return false;
        }
    }

    public void SetMainPlayer(int num)
    {
        mainPlayer = playersGameObject[num - 1];
    }

    public GameObject GetMainPlayer()
    {
        return mainPlayer;
    }

    /// <summary>
    /// Returns the internal arrays themselves, so callers see later joins, and any write they make
    /// changes this manager's slots.
    /// </summary>
    public Transform[] GetPlayersTransform()
    {
        return playersTransform;
    }

    public GameObject[] GetPlayersGameobject()
    {
        return playersGameObject;
    }

    public int GetActivePlayersCount()
    {
        return count;
    }

    public GameObject GetPlayerOne()
    {
        return playersGameObject[0];
    }

    public GameObject GetPlayerTwo()
    {
        return playersGameObject[1];
    }

    public void DesactivarJugadores()
    {
        for(int i = 0; i < playersGameObject.Length; i++)
        {
            if(playersGameObject[i] != null)
            {
                playersGameObject[i].GetComponent<BlockActions>().CantRotate();
                playersGameObject[i].GetComponent<BlockActions>().CantLaserShoot();
            }
        }        
    }

    /// <summary>
    /// Rotation is restored only for players not in a laser process, while laser shooting is
    /// restored for every present player.
    /// </summary>
    public void ActivarJugadores()
    {
        for (int i = 0; i < playersGameObject.Length; i++)
        {
            if (playersGameObject[i] != null)
            {
                if (!playersGameObject[i].GetComponent<BlockActions>().getInLaserProcess())
                {
                    playersGameObject[i].GetComponent<BlockActions>().CanRotate();
                }
                playersGameObject[i].GetComponent<BlockActions>().CanLaserShoot();
            }
        }
    }
}
