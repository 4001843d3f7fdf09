/*
 * A second after the first Update, runs one ground attack at a fixed world position; oneTime is
 * never cleared here, so it happens once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JumpTutorial : BaseBehaviour
{
    private bool oneTime;
    private int i = 0;
    void Update()
    {
        if(!oneTime)
        {
            StartBehaviour();
            oneTime=true;
        }
    }
    public void StartBehaviour()
    {
        StartCoroutine(Behaviour());
    }
    IEnumerator Behaviour()
    {
        yield return new WaitForSeconds(1);
        yield return StartCoroutine(CubeGroundAttackObject.Attack(new Vector3(5.480078f,0,1.59099f)));
    }
}
