/*
 * Chains a charge, a jump attack and a recovery into one coroutine by using the sibling
 * ContractCube, StretchCube and JumpAttackCombined components. Each step waits for the previous
 * one to finish. The two contract and stretch pairs take separate serialized settings, numbered 1
 * and 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Este script pretende unificar el ataque que incluye la explosion con el que 
// usa de efecto las grietas en el suelo de forma semi-recurente

public class CubeGroundAttackCombined : MonoBehaviour
{
    public Transform objetivo;
    private ContractCube ContractCube;
    private StretchCube StretchCube;
    private JumpAttackCombined JumpAttackCombined;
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
    void Start()
    {
        // These are fetched from the same GameObject in Start, so Attack and the jump setters need
        // Start to have run first.
        JumpAttackCombined = GetComponent<JumpAttackCombined>();
        ContractCube = GetComponent<ContractCube>();
        StretchCube = GetComponent<StretchCube>();
    }
    /// <summary>
    /// The order is contract then stretch with set 1, jump to the target, then contract then
    /// stretch with set 2.
    /// </summary>
    public IEnumerator Attack(Vector3 target)
    {
        yield return StartCoroutine(this.Carga1());
        yield return StartCoroutine(this.JumpAttackCombined.Attack(target));
        yield return StartCoroutine(this.Carga2());
    }

    private IEnumerator Carga1(){
        yield return StartCoroutine(ContractCube.StartContract(speedContraction1, minContraction1, waitDuration1));
        yield return StartCoroutine(StretchCube.StartStretch(speedStretch1, maxStretch1)); 
    }

    private IEnumerator Carga2(){
        yield return StartCoroutine(ContractCube.StartContract(speedContraction2, minContraction2, waitDuration2));
        yield return StartCoroutine(StretchCube.StartStretch(speedStretch2, maxStretch2));
    }

    /// <summary>
    /// Both setters forward to JumpAttackCombined, and the values persist for later attacks.
    /// </summary>
    public void ChangeJumpDuration(float value)
    {
        this.JumpAttackCombined.ChangeJumpDuration(value);
    }
    public void ChangeJumpHeight(float value)
    {
        this.JumpAttackCombined.ChangeJumpHeight(value);
    }
}
