/*
 * Runs the player's dash, triggered by a dodge press followed by movement input within treshHold
 * seconds. Near a Dodgeable object reported by the DodgeZone on child 1, or while slow charges are
 * partly spent, the dash becomes a slow dodge. A slow dodge slows time through TimeManager, blocks
 * moving and turning through BlockActions, and consumes one charge. Otherwise a normal dash runs,
 * limited to one per time in the air unless boosted. Both paths move the Rigidbody through
 * StartDoDodgeGeneral, which sets the inAnyDodge flag read by MeshTrail. inDodge and inDodgeSlow
 * keep dashes from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;


public class Dodge : MonoBehaviour
{
    public BlockActions blockActions;
    public GameObject energyManagerObject;
    public EnergyController energyManager;

    public TimeManager timeManager;
    public Material materialDodge;
    public Material materialOriginal;

    private int contador2; //boolean para no hacer el dodge si no me muevo aún cuando dodgeSlow aprieta el boton A o D
    private bool inCollider;

    public float velocidad; //velocidad dodge
    public float timeDodge; // tiempo que le tarda en hacer dodge al personaje
    public float treshHold; // tiempo máximo en el que se aprietan 2 botones para hacer un dodge
    public int maxDodgeSlow;
    private float timerButtons;
    private bool dodgeButton;
    private Vector2 movmentInput;
    private bool buttonBool;
    private bool inDodge;
    private bool inDodgeSlow;
    /// <summary>
    /// Remaining slow-dodge charges. Reset to maxDodgeSlow when a slow dodge ends or is refused,
    /// and by OnValidate in the editor.
    /// </summary>
    private int countDodgeSlow;
    private Coroutine dodgeSlowCoroutine;

    private bool canDodge;
    private bool canDodgeSlow;

    private Coroutine dodgeCoroutine;
    private Coroutine doDodgeGeneralCoroutine;

    private Rigidbody rb;
    private bool inAnyDodge;

    public Jump jump;
    /// <summary>
    /// Set by a normal, unboosted dash in the air. Cleared in FixedUpdate on landing, or by
    /// ActiveDodgeInAir.
    /// </summary>
    private bool hasAirDodge;
    private PlayerAudioManager audioManager;
    void Awake()
    {
        timeManager = GameObject.FindObjectOfType<TimeManager>();
        countDodgeSlow = maxDodgeSlow;
        rb = GetComponent<Rigidbody>();
    }
    void Start()
    {
        energyManagerObject = GameObject.Find("EnergyManager" + GetComponent<Info>().numero.ToString());

        // With no EnergyManager for this player number, canDodge and canDodgeSlow keep their
        // default false, so both dash coroutines do nothing, and the inspector values below are
        // kept.
        if (energyManagerObject == null)
        {
            audioManager = GetComponentInChildren<PlayerAudioManager>();
            return;
        }

        jump = GetComponent<Jump>();
        energyManager = energyManagerObject.GetComponent<EnergyController>();


        canDodge = true;
        canDodgeSlow = true;

        // These hard-coded values overwrite whatever the inspector set.
        velocidad = 40f;
        timeDodge = 0.1f;
        treshHold = 0.5f;
        maxDodgeSlow = 2;

        audioManager = GetComponentInChildren<PlayerAudioManager>();

        if (audioManager == null)
        {
            Debug.LogError("No se encontró PlayerAudioManager en los hijos del jugador.");
        }
    }

    void OnValidate() //Se actualiza DodgeSlow en valores en tiempo real
    {
        countDodgeSlow = maxDodgeSlow;
    }
    public void OnMoveNormalized(InputAction.CallbackContext context)
    {
        movmentInput = context.ReadValue<Vector2>();
    }

    public void OnDodge(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            dodgeButton = true;
        }
    }


    /// <summary>
    /// Needs at least two frames: the frame of the press only sets buttonBool and starts the timer,
    /// and a later frame with nonzero movement while the timer is within treshHold returns true.
    /// For example, a press followed by movement 0.2 real seconds later dashes, while movement
    /// after 0.6 seconds clears the press.
    /// </summary>
    private bool TwoButtonsDodge()
    {
        if (Time.timeScale == 0f)
        {
            return false;
        }


        if (timerButtons <= treshHold && buttonBool && movmentInput != Vector2.zero)
        {
            timerButtons = 0;
            buttonBool = false;
            dodgeButton = false;
            return true;
        }
        else if (timerButtons > treshHold)
        {
            timerButtons = 0;
            buttonBool = false;
            dodgeButton = false;
        }
        else if (dodgeButton == true && timerButtons < treshHold)
        {
            // Dividing scaled deltaTime by timeScale gives roughly real seconds. At timeScale 0.1,
            // a 16 ms frame adds 0.016 rather than 0.0016.
            timerButtons += Time.deltaTime / Time.timeScale;
            buttonBool = true;
        }

        return false;
    }

    void FixedUpdate() //Fixed es + exacto
    {
        // DodgeZone increments contador1 on each trigger stay, and contador2 counts these fixed
        // steps. When the two differ, a step passed with no stay, so contact is treated as ended
        // and both counters and check reset.
        if (transform.GetChild(1).GetComponent<DodgeZone>().check == true)
        {
            if (inCollider == false)
            {
                inCollider = true;
                transform.GetComponent<MeshRenderer>().material = materialDodge;
            }

            contador2++;

            if (transform.GetChild(1).GetComponent<DodgeZone>().contador1 != contador2)
            {
                transform.GetChild(1).GetComponent<DodgeZone>().contador1 = 0;
                contador2 = 0;
                transform.GetChild(1).GetComponent<DodgeZone>().check = false;

                inCollider = false;

                // During a slow dodge the dodge material is kept, and StartDodgeSlow restores the
                // original when it finishes.
                if (inDodgeSlow == false)
                {
                    transform.GetComponent<MeshRenderer>().material = materialOriginal;
                }
            }

        }


        if (jump != null && !jump.IsInAir())
        {
            hasAirDodge = false;
        }
    }

    void Update()
    {
        if (TwoButtonsDodge())
        {
            DodgeBoostZone zone = transform.GetComponentInChildren<DodgeBoostZone>();
            bool isBoosted = zone != null && zone.IsInsideDodgeBoost();

            // Inside a DodgeBoost trigger the speed is quadrupled, so the default 40 becomes 160.
            float multiplier = isBoosted ? 4f : 1f;
            float dodgeSpeed = velocidad * multiplier;

            // A slow dodge needs contact with a Dodgeable object or charges below the maximum,
            // plus no dash running and at least one charge left. The return keeps a normal dash
            // from also starting.
            if (inCollider || countDodgeSlow < maxDodgeSlow)
            {
                if (!inDodge && countDodgeSlow > 0)
                {
                    if (countDodgeSlow != maxDodgeSlow)
                    {
                        StopCoroutine(dodgeSlowCoroutine);
                    }

                    countDodgeSlow--;
                    inDodgeSlow = true;

                    dodgeSlowCoroutine = StartCoroutine(
                        StartDodgeSlow(movmentInput.x, movmentInput.y, dodgeSpeed, timeDodge));
                    return;
                }
            }

            // A normal dash needs no dash of either kind running. In the air it is refused if an
            // unboosted air dash was already used.
            if (!inDodgeSlow && !inDodge)
            {
                bool isInAir = jump != null && jump.IsInAir();

                if (isInAir && hasAirDodge)
                {
                    return;
                }

                if (isBoosted)
                {
                    audioManager.PlayCommonAudio("Boost");
                }
                else
                {
                    audioManager.PlayCommonAudio("Dash");
                }

                dodgeCoroutine = StartCoroutine(
                    StartDodge(movmentInput.x, movmentInput.y, dodgeSpeed, timeDodge));

                // Importante: solo activamos el bloqueo aéreo si NO es boost
                if (isInAir && !isBoosted)
                {
                    hasAirDodge = true;
                }

            }
        }
    }

    /// <summary>
    /// Movement and turning are blocked and time is slowed while StartDoDodgeGeneral runs.
    /// Afterwards time, material, permits and all charges are restored. If slow dodges are
    /// disallowed, the charge is refunded and nothing moves.
    /// </summary>
    IEnumerator StartDodgeSlow(float horizontal, float vertical, float velocidad, float timeDodge)
    {
        if (canDodgeSlow == true)
        {
            inDodge = true;
            blockActions.CancelGiro();
            blockActions.CantMove();
            blockActions.CantGiro();
            timeManager.SlowTime(0.1f);

            yield return StartCoroutine(StartDoDodgeGeneral(horizontal, vertical, velocidad, timeDodge));

            timeManager.NormalTime();
            inDodgeSlow = false;
            inDodge = false;
            countDodgeSlow = maxDodgeSlow;
            transform.GetComponent<MeshRenderer>().material = materialOriginal;

            blockActions.CanMove();
            blockActions.CanGiro();
        }
        else
        {
            inDodgeSlow = false;
            countDodgeSlow = maxDodgeSlow;
        }
    }
    IEnumerator StartDodge(float horizontal, float vertical, float velocidad, float timeDodge)
    {
        if (canDodge == true)
        {
            inDodge = true;
            blockActions.CantMove();
            // The handle is kept so CancelDodge can stop the inner movement as well as this
            // wrapper.
            doDodgeGeneralCoroutine = StartCoroutine(StartDoDodgeGeneral(horizontal, vertical, velocidad, timeDodge));

            yield return doDodgeGeneralCoroutine;
            inDodge = false;
            blockActions.CanMove();
        }
    }

    /// <summary>
    /// Counts Time.unscaledDeltaTime until timeDodge is exceeded, and divides speed by timeScale so
    /// the dash looks equally fast in slow motion. For example, velocidad 40 at timeScale 0.1 sets
    /// rb.velocity to 400. Mass is raised to 2.5 during the dash and set back to 1 afterwards.
    /// </summary>
    public IEnumerator StartDoDodgeGeneral(float horizontal, float vertical, float velocidad, float timeDodge)
    {
        inAnyDodge = true;
        rb.mass = 2.5f;

        float tm = 0f;

        while (tm <= timeDodge)
        {
            tm += Time.unscaledDeltaTime;

            float currentTimeScale = Time.timeScale;
            Vector3 dodgeDirection = new Vector3(horizontal, 0, vertical) * (velocidad / currentTimeScale);
            rb.velocity = dodgeDirection;

            // Velocity is reapplied at each physics step, so collisions or forces during the dash
            // are overridden until it ends.
            yield return new WaitForFixedUpdate();
        }

        rb.velocity = Vector3.zero;
        rb.mass = 1f;
        inAnyDodge = false;

        yield return null;
    }


    public void CanDodge() { canDodge = true; }
    public void CantDodge() { canDodge = false; }

    public void CanDodgeSlow() { canDodgeSlow = true; }
    public void CantDodgeSlow() { canDodgeSlow = false; }


    public void CancelDodge()
    {
        // Acts only once a normal dash has started, since both handles come from StartDodge; slow
        // dodges are not stopped here.
        if (dodgeCoroutine != null && doDodgeGeneralCoroutine != null)
        {
            StopCoroutine(dodgeCoroutine);
            StopCoroutine(doDodgeGeneralCoroutine);

            blockActions.CanMove();

            rb.velocity = Vector3.zero;
            rb.mass = 1f;
            inDodge = false;
            inAnyDodge = false;
        }
    }
    public bool isDodging() { return inAnyDodge; }
    /// <summary>
    /// Returns the raw value last read by OnMoveNormalized.
    /// </summary>
    public Vector2 normalizedDirectionDodge() { return movmentInput; }

    public void ActiveDodgeInAir()
    {
        hasAirDodge = false;
    }
}
