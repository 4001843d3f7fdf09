/*
 * Tracks two players and a main player from the scene's PlayerManager, refreshed every frame by
 * Update, and answers range queries against detectionRadius around this object. Player references
 * and their Info components are cached once found and are not cleared here, while the main target
 * is re-read each frame. The two range checks treat a player without Info differently, so callers
 * get different results depending on which one they use.
 */
using UnityEngine;

// Zona de detección de objetos con una forma de círculo
// Comprueba si hay algun objeto de jugador
// este script trata de dar un boolean, la distancia del objeto, la posicion del objeto mas cercano
// en condiciones de un jugador cerca del cubo, que lo lea el cubo
public class DetectionRadius : MonoBehaviour
{
    public float detectionRadius = 5f;
    public Color gizmoColor = new Color(1f, 0f, 0f, 0.3f);
    public PlayerManager pi;
    GameObject targetObject = null;
    GameObject player1 = null;
    GameObject player2 = null;
    Vector3 posTarget;
    Info info1 = null;
    Info info2 = null;

    private void Awake()
    {
        pi = FindObjectOfType<PlayerManager>();
    }
    public bool CheckObjectInRange()
    {
        // A player counts only if it has an Info whose estado is Disponible; with neither player
        // counting, the main player is the fallback target.
        bool player1Active = player1 != null && info1 != null && info1.estado == EstadoJugador.Disponible;
        bool player2Active = player2 != null && info2 != null && info2.estado == EstadoJugador.Disponible;

        if (!player1Active && !player2Active)
        {
            if (targetObject == null) return false;
            return Vector3.Distance(transform.position, targetObject.transform.position) <= detectionRadius;
        }

        Vector3 closestPos = GetClosestPlayerPos();
        return Vector3.Distance(transform.position, closestPos) <= detectionRadius;

    }
    /// <summary>
    /// Unlike CheckObjectInRange, a player that lacks an Info counts as available here, and there
    /// is no main-player fallback.
    /// </summary>
    public bool CheckPlayersInRange()
    {
        if(player1 == null && player2 == null)
        {
            return false;
        }
        if(player1 != null)
        {
            if(info1 == null || info1.estado == EstadoJugador.Disponible)
            {
                if(Vector3.Distance(transform.position, player1.transform.position) <= detectionRadius)
                {
                    return true;
                }
            }
        }
        if(player2 != null)
        {
            if(info2 == null || info2.estado == EstadoJugador.Disponible)
            {
                if(Vector3.Distance(transform.position, player2.transform.position) <= detectionRadius)
                {
                    return true;
                }
            }
        }
        return false;
        
    }

    void OnDrawGizmos()
    {
        Gizmos.color = gizmoColor;
        Gizmos.DrawSphere(transform.position, detectionRadius);
    }

    void Update()
    {
        Search();
    }

    void Search()
    {
        // The main player is re-read every frame, while the two players and their Info are fetched
        // only while they are still null.
        targetObject = pi.GetMainPlayer();
        if (player1 == null)
        {
            player1 = pi.GetPlayerOne();
        }
        if (player1 != null && info1 == null)
        {
            info1 = player1.GetComponent<Info>();
        }
        if (player2 == null)
        {
            player2 = pi.GetPlayerTwo();
        }
        if (player2 != null && info2 == null)
        {
            info2 = player2.GetComponent<Info>();
        }
    }

    public Vector3 GetTargetPos()
    {
        // This needs a main player already found by Search.
        return targetObject.transform.position;
    }

    public Vector3 GetClosestPlayerPos()
    {
        bool player1Active = player1 != null && info1 != null && info1.estado == EstadoJugador.Disponible;
        bool player2Active = player2 != null && info2 != null && info2.estado == EstadoJugador.Disponible;

        // With no available player it returns this object's own position; a single available
        // player is returned directly, and ties between two go to player one.
        if (!player1Active && !player2Active)
        {
            return transform.position;
        }
        else if (!player1Active)
        {
            return player2.transform.position;
        }
        else if (!player2Active)
        {
            return player1.transform.position;
        }

        float dist1 = Vector3.Distance(transform.position, player1.transform.position);
        float dist2 = Vector3.Distance(transform.position, player2.transform.position);
        return dist1 <= dist2 ? player1.transform.position : player2.transform.position;
    }

    public Transform GetTargetTransform()
    {
        return targetObject.transform;
    }
    
    public Vector3 GetPosTargetInFunctionOf(Vector3 pos)
    {
        // Gives the vector from pos to the closest available player, or zero when none is in
        // range. A player without Info passes the range test but is skipped by
        // GetClosestPlayerPos, which then yields this object's position minus pos.
        if (CheckPlayersInRange())
        {
            return GetClosestPlayerPos() - pos;
        }
        return Vector3.zero;
    }

    public void ChangeDetectionRadius(float value)
    {
        this.detectionRadius = value;
    }
}
