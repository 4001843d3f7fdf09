/*
 * Base behaviour for a cube enemy. It caches components found at fixed child indices, plans routes
 * made of hypothetical one-cube rolls, and passes tuning values through to its attack components.
 * TraceRoute runs a loop that measures the target distance from each face (RelativesPos), checks
 * which rolls CubeRotation allows (PosiblesRotaciones), ranks the directions (GetIndice) and
 * advances a hypothetical position (DoHipoteticalRotation), which records move codes 1–4 for
 * front, left, back and right, or 0 for no move. FleeFromTarget, MoveRandom and MoveToTarget take
 * one code from that list and perform the real roll. The steps and count fields are shared state:
 * while steps is 1 every call plans a fresh route, and ActivarSeguirRuta switches MoveToTarget to
 * replaying the stored route.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

public class BaseBehaviour : MonoBehaviour
{
    /// <summary>
    /// Child layout assumed throughout: child 0 carries the movement and attack components and has
    /// the cube body as its own child 0, child 1 holds the laser under its child 0, and child 2
    /// holds the detection radius.
    /// </summary>
    private CubeRotation CubeRotation;
    private CubeLaserAttack CubeLaserAttack;
    private CubeGroundAttack CubeGroundAttack;
    private CubeJumpExplosion CubeJumpExplosion;
    private CubeGroundAttackCombined CubeGroundAttackCombined;
    private CubeIceMovement CubeIceMovement;
    private DetectionRadius DetectionRadius;

    /// <summary>
    /// Counts MoveToTarget calls since ActivarSeguirRuta reset it; taken modulo steps, it picks
    /// which stored move to replay.
    /// </summary>
    private int count;
    /// <summary>
    /// Mode switch: 1 means TraceRoute plans a new route on every call, and a larger value means
    /// the stored listaMovimientos is replayed for that many calls.
    /// </summary>
    private int steps;
    /// <summary>
    /// Number of planning iterations per route, so at most this many move codes are stored.
    /// </summary>
    private int stepsToSeeInFuture;
    private int stepsToFollowMax;
    private int stepsToFollowMin;
    private int stepsToFollow;

    /// <summary>
    /// Last planned route of move codes 0–4, replaced by a new list whenever TraceRoute plans.
    /// </summary>
    private List<int> listaMovimientos = new List<int>();

    /// <summary>
    /// One direction's data while GetIndice ranks it: Posicion is the target distance, Rotacion and
    /// Restriccion are nonzero when the roll is possible and allowed, and Indice is 0 front, 1
    /// left, 2 back or 3 right.
    /// </summary>
    public class RotacionInfo
    {
        public float Posicion { get; set; }
        public int Rotacion { get; set; }
        public int Indice { get; set; }
        public int Restriccion { get; set; }
    }

    void Awake()
    {
        CubeRotation = transform.GetChild(0).gameObject.GetComponent<CubeRotation>();
        CubeLaserAttack = transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<CubeLaserAttack>();
        CubeGroundAttack = transform.GetChild(0).gameObject.GetComponent<CubeGroundAttack>();
        CubeJumpExplosion = transform.GetChild(0).gameObject.GetComponent<CubeJumpExplosion>();
        CubeGroundAttackCombined = transform.GetChild(0).gameObject.GetComponent<CubeGroundAttackCombined>();
        CubeIceMovement = transform.GetChild(0).gameObject.GetComponent<CubeIceMovement>();
        DetectionRadius = transform.GetChild(2).gameObject.GetComponent<DetectionRadius>();
        // Starting at 1 makes the first TraceRoute call plan a route instead of replaying an empty
        // one.
        steps = 1;
        stepsToSeeInFuture = 8;
        stepsToFollow = 4;
    }

    void Update()
    {

    }

    protected CubeRotation CubeRotationObject
    {
        get => this.CubeRotation;
    }

    protected CubeLaserAttack CubeLaserAttackObject
    {
        get => this.CubeLaserAttack;
    }

    protected CubeGroundAttack CubeGroundAttackObject
    {
        get => this.CubeGroundAttack;
    }

    protected CubeJumpExplosion CubeJumpExplosionObject
    {
        get => this.CubeJumpExplosion;
    }

    protected CubeGroundAttackCombined CubeGroundAttackCombinedObject
    {
        get => this.CubeGroundAttackCombined;
    }

    protected CubeIceMovement CubeIceMovementObject
    {
        get => this.CubeIceMovement;
    }

    protected DetectionRadius DetectionRadiusObject
    {
        get => this.DetectionRadius;
    }

    protected void FleeFromTarget()
    {
        Vector3 pos = transform.GetChild(0).transform.GetChild(0).transform.position;
        // Order 2 ranks the directions by descending distance, so the first planned move leads
        // away from the target. Only entry 0 is used. While steps is above 1, TraceRoute returns
        // the stored route instead of a fresh one.
        List<int> moveList = TraceRoute(stepsToSeeInFuture, pos, 2);
        switch (moveList[0])
        {
            case 0:
                break;
            case 1:
                CubeRotation.RotateFront();
                break;
            case 2:
                CubeRotation.RotateLeft();
                break;
            case 3:
                CubeRotation.RotateBack();
                break;
            case 4:
                CubeRotation.RotateRight();
                break;
            default:
                break;
        }
    }

    protected void MoveRandom()
    {
        Vector3 pos = transform.GetChild(0).transform.GetChild(0).transform.position;
       
        // Order 0 shuffles the directions, so the first move is a random roll among those
        // CubeRotation allows.
        List<int> moveList = TraceRoute(stepsToSeeInFuture, pos, 0);
        switch (moveList[0])
        {
            case 0:
                break;
            case 1:
                CubeRotation.RotateFront();
                break;
            case 2:
                CubeRotation.RotateLeft();
                break;
            case 3:
                CubeRotation.RotateBack();
                break;
            case 4:
                CubeRotation.RotateRight();
                break;
            default:
                break;
        }
    }

    protected void MoveToTarget()
    {
        Vector3 pos = transform.GetChild(0).transform.GetChild(0).transform.position;
        
        List<int> moveList = TraceRoute(stepsToSeeInFuture, pos, 1);

        // With steps at 1, count % 1 is 0, so the first move of a freshly planned route is used.
        // After ActivarSeguirRuta, steps is 4 and count runs 0, 1, 2, 3, replaying stored entries
        // 0–3. Code 0 has no case, so the cube stays still.
        switch (moveList[count % steps])
        {
            case 1:
                CubeRotation.RotateFront();
                break;
            case 2:
                CubeRotation.RotateLeft();
                break;
            case 3:
                CubeRotation.RotateBack();
                break;
            case 4:
                CubeRotation.RotateRight();
                break;
        }
        count += 1;
        // Example: on the fourth replayed call count becomes 4, 4 % 4 is 0, so steps drops back to
        // 1 and the next call plans again. The steps != 1 check keeps this from firing in planning
        // mode, where every count is divisible by 1.
        if (count % steps == 0 && steps != 1)
        {
            steps = 1;
        }
    }

    protected void RelativesPos(List<float> relativesPos, Vector3 inicialPos)
    {
        // Se calcula la magnitud relativa del vector diferencia entre la posición
        // del target y la posición del objeto en la dirección de referencia dada
        float relativeMagnitudFront = DetectionRadius.GetPosTargetInFunctionOf(inicialPos + transform.forward * transform.GetChild(0).transform.GetChild(0).transform.localScale.x / 2).magnitude;
        // Each probe point sits half the body's local x scale from inicialPos, which is the
        // midpoint of a face. The values are appended in the front, left, back, right order that
        // GetIndice relies on, so the caller passes an empty list.
        float relativeMagnitudLeft = DetectionRadius.GetPosTargetInFunctionOf(inicialPos - transform.right * transform.GetChild(0).transform.GetChild(0).transform.localScale.x / 2).magnitude;
        float relativeMagnitudBack = DetectionRadius.GetPosTargetInFunctionOf(inicialPos - transform.forward * transform.GetChild(0).transform.GetChild(0).transform.localScale.x / 2).magnitude;
        float relativeMagnitudRight = DetectionRadius.GetPosTargetInFunctionOf(inicialPos + transform.right * transform.GetChild(0).transform.GetChild(0).transform.localScale.x / 2).magnitude;

        relativesPos.Add(relativeMagnitudFront);
        relativesPos.Add(relativeMagnitudLeft);
        relativesPos.Add(relativeMagnitudBack);
        relativesPos.Add(relativeMagnitudRight);
    }

    protected void PosiblesRotaciones(List<int> posiblesRotaciones, Vector3 pos)
    {
        // Each hypothetical check becomes 1 or 0 and is appended in the same front, left, back,
        // right order as RelativesPos.
        int rotFront = (CubeRotation.HipoteticalRotateFront(pos)) ? 1 : 0;
        int rotLeft = (CubeRotation.HipoteticalRotateLeft(pos)) ? 1 : 0;
        int rotBack = (CubeRotation.HipoteticalRotateBack(pos)) ? 1 : 0;
        int rotRight = (CubeRotation.HipoteticalRotateRight(pos)) ? 1 : 0;

        posiblesRotaciones.Add(rotFront);
        posiblesRotaciones.Add(rotLeft);
        posiblesRotaciones.Add(rotBack);
        posiblesRotaciones.Add(rotRight);
    }

    protected int GetIndice(List<float> relativesPos, List<int> posiblesRotaciones, List<int> restricciones, int ordenCreciente = 1, int lugar = 1)
    {
        // relativesPos: Lista de posiciones relativas de "target" por cada rotación posible, 0 - FRONT, 1 - LEFT, 2 - BACK, 3 - RIGHT
        // posiblesRotaciones: Lista de rotaciones posibles en todas las direcciones que empiezan en 0 - FRONT, 1 - LEFT, 2 - BACK, 3 - RIGHT.
        // ordenCreciente: 1 - Ordena crecientemente ya que queremos ir a la dirección que minimice la posición relativa, 2 - Ordena decrecientemente, 0 - Ordena aleatoriamente. 
        // lugar: Indica qué lugar en el ranking se selecciona como dirección a elegir. A mayor mejor valor y si el valor es superior a la lista solo se escoge lo posible. (hardcode)

        if (restricciones == null || restricciones.Count != 4)
        {
            // The count is checked only for restricciones. The loop below runs over
            // relativesPos.Count and indexes the other two lists with the same i, so they need at
            // least that many entries.
            throw new ArgumentException("La lista de restricciones debe contener exactamente 4 elementos.");
        }

        // Se crea lista de objetos que contienen la información relenvante.
        List<RotacionInfo> infos = new List<RotacionInfo>();
        for (int i = 0; i < relativesPos.Count; i++)
        {
            infos.Add(new RotacionInfo
            {
                Posicion = relativesPos[i],
                Rotacion = posiblesRotaciones[i],
                Indice = i,  // 0 - FRONT, 1 - LEFT, 2 - BACK, 3 - RIGHT
                Restriccion = restricciones[i]
            });
        }

        // Ordenan la lista según la posición  o randomizan el orden.
        if (ordenCreciente == 1)
        {
            // Ascending order puts the face nearest to the target first.
            infos.Sort((info1, info2) => info1.Posicion.CompareTo(info2.Posicion));
        }else if (ordenCreciente == 2)
        {
            infos.Sort((info1, info2) => info2.Posicion.CompareTo(info1.Posicion));
        }
        else
        {
            // Any order value other than 1 or 2 gives a random ranking.
            ShuffleList(infos);
        }

        // The first lugar−1 ranked entries get distance 1000 and the list is sorted ascending
        // again, whatever the first ordering was. Example: ascending [2, 5, 7, 9] with lugar 2
        // becomes [1000, 5, 7, 9], then [5, 7, 9, 1000], so 5, the second nearest, leads.
        // TraceRoute always leaves lugar at 1.
        if (lugar > 1)
        {
            if (lugar > 1)
            {
                infos[0].Posicion = 1000;
            }
            if (lugar > 2)
            {
                infos[1].Posicion = 1000;
            }
            if (lugar > 3)
            {
                infos[2].Posicion = 1000;
            }

            infos.Sort((info1, info2) => info1.Posicion.CompareTo(info2.Posicion));
        }

        // Se itera esta lista seleccionando la primera que cumpla restricción y deje la direccion como posible.
        foreach (var info in infos)
        {
            // The first direction in rank order that is both possible and allowed wins. TraceRoute
            // passes all-1 restrictions, so this loop returns whenever any roll is possible.
            if (info.Rotacion != 0 && info.Restriccion != 0)
            {
                return info.Indice;
            }
        }
        // Si no se encuentra le da igual donde vaya, y elige el primer hueco que hay. Si no lo hay, se queda quieto.
        foreach (var info in infos)
        {
            // The fallback ignores restrictions and takes the first possible roll in rank order.
            if (info.Rotacion != 0)
            {
                return info.Indice;
            }
        }
        // Si no hay movimientos posibles, se queda quieto.
        return -1;
    }

    protected List<int> TraceRoute(int largolista, Vector3 inicialPos, int ordenCreciente = 1) // 1 hacia el objetivo, 2 lo contrario, 0 para le random, default: 1
    {
        // Planning happens only in mode 1. In replay mode the stored route is returned untouched.
        if (steps == 1)
        {
            listaMovimientos = new List<int>();
            List<Vector3> listaPosiciones = new List<Vector3>();
            // Each iteration starts from the position reached by the previous hypothetical move,
            // so the route is a chain of rolls and not eight choices from the same spot.
            for (int i = 0; i < largolista; i++)
            {
                // Se calculan los valores relativos de la posición del target para cada rotación posible 
                List<float> relativesPos = new List<float>();
                RelativesPos(relativesPos, inicialPos);

                // Lista con las rotacioes posibles que son hipoteticamente seguras (sin restricciones)
                List<int> posiblesRotaciones = new List<int> { };
                PosiblesRotaciones(posiblesRotaciones, inicialPos);

                // Lista de restricciones por dirección (todas permitidas).
                List<int> restricciones = new List<int> { 1, 1, 1, 1 };

                // Despite its name, this holds the chosen direction index 0–3, or −1 when no roll
                // is possible, whatever the ordering.
                int indiceMinimo;
                switch (ordenCreciente)
                {
                    case 1:
                        indiceMinimo = GetIndice(relativesPos, posiblesRotaciones, restricciones);
                        break;
                    case 2:
                        indiceMinimo = GetIndice(relativesPos, posiblesRotaciones, restricciones, 2);
                        break;
                    default:
                        indiceMinimo = GetIndice(relativesPos, posiblesRotaciones, restricciones, 0);
                        break;
                }

                // Turns the index into a move code appended to listaMovimientos and returns the
                // advanced position for the next iteration.
                inicialPos = DoHipoteticalRotation(inicialPos, indiceMinimo, listaMovimientos);
                listaPosiciones.Add(inicialPos);
            }
            return listaMovimientos;
        } else
        {
            PrintList(listaMovimientos);
            // count + 1 is the one-based number of the step that MoveToTarget is about to replay.
            Debug.Log("Siguiendo ruta paso: " + (count + 1));
            return listaMovimientos;
        }
    }

    protected void ActivarSeguirRuta()
    {
        Debug.Log("COMIENZA A SEGUIR RUTA.");
        // The route replayed is the one left in listaMovimientos by the last planning call.
        // MoveToTarget then walks its first stepsToFollow entries.
        steps = stepsToFollow;
        count = 0;
    }

    /// <summary>
    /// The move code is the index plus one (front 1, left 2, back 3, right 4). Each roll moves the
    /// position one full body width, the body's local x scale. If the hypothetical check fails,
    /// nothing is appended and the position is unchanged, so a route can hold fewer entries than
    /// planned. Index −1 appends 0.
    /// </summary>
    protected Vector3 DoHipoteticalRotation(Vector3 inicialPos, float indiceMinimo, List<int> movimientos) // 0 FRONT, 1 LEFT, 2 BACK, 3 RIGHT
    {
        switch (indiceMinimo)
        {
            case 0:
                if (CubeRotation.HipoteticalRotateFront(inicialPos))
                {
                    inicialPos += transform.forward * transform.GetChild(0).transform.GetChild(0).transform.localScale.x;
                    movimientos.Add(1);
                }
                break;
            case 1:
                if (CubeRotation.HipoteticalRotateLeft(inicialPos))
                {
                    inicialPos -= transform.right * transform.GetChild(0).transform.GetChild(0).transform.localScale.x;
                    movimientos.Add(2);
                }
                break;
            case 2:
                if (CubeRotation.HipoteticalRotateBack(inicialPos))
                {
                    inicialPos -= transform.forward * transform.GetChild(0).transform.GetChild(0).transform.localScale.x;
                    movimientos.Add(3);
                }
                break;
            case 3:
                if (CubeRotation.HipoteticalRotateRight(inicialPos))
                {
                    inicialPos += transform.right * transform.GetChild(0).transform.GetChild(0).transform.localScale.x;
                    movimientos.Add(4);
                }
                break;
            default:
                movimientos.Add(0);
                break;
        }
        return inicialPos;
    }

    protected int PosiblesWay(Vector3 pos)
    {
        // Returns how many of the four rolls are possible from pos, from 0 to 4.
        int proposalCount = 0;
        if (CubeRotation.HipoteticalRotateFront(pos))
        {
            proposalCount = proposalCount + 1;
        }
        if (CubeRotation.HipoteticalRotateLeft(pos))
        {
            proposalCount = proposalCount + 1;
        }
        if (CubeRotation.HipoteticalRotateBack(pos))
        {
            proposalCount = proposalCount + 1;
        }
        if (CubeRotation.HipoteticalRotateRight(pos))
        {
            proposalCount = proposalCount + 1;
        }
        return proposalCount;
        
    }
    
    /// <summary>
    /// Maps a direction index to its opposite (front↔back, left↔right) and gives −1 for anything
    /// outside 0–3.
    /// </summary>
    private static int Inverse(int rot)
    {
        // rot: espera 0 -> Front, 1 -> Left, 2 -> Back, 3 -> Right
        
        if (rot == 0) {
            return 2;
        } else if (rot == 1) {
            return 3;
        } else if (rot == 2) {
            return 0;
        } else if (rot == 3) {
            return 1;
        }
        return -1;
    }

    /// <summary>
    /// Turns a move code into a label for logging. Every other code, including 0, gives "BUG".
    /// </summary>
    private string Traductor(int pos)
    {
        // 1 Frente, 2 izquierda, 3 derecha, 4 abajo
        if (pos == 1)
        {
            return "Frente";
        } else if (pos == 2)
        {
            return "Izquierda";
        } else if (pos == 3)
        {
            return "Derecha";
        } else if (pos == 4)
        {
            return "Abajo";
        } else
        {
            return "BUG";
        }
    }

    private static void PrintArray(int[] arr)
    {
        string arrayString = "[";
        for (int i = 0; i < arr.Length; i++)
        {
            arrayString += arr[i];
            if (i != arr.Length - 1)
            {
                arrayString += ", ";
            }
        }
        arrayString += "]";
        Debug.Log(arrayString);
    }

    /// <summary>
    /// Builds one log line such as "[1, 2, 4]", with a separator after every element except the
    /// last.
    /// </summary>
    private static void PrintList(List<int> arr)
    {
        string arrayString = "[";
        for (int i = 0; i < arr.Count; i++)
        {
            arrayString += arr[i];
            if (i != arr.Count - 1)
            {
                arrayString += ", ";
            }
        }
        arrayString += "]";
        Debug.Log(arrayString);
    }

    private static void PrintListFloat(List<float> arr)
    {
        string arrayString = "[";
        for (int i = 0; i < arr.Count; i++)
        {
            arrayString += arr[i];
            if (i != arr.Count - 1)
            {
                arrayString += ", ";
            }
        }
        arrayString += "]";
        Debug.Log(arrayString);
    }

    protected void ShuffleList(List<RotacionInfo> listaDeInfos)
    {
        for (int i = 0; i < listaDeInfos.Count; i++)
        {
            // Fisher–Yates shuffle: the integer Random.Range excludes its maximum, so each slot i
            // swaps with a random slot from i to the end, which may be itself.
            int randomIndex = UnityEngine.Random.Range(i, listaDeInfos.Count);
            var temp = listaDeInfos[randomIndex];
            listaDeInfos[randomIndex] = listaDeInfos[i];
            listaDeInfos[i] = temp;
        }
    }

    protected Vector3 GetPlayerPos()
    {
        if (DetectionRadius.CheckObjectInRange())
        {
            return DetectionRadius.GetTargetPos();
        } else
        {
            // When no target is in range, this returns the detection child's own position instead
            // of a player position.
            return transform.GetChild(2).transform.position;
        }
        
        
    }

    protected Vector3 GetClosestPlayerPos()
    {
        if (DetectionRadius.CheckPlayersInRange())
        {
            return DetectionRadius.GetClosestPlayerPos();
        }
        else
        {
            // Same fallback as GetPlayerPos, but based on the players-in-range check.
            return transform.GetChild(2).transform.position;
        }


    }

    protected Transform GetPlayerTransform()
    {
        if (DetectionRadius.CheckObjectInRange())
        {
            return DetectionRadius.GetTargetTransform();
        } else
        {
            // Callers must handle null, which is returned whenever no target is in range.
            return null;
        }
    }

    protected void DesactiveCollider()
    {
        // Toggles the BoxCollider on the cube body, the same child whose position starts every
        // route.
        transform.GetChild(0).GetChild(0).GetComponent<BoxCollider>().enabled = false;
    }

    protected void ActiveCollider()
    {
        transform.GetChild(0).GetChild(0).GetComponent<BoxCollider>().enabled = true;
    }

    protected void ChangeRotationSpeed(float value)
    {
        // This and the setters below forward the value unchanged to the matching component cached
        // in Awake.
        CubeRotationObject.ChangeRotationSpeed(value);
    }

    protected void ChangeDetectionRadius(float value)
    {
        DetectionRadiusObject.ChangeDetectionRadius(value);
    }

    // Explosion
    protected void ChangeJumpDurationExplosion(float value)
    {
        CubeJumpExplosionObject.ChangeJumpDuration(value);
    }

    protected void ChangeJumpHeightExplosion(float value)
    {
        CubeJumpExplosionObject.ChangeJumpHeight(value);
    }

    // Normal Attack
    protected void ChangeJumpDurationGroundAttack(float value)
    {
        CubeGroundAttackObject.ChangeJumpDuration(value);
    }

    protected void ChangeJumpHeightGroundAttack(float value)
    {
        CubeGroundAttackObject.ChangeJumpHeight(value);
    }

    // Laser
    protected void ChangeLaserTimeWarning(float value) { CubeLaserAttackObject.ChangeTimeWarning(value); }
    /// <summary>
    /// Laser timing and scale setters, each a one-line pass-through to CubeLaserAttack.
    /// </summary>
    protected void ChangeLaserTimeCharge(float value) { CubeLaserAttackObject.ChangeTimeCharge(value); }
    protected void ChangeLaserTimeAppearLaser(float value) { CubeLaserAttackObject.ChangeTimeAppearLaser(value); }
    protected void ChangeLaserTimeStay(float value) { CubeLaserAttackObject.ChangeTimeStay(value); }
    protected void ChangeLaserTimeDisappearLaser(float value) { CubeLaserAttackObject.ChangeTimeDisappearLaser(value); }
    protected void ChangeLaserTimeDelayUpdate(float value) { CubeLaserAttackObject.ChangeTimeDelayUpdate(value); }
    protected void ChangeLaserInitialLaserScale(float value) { CubeLaserAttackObject.ChangeInitialLaserScale(value); }
    protected void ChangeLaserFinalLaserScale(float value) { CubeLaserAttackObject.ChangeFinalLaserScale(value); }
    protected void ChangeLaserInitialWidth(float value) { CubeLaserAttackObject.ChangeInitialWidth(value); }
    protected void ChangeLaserFinalWidth(float value) { CubeLaserAttackObject.ChangeFinalWidth(value); }

    protected void OnDrawGizmos()
    {
    }

    public void SignalOn()
    {
        // The prefab is loaded from Resources on every call. If it is missing, a warning is logged
        // and nothing is spawned.
        GameObject prefab = Resources.Load<GameObject>("Cube/exclamationPrefab");
        if (prefab == null)
        {
            Debug.LogWarning("No se encontró el prefab en Resources/Cube/exclamationPrefab");
            return;
        }

        Transform parent = null;

        try
        {
            // GetChild throws when the index is out of range. The catch turns that into a warning
            // and an early return.
            parent = transform.GetChild(1);
        }
        catch
        {
            Debug.LogWarning("Este objeto no tiene un segundo hijo. No se pudo instanciar el prefab.");
            return;
        }

        // Instanciar el prefab como hijo del segundo hijo
        GameObject instance = GameObject.Instantiate(prefab, parent);
        // The marker sits two units above child 1 in its local space and starts at zero scale so
        // the coroutine can grow it.
        instance.transform.localPosition = Vector3.up * 2f;
        instance.transform.localRotation = Quaternion.identity;
        instance.transform.localScale = Vector3.zero;

        // Lanzar la corrutina
        StartCoroutine(AppearAndDestroy(instance));
    }

    private IEnumerator AppearAndDestroy(GameObject obj)
    {
        float duration = 0.3f;              // Tiempo para aparecer
        float lifeTime = 1f;             // Tiempo de vida en segundos
        Vector3 targetScale = Vector3.one *0.5f;
        Vector3 startScale = Vector3.zero;

        float t = 0f;
        // Example: with duration 0.3 at 60 frames per second, the scale grows over about 18
        // frames. Vector3.Lerp clamps f, so the last frame's overshoot past 1 does not go beyond
        // the target scale.
        while (t < duration)
        {
            t += Time.deltaTime;
            float f = t / duration;
            obj.transform.localScale = Vector3.Lerp(startScale, targetScale, f);
            yield return null;
        }

        // Snaps to the exact target after the loop, then waits lifeTime, so the marker lives about
        // 1.3 seconds in total.
        obj.transform.localScale = targetScale;
        yield return new WaitForSeconds(lifeTime);

        GameObject.Destroy(obj);
    }

    public float GetHP()
    {
        // GetComponentInChildren also checks this object itself and returns the first HPManager it
        // finds. A missing one gives 0, which callers cannot tell apart from an empty health
        // value.
        HPManager hpManager = GetComponentInChildren<HPManager>();
        if (hpManager == null)
        {
            Debug.LogWarning("⚠️ No se encontró un HPManager en los hijos de " + gameObject.name);
            return 0f;
        }

        return hpManager.Health;
    }

}
