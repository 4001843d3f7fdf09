/*
 * When CheckObjectInRange reports true and no sequence is running, makes four MoveToTarget calls,
 * each followed by a wait of one roll time plus a margin. It then fires the laser attack and waits
 * its time plus one second.
 */
using System.Collections;
using UnityEngine;

public class ChaseAndAttack : BaseBehaviour
{
    private bool oneTime;
    private void Update()
    {
        if(DetectionRadiusObject.CheckObjectInRange()&&!oneTime)
        {
            // oneTime stops Update from starting overlapping sequences until the coroutine clears
            // it at the end.
            oneTime=true;
            StartBehaviour();
        }
    }
    public void StartBehaviour()
    {
        StartCoroutine(Behaviour());
    }
    IEnumerator Behaviour()
    {
        MoveToTarget();
        yield return new WaitForSeconds(CubeRotationObject.GetTime()+0.4f);
        MoveToTarget();
        yield return new WaitForSeconds(CubeRotationObject.GetTime()+0.4f);
        MoveToTarget();
        yield return new WaitForSeconds(CubeRotationObject.GetTime()+0.4f);
        MoveToTarget();
        yield return new WaitForSeconds(CubeRotationObject.GetTime()+0.11f);
        CubeLaserAttackObject.Attack();
        yield return new WaitForSeconds(CubeLaserAttackObject.GetTime() + 1f);
        oneTime=false;
    }
}
