/*
 * Holds per-player data: the current bullet data, effect and color, the player number, device
 * details, and the position and scale captured in Start. The setters for bullet data, domain and
 * color also pass the new value and numero to the object named "FunctionManager", so the matching
 * panel is updated. SetDeathImage toggles a fixed child in that manager's hierarchy, choosing the
 * branch by player number.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Info : MonoBehaviour
{
    [SerializeField]
    private BulletData f1;

    [SerializeField]
    private BulletEffect bulletEffect;

    [SerializeField]
    private BulletColor bulletColor;

    public EstadoJugador estado;

    /// <summary>
    /// Player number. It selects the UI panel here and forms the "EnergyManager" name suffix used
    /// by Shoot and TurnOff.
    /// </summary>
    public int numero;
    public int deviceId;
    public InputDevice device;
    public string controlScheme;

    private Vector3 initialScale;
    private Vector3 initialPosition;

    public Sprite imagenDeath;

    public void Start()
    {
        // Captured once in Start, so the getters return the values the object had when it started.
        initialPosition = transform.position;
        initialScale = transform.localScale;
    }
    public void SetBulletData(BulletData bulletData)
    {
        f1 = bulletData;
        GameObject FunManager = GameObject.Find("FunctionManager");
        FunManager.GetComponent<FunctionManager>().SetFunctionVisualInPanel(f1, numero);
    }

    /// <summary>
    /// Stores the same field as SetBulletData but asks FunctionManager to update the domain view
    /// instead of the function view.
    /// </summary>
    public void SetBulletDomain(BulletData bulletData)
    {
        f1 = bulletData;
        GameObject FunManager = GameObject.Find("FunctionManager");
        FunManager.GetComponent<FunctionManager>().SetDomainVisualInPanel(f1, numero);
    }
    /// <summary>
    /// Unlike the other setters, this one does not notify FunctionManager.
    /// </summary>
    public void SetBulletEffect(BulletEffect be)
    {
        bulletEffect = be;
    }
    public void SetBulletPanelColor(BulletColor bulletColor)
    {
        this.bulletColor = bulletColor;
        GameObject FunManager = GameObject.Find("FunctionManager");
        FunManager.GetComponent<FunctionManager>().ChangeColorToPanel(bulletColor, numero);
    }

    public void SetDeathImage(bool setActive)
    {
        GameObject FunManager = GameObject.Find("FunctionManager");
        // Returns quietly when no FunctionManager object exists in the scene.
        if(FunManager == null)
        {
            return;
        }
        // Player 2 uses the second child branch; every other number uses the first.
        if(numero == 2)
        {
            FunManager.transform.GetChild(1).transform.GetChild(3).transform.GetChild(0).gameObject.SetActive(setActive);
        }
        else
        {
            FunManager.transform.GetChild(0).transform.GetChild(3).transform.GetChild(0).gameObject.SetActive(setActive);
        }
    }

    public BulletData GetBulletData()
    {
        return f1;
    }

    public BulletEffect GetBulletEffect()
    {
        return bulletEffect;
    }

    public BulletColor GetBulletColor()
    {
        return bulletColor;
    }

    public Vector3 GetInitialPosition()
    {
        return initialPosition;
    }

    public Vector3 GetInitialScale()
    {
        return initialScale;
    }
}
