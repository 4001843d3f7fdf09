/*
 * Repeats ground attacks: Update starts a coroutine whenever none runs; it waits a second, awaits
 * an attack at the player's position, then clears oneTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Jumps : BaseBehaviour
{
    private bool oneTime;
    private int i=0;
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
        yield return StartCoroutine(CubeGroundAttackObject.Attack( GetPlayerPos()));
        oneTime=false;
    }
}
