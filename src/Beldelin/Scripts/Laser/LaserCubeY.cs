/*
 * Spins this object about its own Y axis at rotationSpeed degrees per second. One second after
 * Start, it sets the laser scale and stay time and fires the laser once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserCubeY : BaseBehaviour
{
    public float rotationSpeed = 50f;
    public float scaleLaser = 10;    
    private void Start()
    {
        StartBehaviour();
    }
    private void Update()
    {
        transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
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
