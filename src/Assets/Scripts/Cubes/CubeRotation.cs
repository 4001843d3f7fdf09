/*
 * Rolls a cube one cell at a time by tipping this pivot object 90 degrees over one of the cube's
 * bottom edges. A Rotate call does the setup and is ignored while sr is set: it cycles the
 * face-center rings, moves the pivot half a cube toward the chosen edge through MantainPosition so
 * the child stays put, and records the start rotation and target angle. FixedUpdate then lerps the
 * pivot's localRotation over timeRotation seconds. At the end it moves the pivot under the child's
 * new center and zeroes both rotations. The Hipotetical methods boxcast a neighbor cell to tell
 * whether a roll is free, and relcoatePivot shifts the pivot mid-roll.
 */
using UnityEngine;

public class CubeRotation : MonoBehaviour
{
    /// <summary>
    /// Seconds one roll takes; FixedUpdate advances by fixedDeltaTime / timeRotation, so 0 gives an
    /// infinite step and the roll completes in a single physics step because Lerp clamps t.
    /// </summary>
    [SerializeField] private float timeRotation;
       
    //referencias a centros de los lados
    private GameObject[] referencesToCenterSides = new GameObject[6];
    /// <summary>
    /// centerCaraA holds sides 0, 4, 2, 5 and centerCaraB holds sides 1, 4, 3, 5, so slots 1 and 3
    /// of both rings are the same objects, which ActualizarArrayAfromB keeps in sync after one ring
    /// is cycled.
    /// </summary>
    private GameObject[] centerCaraA = new GameObject[4];
    private GameObject[] centerCaraB = new GameObject[4];

    /// <summary>
    /// Y-axis turns that are left-multiplied onto a face center's localRotation, which turns it
    /// about its parent's Y axis.
    /// </summary>
    private Quaternion rotY90 = Quaternion.AngleAxis(90, new Vector3(0, 1, 0));
    private Quaternion rotYMinus90 = Quaternion.AngleAxis(90, new Vector3(0, -1, 0));
    private Quaternion rotYMinus180 = Quaternion.AngleAxis(180, new Vector3(0, -1, 0));
    private Quaternion rotY180 = Quaternion.AngleAxis(180, new Vector3(0, 1, 0));

    /// <summary>
    /// Target Euler angles for the current roll; only one is nonzero per roll, and both are reset
    /// to 0 when it ends.
    /// </summary>
    private float angleX;
    private float angleZ;

    /// <summary>
    /// rs is the interpolation rate per second, 1 / timeRotation; sr is true while a roll is
    /// animating.
    /// </summary>
    private float rs;
    private bool sr;

    /// <summary>
    /// Half the child's x scale, set by each Rotate call and replaced by relcoatePivot; at the end
    /// of a roll the pivot is placed this far below the child's center.
    /// </summary>
    private float offSetMov;
    /// <summary>
    /// Lerp parameter of the current roll, from 0 up to at least 1.
    /// </summary>
    private float velocityInterpolate;

    private Vector3 tempPos;
    /// <summary>
    /// Pivot localRotation when the roll began; identity after each finished roll because
    /// FixedUpdate zeroes it.
    /// </summary>
    private Quaternion inicialPosRot;

    public GameObject refe;

    //Tema de collisiones
    //variables
    int dir;
    /// <summary>
    /// Shared out parameter of all four boxcasts; only their returned bools are read.
    /// </summary>
    private RaycastHit hit;
    public Vector3 boxSize;
    /// <summary>
    /// Result of the latest boxcast in each direction, kept so the gizmos can color the cells.
    /// </summary>
    private bool hitForward;
    private bool hitLeft;
    private bool hitBackward;
    private bool hitRight;
    //fin variables
    private LayerMask layerMask;
    /// <summary>
    /// Center of the neighbor cell from the last boxcast that found it free; Initialize starts it
    /// at the child's position.
    /// </summary>
    public Vector3 temp1;

    private void Awake()
    {
        Initialize();
    }
    /// <summary>
    /// Runs in the editor when values change, so the rings and mask are rebuilt there too.
    /// </summary>
    void OnValidate()
    {
        Initialize();
    }

    private void Initialize()
    {
        // Needs a parent whose first child chain goes three levels down to six children, each with
        // a child of its own; otherwise the lookup fails.
        referencesToCenterSides[0] = transform.parent.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject;
        referencesToCenterSides[1] = transform.parent.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).gameObject;
        referencesToCenterSides[2] = transform.parent.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(2).transform.GetChild(0).gameObject;
        referencesToCenterSides[3] = transform.parent.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(3).transform.GetChild(0).gameObject;
        referencesToCenterSides[4] = transform.parent.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(4).transform.GetChild(0).gameObject;
        referencesToCenterSides[5] = transform.parent.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(5).transform.GetChild(0).gameObject;

        centerCaraA[0] = referencesToCenterSides[0];
        centerCaraA[1] = referencesToCenterSides[4];
        centerCaraA[2] = referencesToCenterSides[2];
        centerCaraA[3] = referencesToCenterSides[5];


        centerCaraB[0] = referencesToCenterSides[1];
        centerCaraB[1] = referencesToCenterSides[4];
        centerCaraB[2] = referencesToCenterSides[3];
        centerCaraB[3] = referencesToCenterSides[5];

        // Child 0 is the rolled cube; its x scale is used as the edge length on every axis below.
        boxSize = transform.GetChild(0).localScale;

        int layerToIgnorePlayer = LayerMask.NameToLayer("IgnorePlayer");
        int layerToIgnoreObjectInRotationCube = LayerMask.NameToLayer("IgnoreObjectInRotationCube");
        int layerToIgnoreInteractable = LayerMask.NameToLayer("IgnoreInteractable");
        int layerToIgnoreLaser = LayerMask.NameToLayer("IgnoreLaser");
        int layerToIgnoreLaserAndRotationCube = LayerMask.NameToLayer("IgnoreLaserAndRotationCube");

        // Inverting the OR of the five layer bits makes the boxcasts hit every layer except those
        // five.
        layerMask = ~((1 << layerToIgnorePlayer) | (1 << layerToIgnoreObjectInRotationCube) | (1 << layerToIgnoreInteractable) | (1 << layerToIgnoreLaser) | (1 << layerToIgnoreLaserAndRotationCube));
        temp1 = transform.GetChild(0).position;
    }
    void Update()
    {
    }
    private void FixedUpdate()
    {
        if (sr)
        {
            // Example: timeRotation 0.5 and fixedDeltaTime 0.02 add 0.04 per step, so a roll takes
            // 25 physics steps.
            rs = 1 / timeRotation;
            velocityInterpolate += Time.fixedDeltaTime * rs;
            // Always lerps from inicialPosRot rather than the current rotation, so the angle grows
            // linearly with the parameter.
            transform.localRotation = Quaternion.Lerp(inicialPosRot, Quaternion.Euler(angleX, 0, angleZ), velocityInterpolate);
            if (velocityInterpolate >= 1)
            {

                // Moves the pivot to the child's new center minus offSetMov in y, onto the cube's
                // bottom face, while the child keeps its world pose.
                GetComponent<MantainPosition>().ChangeParentPositionWithoutAffectingChildAbsolute(new Vector3(transform.GetChild(0).transform.position.x, transform.GetChild(0).transform.position.y - offSetMov, transform.GetChild(0).transform.position.z));
                // Zeroes the pivot's rotation, then the child's, each without moving what hangs
                // below, so the next roll starts from identity.
                GetComponent<MantainRotation>().SetParentRotationWithoutAffectingChild(new Vector3(0, 0, 0));
                transform.GetChild(0).GetComponent<MantainRotation>().SetParentRotationWithoutAffectingChild(new Vector3(0, 0, 0));

                // The angles must be cleared because the next roll sets only one of them; dir 0
                // makes relcoatePivot return false.
                angleZ = 0;
                angleX = 0;
                sr = false;
                dir = 0;

            }
        }
    }


    /// <summary>
    /// Forward roll along +z: ring A cycles right, its shared slots go to ring B, face centers
    /// turn, and the pivot moves to the front bottom edge. With half-size h the child sits at (0,
    /// h, -h) from the pivot, and +90 about X maps it to (0, h, h), one cube forward.
    /// </summary>
    public void RotateFront()
    {
        if (!sr)
        {

            offSetMov = transform.GetChild(0).transform.localScale.x / 2;
            RotateArrayRight(centerCaraA);
            ActualizarArrayAfromB(centerCaraB, centerCaraA);
            SetReferencesToW();

            inicialPosRot = transform.localRotation;
            velocityInterpolate = 0;
            GetComponent<MantainPosition>().ChangeParentPositionWithoutAffectingChild(transform.localPosition + new Vector3(0, 0, offSetMov));
            angleX = 90f;
            sr = true;
            dir = 1;
        }
    }
    /// <summary>
    /// Sweeps a world-aligned box the cube's size (localScale*1/2 gives its half extents) from half
    /// a cube behind position for 1.5 lengths along forward, ending centered on the next cell. With
    /// scale 1 it sweeps from position - 0.5 forward to position + 1 forward. If nothing on the
    /// mask is hit, it stores that cell's center in temp1 and returns true; hitForward keeps the
    /// result for the gizmos.
    /// </summary>
    public bool HipoteticalRotateFront(Vector3 position)
    {

        if (!(hitForward = Physics.BoxCast(position - transform.forward * transform.GetChild(0).localScale.x / 2, transform.GetChild(0).localScale*1/2, transform.forward, out hit, Quaternion.identity, transform.GetChild(0).localScale.x * 1.5f, layerMask)))
        {
            temp1 =  position + transform.forward * transform.GetChild(0).localScale.x;
            return true;
        }
        else
        {
            return false;
        }
        
    }
    /// <summary>
    /// Left roll along -x: ring B cycles left and is copied into A, the pivot moves h in -x, and
    /// +90 about Z carries the child from (h, h) to (-h, h) relative to the pivot.
    /// </summary>
    public void RotateLeft()
    {
        if (!sr)
        {
            offSetMov = transform.GetChild(0).transform.localScale.x / 2;
            RotateArrayLeft(centerCaraB);
            ActualizarArrayAfromB(centerCaraA, centerCaraB);
            SetReferencesToA();
            inicialPosRot = transform.localRotation;
            velocityInterpolate = 0;
            GetComponent<MantainPosition>().ChangeParentPositionWithoutAffectingChild(transform.localPosition + new Vector3(-offSetMov, 0, 0));
            angleZ = 90f;
            sr = true;
            dir = 2;
        }
    }
    /// <summary>
    /// Same test as HipoteticalRotateFront, swept along -right from half a cube on the +right side.
    /// </summary>
    public bool HipoteticalRotateLeft(Vector3 position)
    {
        if (!(hitLeft = Physics.BoxCast(position + transform.right * transform.GetChild(0).localScale.x / 2, transform.GetChild(0).localScale*1/2, -transform.right, out hit, Quaternion.identity, transform.GetChild(0).localScale.x * 1.5f, layerMask)))
        {
            temp1 = position - transform.right * transform.GetChild(0).localScale.x;
            return true;
        }
        else
        {
            return false;
        }

    }
    /// <summary>
    /// Back roll along -z: ring A cycles left, the pivot moves h in -z, and angleX is -90.
    /// </summary>
    public void RotateBack()
    {
        if (!sr)
        {
            offSetMov = transform.GetChild(0).transform.localScale.x / 2;
            RotateArrayLeft(centerCaraA);
            ActualizarArrayAfromB(centerCaraB, centerCaraA);
            SetReferencesToS();
            inicialPosRot = transform.localRotation;
            velocityInterpolate = 0;
            GetComponent<MantainPosition>().ChangeParentPositionWithoutAffectingChild(transform.localPosition + new Vector3(0, 0, -offSetMov));
            angleX = -90f;
            sr = true;
            dir = 3;
        }
    }
    /// <summary>
    /// Same test as HipoteticalRotateFront, swept along -forward.
    /// </summary>
    public bool HipoteticalRotateBack(Vector3 position)
    {
        if (!(hitBackward = Physics.BoxCast(position + transform.forward * transform.GetChild(0).localScale.x / 2, transform.GetChild(0).localScale * 1/2, -transform.forward, out hit, Quaternion.identity, transform.GetChild(0).localScale.x * 1.5f, layerMask)))
        {
            temp1 = position - transform.forward * transform.GetChild(0).localScale.x;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Right roll along +x: ring B cycles right, the pivot moves h in +x, and angleZ is -90.
    /// </summary>
    public void RotateRight()
    {
        if (!sr)
        {
            offSetMov = transform.GetChild(0).transform.localScale.x / 2;
            RotateArrayRight(centerCaraB);
            ActualizarArrayAfromB(centerCaraA, centerCaraB);
            SetReferencesToD();
            inicialPosRot = transform.localRotation;
            velocityInterpolate = 0;
            GetComponent<MantainPosition>().ChangeParentPositionWithoutAffectingChild(transform.localPosition + new Vector3(offSetMov, 0, 0));
            angleZ = -90f;
            sr = true;
            dir = 4;
        }
    }

    /// <summary>
    /// Same test as HipoteticalRotateFront, swept along +right.
    /// </summary>
    public bool HipoteticalRotateRight(Vector3 position)
    {
        if (!(hitRight = Physics.BoxCast(position - transform.right * transform.GetChild(0).localScale.x / 2, transform.GetChild(0).localScale * 1/2, transform.right, out hit, Quaternion.identity, transform.GetChild(0).localScale.x * 1.5f, layerMask)))
        {
            temp1 = position + transform.right * transform.GetChild(0).localScale.x;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Cycles in place: [a, b, c, d] becomes [d, a, b, c]; an empty array is left as it is.
    /// </summary>
    private static void RotateArrayRight(GameObject[] arr)
    {
        // Check if the array is empty
        if (arr.Length == 0)
            return;

        // Store the last element
        GameObject lastElement = arr[arr.Length - 1];

        // Shift elements to the right
        for (int i = arr.Length - 1; i > 0; i--)
        {
            arr[i] = arr[i - 1];
        }

        // Assign the stored element to the first position
        arr[0] = lastElement;


    }
    /// <summary>
    /// Logs element names as one bracketed, comma-separated line.
    /// </summary>
    private static void PrintArray(GameObject[] arr)
    {
        string logMessage = "[";
        for (int i = 0; i < arr.Length; i++)
        {
            logMessage += arr[i].name;
            if (i != arr.Length - 1)
            {
                logMessage += ", ";
            }
        }
        logMessage += "]";
        Debug.Log(logMessage);
    }
    /// <summary>
    /// Same bracketed format for integers.
    /// </summary>
    private static void PrintArrayInt(int[] arr)
    {
        string logMessage = "[";
        for (int i = 0; i < arr.Length; i++)
        {
            logMessage += arr[i];
            if (i != arr.Length - 1)
            {
                logMessage += ", ";
            }
        }
        logMessage += "]";
        Debug.Log(logMessage);
    }
    /// <summary>
    /// Cycles in place: [a, b, c, d] becomes [b, c, d, a].
    /// </summary>
    private void RotateArrayLeft(GameObject[] arr)
    {
        // Check if the array is empty
        if (arr.Length == 0)
            return;

        // Store the first element
        GameObject firstElement = arr[0];

        // Shift elements to the left
        for (int i = 0; i < arr.Length - 1; i++)
        {
            arr[i] = arr[i + 1];
        }

        // Assign the stored element to the last position
        arr[arr.Length - 1] = firstElement;
    }

    /// <summary>
    /// Copies the two shared slots, indices 1 and 3, from b into a, so a holds the same objects
    /// there after b was cycled.
    /// </summary>
    private void ActualizarArrayAfromB(GameObject[] a, GameObject[] b)
    {
        a[1] = b[1];
        a[3] = b[3];
    }

    /// <summary>
    /// Runs after the rings are cycled for a forward roll, so the indices refer to the new order.
    /// </summary>
    private void SetReferencesToW()
    {
        centerCaraB[2].transform.localRotation = rotYMinus180* centerCaraB[2].transform.localRotation;
        centerCaraB[3].transform.localRotation = rotY180 * centerCaraB[3].transform.localRotation;
        centerCaraA[0].transform.localRotation = rotY90 * centerCaraA[0].transform.localRotation;
        centerCaraA[2].transform.localRotation =rotYMinus90* centerCaraA[2].transform.localRotation;
    }
    /// <summary>
    /// Counterpart for a back roll, run after ring A cycled left.
    /// </summary>
    private void SetReferencesToS()
    {
        centerCaraB[1].transform.localRotation = rotY180 * centerCaraB[1].transform.localRotation;
        centerCaraB[2].transform.localRotation = rotYMinus180 * centerCaraB[2].transform.localRotation;
        centerCaraA[0].transform.localRotation = rotYMinus90 * centerCaraA[0].transform.localRotation;
        centerCaraA[2].transform.localRotation = rotY90 * centerCaraA[2].transform.localRotation;
    }
    /// <summary>
    /// Counterpart for a left roll; all of ring A and slots 0 and 2 of ring B turn.
    /// </summary>
    private void SetReferencesToA()
    {
        centerCaraA[0].transform.localRotation = rotY90 * centerCaraA[0].transform.localRotation;
        centerCaraA[1].transform.localRotation = rotY90 * centerCaraA[1].transform.localRotation;
        centerCaraA[2].transform.localRotation = rotY90 * centerCaraA[2].transform.localRotation;
        centerCaraA[3].transform.localRotation = rotY90 * centerCaraA[3].transform.localRotation;
        centerCaraB[0].transform.localRotation = rotY90 * centerCaraB[0].transform.localRotation;
        centerCaraB[2].transform.localRotation = rotYMinus90 * centerCaraB[2].transform.localRotation;
    }

    /// <summary>
    /// Counterpart for a right roll, with the turns of SetReferencesToA reversed.
    /// </summary>
    private void SetReferencesToD()
    {
        centerCaraA[0].transform.localRotation = rotYMinus90 * centerCaraA[0].transform.localRotation;
        centerCaraA[1].transform.localRotation = rotYMinus90 * centerCaraA[1].transform.localRotation;
        centerCaraA[2].transform.localRotation = rotYMinus90 * centerCaraA[2].transform.localRotation;
        centerCaraA[3].transform.localRotation = rotYMinus90 * centerCaraA[3].transform.localRotation;
        centerCaraB[0].transform.localRotation = rotYMinus90 * centerCaraB[0].transform.localRotation;
        centerCaraB[2].transform.localRotation = rotY90 * centerCaraB[2].transform.localRotation;
    }
    /// <summary>
    /// Shifts the pivot of the roll in progress and returns false when idle. altura is the parent's
    /// world height. The pivot moves along the roll axis by offSetNuevo minus (old offSetMov +
    /// altura), and the child's local coordinate on that axis is set to match. Example, dir 1:
    /// offSetMov 0.5, altura 0, offSetNuevo 0.8 moves the pivot 0.3 in +z and sets the child's
    /// local z to -0.8.
    /// </summary>
    public bool relcoatePivot(float offSetNuevo)
    {
        float altura = transform.parent.position.y;
        float tempOffs = offSetMov + altura;
        // Stored so FixedUpdate's landing step drops the pivot by the new offset.
        offSetMov = offSetNuevo - altura;

        switch (dir)
        {
            // The sign of each case follows its roll direction: +z, -x, -z, +x.
            case 1:
                GetComponent<MantainPosition>().ChangeParentPositionWithoutAffectingChild(transform.localPosition + new Vector3(0, 0, -tempOffs + offSetNuevo));
                transform.GetChild(0).localPosition = new Vector3(transform.GetChild(0).localPosition.x, transform.GetChild(0).localPosition.y, -offSetNuevo + altura);
                return true;
            
            
            case 2:
                GetComponent<MantainPosition>().ChangeParentPositionWithoutAffectingChild(transform.localPosition + new Vector3(-(-tempOffs + offSetNuevo), 0, 0));
                transform.GetChild(0).localPosition = new Vector3( offSetNuevo - altura, transform.GetChild(0).localPosition.y, transform.GetChild(0).localPosition.z);
                return true;
           

            case 3:
                GetComponent<MantainPosition>().ChangeParentPositionWithoutAffectingChild(transform.localPosition + new Vector3(0, 0, -(-tempOffs + offSetNuevo)));
                transform.GetChild(0).localPosition = new Vector3(transform.GetChild(0).localPosition.x, transform.GetChild(0).localPosition.y, offSetNuevo - altura);
                return true;
                
         

            case 4:
                GetComponent<MantainPosition>().ChangeParentPositionWithoutAffectingChild(transform.localPosition + new Vector3(-tempOffs + offSetNuevo, 0, 0));
                transform.GetChild(0).localPosition = new Vector3( -offSetNuevo + altura, transform.GetChild(0).localPosition.y, transform.GetChild(0).localPosition.z);
                return true;
           
            default:
                return false;
        }
    }
    // Zona de Collision
    void OnDrawGizmos()
    {
        // Drawn only between rolls; each box marks a neighbor cell, red if the latest boxcast that
        // way hit, green otherwise.
        if (!sr)
        {
            // Draw the boxcast as a gizmo to show where it currently is testing.
            Gizmos.color = hitForward ? Color.red : Color.green;
            Gizmos.DrawWireCube(transform.GetChild(0).position + transform.forward * transform.GetChild(0).localScale.x, transform.GetChild(0).localScale);
            Gizmos.color = hitLeft ? Color.red : Color.green;
            Gizmos.DrawWireCube(transform.GetChild(0).position - transform.right * transform.GetChild(0).localScale.x, transform.GetChild(0).localScale);
            Gizmos.color = hitBackward ? Color.red : Color.green;
            Gizmos.DrawWireCube(transform.GetChild(0).position - transform.forward * transform.GetChild(0).localScale.x, transform.GetChild(0).localScale);
            Gizmos.color = hitRight ? Color.red : Color.green;
            Gizmos.DrawWireCube(transform.GetChild(0).position + transform.right * transform.GetChild(0).localScale.x, transform.GetChild(0).localScale);
        }
    }
    // fin de section

    public void ChangeRotationSpeed(float value)
    {
        // This is a duration, so a larger value makes rolls slower.
        timeRotation = value;
    }
    /// <summary>
    /// Roll duration in seconds, which callers use to wait out a roll.
    /// </summary>
    public float GetTime()
    {
        return timeRotation;
    }
}
