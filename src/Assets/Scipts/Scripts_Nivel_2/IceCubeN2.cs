/*
 * Waits until conditionZone1 reports its condition, then runs the ice movement attack once with
 * this cube's own transform.
 */
using System.Collections;
using UnityEngine;

public class IceCubeN2 : BaseBehaviour
{
    public ConditionZone conditionZone1;

    void Start()
    {
        StartBehaviour();
    }

    public void StartBehaviour()
    {
        StartCoroutine(Behaviour());
    }

    private IEnumerator Behaviour()
    {
        yield return new WaitUntil(() => conditionZone1.GetCondition() == true);
        yield return StartCoroutine(CubeIceMovementObject.Attack(transform));
    }
}
