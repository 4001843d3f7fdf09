/*
 * Coordinates the boss's disassembly. Each piece reports its own destruction through
 * addDisassembleCount, and when the count reaches 9 the candissableAction event tells the pieces
 * to show they can be disassembled. Desarmar then resets the count, raises disassembleAction so
 * every subscribed piece flies apart, blocks the boss's walking, cancels any earth wave and, after
 * delay + vibrationTime + returnTime, unblocks it again. The same three timings are read by the
 * pieces through the getters, which keeps their restore animation in step with the boss's pause.
 */
using UnityEngine;

public class Boss1Disassemble : MonoBehaviour
{
    public event System.Action disassembleAction;
    public event System.Action candissableAction;

    [SerializeField]
    private int _disassembleCount;
    /// <summary>
    /// The setter raises candissableAction only when the value becomes exactly 9, so counting up
    /// from 8 to 9 signals once and resetting to 0 signals nothing.
    /// </summary>
    private int disassembleCount
    {
        get { return _disassembleCount; }
        set
        {
            _disassembleCount = value;
            if (_disassembleCount == 9)
            {
                candissableAction?.Invoke();
            }
        }
    }

    [Header("Tiempos del desarme")]
    [SerializeField]
    private float delay;
    [SerializeField]
    private float vibrationTime;
    [SerializeField]
    private float returnTime;

    // Referencias a componentes necesarios
    private Boss1Movimiento boss1MovimientoScript;
    private BossEarthWaveAttack earthWaveAttack;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        // Buscar el script de movimiento en el mismo GameObject
        boss1MovimientoScript = GetComponent<Boss1Movimiento>();

        if (boss1MovimientoScript == null)
        {
            Debug.LogError("Boss1Movimiento script not found on the GameObject!");
        }

        // Buscar el script de ataque de tierra en el mismo GameObject
        earthWaveAttack = GetComponent<BossEarthWaveAttack>();

        if (earthWaveAttack == null)
        {
            Debug.LogWarning("BossEarthWaveAttack not found on this GameObject!");
        }
    }

    public void Desarmar()
    {
        // Resetear contador invocando la acción
        disassembleCount = 0;
        // The count is set to 0 before the event fires, so pieces that react to disassembleAction
        // start from an empty count.
        disassembleAction?.Invoke();
        
        // Start only logs when Boss1Movimiento is missing, so this call needs that component on
        // the same GameObject.
        boss1MovimientoScript.BlockWalk();

        if (earthWaveAttack != null)
        {
            earthWaveAttack.CancelAttack();
        }

        StartCoroutine(Restore());
    }

    private System.Collections.IEnumerator Restore()
    {
        // Waits for the whole piece cycle: the delay before vibrating, the vibration and the
        // return. For example, 1 + 0.5 + 1.5 gives 3 seconds before walking resumes.
        yield return new WaitForSeconds(vibrationTime + returnTime + delay);

        boss1MovimientoScript.UnblockWalk();
    }

    public void addDisassembleCount()
    {
        disassembleCount++;
    }

    public float GetVibrationTime()
    {
        return vibrationTime;
    }

    public float GetReturnTime()
    {
        return returnTime;
    }

    public float GetDelayTime()
    {
        return delay;
    }

    public int GetDisassembleCount()
    {
        return disassembleCount;
    }

    /// <summary>
    /// Uses &gt;= 9 while the event fires only on == 9, so this check stays true for any count past
    /// the threshold.
    /// </summary>
    public bool CanDissemble()
    {
        return disassembleCount >= 9;
    }
}
