/*
 * Controls one piece of the boss. Normal cubes have health, and each one counts once toward the
 * boss's disassemble count when its health reaches 0. Movable cubes take no damage, turn green
 * when the count reaches 9, and call Desarmar when a dodging player touches them. The main cube
 * destroys the boss when its own health is 0. On disassembleAction every piece becomes a physics
 * body and is flung in a random direction. After a delay it vibrates, glides back to the local
 * pose saved in Awake, and normal cubes get their starting health and number display back. The
 * oneTime flag is shared by counting, dislodging and the dodge trigger.
 */
using System.Collections;
using UnityEngine;

public class Disassemble : MonoBehaviour
{
    private Boss1Disassemble boss1DisassembleScript;
    private HPManager hpManager;
    private GameObject canvasNumeros;
    private Rigidbody rb;

    [SerializeField] private DisassembleType type;

    bool oneTime = false;

    private Vector3 initialLocalPos;
    private Quaternion initialLocalRot;
    private float initialHP;

    private float delay;
    private float vibrationTime;
    private float returnTime;
    private Material greenMaterial;
    private Material greyMaterial;
    private Material transparentMaterial;

    void Awake()
    {
        boss1DisassembleScript = GetComponentInParent<Boss1Disassemble>();
        hpManager = GetComponent<HPManager>();
        // The first child is used as the number display shown on normal cubes.
        canvasNumeros = transform.GetChild(0).gameObject;
        rb = GetComponent<Rigidbody>();

        // Pieces stay kinematic and gravity-free while assembled, and only dislodgeObject gives
        // them physics.
        rb.useGravity = false;
        rb.isKinematic = true;

        // Saved once, before any disassembly, as the pose that every restore returns to.
        initialLocalPos = transform.localPosition;
        initialLocalRot = transform.localRotation;
        initialHP = hpManager.Health;

        // Tomar tiempos desde el script principal
        vibrationTime = boss1DisassembleScript.GetVibrationTime();
        returnTime = boss1DisassembleScript.GetReturnTime();
        delay = boss1DisassembleScript.GetDelayTime();

        greenMaterial = Resources.Load<Material>("Colors/BossGreenBlink");
        greyMaterial = Resources.Load<Material>("Colors/CuboBaseColor");
        transparentMaterial = Resources.Load<Material>("Colors/Transparente");
    }
    
    void Start()
    {
        if (type == DisassembleType.MovableCube)
        {
            canvasNumeros.SetActive(false);
            hpManager.BlockChangeHealth(); // No recibe daño
        }

        
    }

    void OnEnable()
    {
        // OnEnable runs after Awake, so the parent reference is already set when subscribing here.
        boss1DisassembleScript.disassembleAction += ConvertToRigidBodyCube;
        boss1DisassembleScript.candissableAction += ChangeMaterialGreen;

    }

    void OnDisable()
    {
        boss1DisassembleScript.disassembleAction -= ConvertToRigidBodyCube;
        boss1DisassembleScript.candissableAction -= ChangeMaterialGreen;
    }

    void ChangeMaterialGreen()
    {
        if (greenMaterial != null)
        {
            if (type == DisassembleType.MovableCube)
            {
                // The colour is applied through a GeneralColor found on this object's grandparent.
                transform.parent.parent.GetComponent<GeneralColor>().ApplyColor(greenMaterial, greenMaterial);
            }
        }
        else
        {
            Debug.LogError("No se encontró el material 'Colors/Green' en Resources.");
        }
    }

    void ChangeMaterialGrey()
    {
        if (greyMaterial != null)
        {
            if (type == DisassembleType.MovableCube)
            {
                // Restores the movable cube's look by passing the transparent and grey materials
                // to GeneralColor.
                transform.parent.parent.GetComponent<GeneralColor>().ApplyColor(transparentMaterial, greyMaterial);
            }
        }
        else
        {
            Debug.LogError("No se encontró el material 'Colors/Grey' en Resources.");
        }
    }

    void Update()
    {
        if (type is DisassembleType.MainCube && this.GetComponent<HPManager>().Health == 0)
        {
            Destroy(boss1DisassembleScript.gameObject);
        }

        // oneTime makes a piece count at most once until RestoreAfterDelay clears it.
        // ConvertToRigidBodyCube sets it too, so pieces do not count while disassembled.
        if (this.GetComponent<HPManager>().Health == 0 && !oneTime)
        {
            oneTime = true;

            if (type == DisassembleType.NormalCube)
            {
                hpManager.BlockChangeHealth(); // No recibe daño
            }

            if (type == DisassembleType.NormalCube)
            {
                canvasNumeros.SetActive(false);
            }

            // The ninth increment makes the boss raise candissableAction, which turns the movable
            // cubes green.
            boss1DisassembleScript.addDisassembleCount();
        }
    }

    void ConvertToRigidBodyCube()
    {
        
        if (type == DisassembleType.NormalCube)
        {
            canvasNumeros.SetActive(false);
        }

        oneTime = true;

        // Random.onUnitSphere is a unit vector, and dislodgeObject scales it by 7.5 as a
        // VelocityChange, so each piece leaves at 7.5 units per second whatever its mass.
        Vector3 force = Random.onUnitSphere;
        dislodgeObject(force);
        StartCoroutine(RestoreAfterDelay(delay));
    }
    
    public void dislodgeObject(Vector3 entryPos)
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        Collider col = GetComponent<Collider>();

        rb.useGravity = true;
        rb.isKinematic = false;
        // The collider is made solid so the piece can land on and bounce off other geometry while
        // it is loose.
        col.isTrigger = false;

        rb.AddForce(entryPos * 7.5f, ForceMode.VelocityChange);

        // 🫓 Restablecer _MustBlink a false
        Renderer rend = GetComponent<Renderer>();
        // Renderer.material gives this renderer its own material instance, so the blink flag is
        // cleared only on this piece.
        if (rend != null && rend.material != null)
        {
            Material mat = rend.material;
            if (mat.HasProperty("_MustBlink"))
            {
                mat.SetInt("_MustBlink", 0);
            }
        }
    }

    IEnumerator RestoreAfterDelay(float delay)
    {
        // The delay phase comes first and the piece stays loose under physics during it.
        yield return new WaitForSeconds(delay);

        float elapsedVibration = 0f;
        // Vibration happens around wherever the piece came to rest, not around its assembled pose.
        Vector3 baseVibratePos = transform.localPosition;

        while (elapsedVibration < vibrationTime)
        {
            elapsedVibration += Time.deltaTime;
            float progress = elapsedVibration / vibrationTime;

            // The shake amplitude falls linearly from 0.1 to 0 over vibrationTime. For example,
            // halfway through the offsets are at most 0.05 units.
            float vibrationIntensity = Mathf.Lerp(0.1f, 0f, progress);
            Vector3 offset = Random.insideUnitSphere * vibrationIntensity;
            transform.localPosition = baseVibratePos + offset;

            yield return null;
        }

        Rigidbody rb = GetComponent<Rigidbody>();
        Collider col = GetComponent<Collider>();


        // Velocities are zeroed before switching back to kinematic so the piece carries no motion
        // into the return.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.useGravity = false;
        rb.isKinematic = true;
        
        // Movable cubes keep a solid collider, which OnCollisionStay needs to detect the dodging
        // player. Other pieces go back to being triggers.
        if (type is not DisassembleType.MovableCube)
        {
            col.isTrigger = true;
        }

        float elapsedReturn = 0f;
        Vector3 startPos = transform.localPosition;
        Quaternion startRot = transform.localRotation;

        while (elapsedReturn < returnTime)
        {
            elapsedReturn += Time.deltaTime;
            // On the last frame t can pass 1, and Lerp and Slerp clamp it; the pose is then set
            // exactly once the loop ends.
            float t = elapsedReturn / returnTime;

            transform.localPosition = Vector3.Lerp(startPos, initialLocalPos, t);
            transform.localRotation = Quaternion.Slerp(startRot, initialLocalRot, t);
            yield return null;
        }

        transform.localPosition = initialLocalPos;
        transform.localRotation = initialLocalRot;


        if (type == DisassembleType.NormalCube)
        {
            hpManager.UnblockChangeHealth(); // Ahora puede recibir daño
        }

        if (type == DisassembleType.NormalCube)
        {
            // Health is reset to the value read in Awake, so a normal cube can be destroyed and
            // counted again.
            hpManager.Health = initialHP;
        }

        if (type == DisassembleType.NormalCube)
        {
            canvasNumeros.SetActive(true);
        }

        if (type == DisassembleType.MovableCube)
        {
            ChangeMaterialGrey(); 
        }

        // Clearing the flag re-arms counting on normal cubes and the dodge trigger on movable
        // cubes.
        oneTime = false;
    }

    void OnCollisionStay(Collision collision)
    {
        // Only movable cubes react, only when they are not disassembled, and only once the boss
        // count allows disassembly.
        if (type is not DisassembleType.MovableCube || oneTime || !boss1DisassembleScript.CanDissemble())
        {
            return;
        }
        
        // The touching player must have a BlockActions component that reports a dodge in progress.
        if (collision.collider.CompareTag("Player") && collision.transform.GetComponent<BlockActions>().isDodging())
        {
            Collider entryPos = collision.collider;
            Vector2 direction = collision.transform.GetComponent<BlockActions>().normalizedDirectionDodge();
            Vector3 direction3D = new Vector3(direction.x, 0, direction.y);
            boss1DisassembleScript.Desarmar();
        }
    }
}
