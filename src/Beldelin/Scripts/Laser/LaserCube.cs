/*
 * One second after Start, sets the laser's final scale to scaleLaser and its stay time to 20000,
 * fires the laser attack once, then waits its time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserCube : BaseBehaviour
{
    public float scaleLaser = 10;    
    public void Start()
    {
        StartBehaviour();
    }
    public void StartBehaviour()
    {
        StartCoroutine(Behaviour());
    }
    IEnumerator Behaviour()
    {
        yield return new WaitForSeconds(1);
        ChangeLaserFinalLaserScale(scaleLaser);
        ChangeLaserTimeStay(20000);
        CubeLaserAttackObject.Attack();
        yield return new WaitForSeconds(CubeLaserAttackObject.GetTime());
    }
}
