/*
 * Runs a ground-slam attack as one coroutine: a contract-then-stretch charge, a jump onto the
 * target through the sibling JumpAttack component, then a second contract-then-stretch charge with
 * its own tuning. Each step is awaited with yield return StartCoroutine, so the steps never
 * overlap and Attack finishes only after the second charge. The sibling components are looked up
 * in Start, so Attack must not run before Start has run.
 */
using System.Collections;
using UnityEngine;


public class CubeGroundAttack : MonoBehaviour
{
    public Transform objetivo; // El objetivo hacia el que saltará

    private ContractCube ContractCube;
    private StretchCube StretchCube;
    private JumpAttack JumpAttack;

    /// <summary>
    /// Charge tuning for the step before the jump; the second group below is used only after
    /// landing.
    /// </summary>
    [SerializeField] private float speedContraction1;
    [SerializeField] private float minContraction1;
    [SerializeField] private float speedStretch1;
    [SerializeField] private float maxStretch1;
    [SerializeField] private float waitDuration1;


    [SerializeField] private float speedContraction2;
    [SerializeField] private float minContraction2;
    [SerializeField] private float speedStretch2;
    [SerializeField] private float maxStretch2;
    [SerializeField] private float waitDuration2;
    private void Start()
    {
        JumpAttack = GetComponent<JumpAttack>();
        ContractCube = GetComponent<ContractCube>();
        StretchCube = GetComponent<StretchCube>();
    }

    /// <summary>
    /// Start this with StartCoroutine and yield on it to wait for the whole sequence; JumpAttack
    /// keeps only the X and Z of target and takes the landing height from its grandparent.
    /// </summary>
    public IEnumerator Attack(Vector3 target)
    {
        yield return StartCoroutine(Carga1());
        yield return StartCoroutine(JumpAttack.Attack(target));
        yield return StartCoroutine(Carga2());
    }

    private IEnumerator Carga1()
    {
        //Estiramiento contraccion
        yield return StartCoroutine(ContractCube.StartContract(speedContraction1, minContraction1, waitDuration1));
        //Estiramiento expansion
        yield return StartCoroutine(StretchCube.StartStretch(speedStretch1, maxStretch1));
    }
    private IEnumerator Carga2()
    {
        //Estiramiento contraccion
        yield return StartCoroutine(ContractCube.StartContract(speedContraction2, minContraction2, waitDuration2));
        //Estiramiento expansion
        yield return StartCoroutine(StretchCube.StartStretch(speedStretch2, maxStretch2));
    }
    public void ChangeJumpDuration(float value)
    {
        JumpAttack.ChangeJumpDuration(value);
    }
    public void ChangeJumpHeight(float value)
    {
        JumpAttack.ChangeJumpHeight(value);
    }
}
