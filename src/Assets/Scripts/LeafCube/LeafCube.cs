/*
 * From Start, loops forever: waits a second, runs a jump-explosion attack aimed at the player's
 * position at that moment, waits for it to end, then waits another second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeafCube : BaseBehaviour
{
    private void Start()
    {
        StartBehaviour();
    }
    public void StartBehaviour()
    {
        StartCoroutine(Behaviour());
    }
    IEnumerator Behaviour()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            yield return StartCoroutine(CubeJumpExplosionObject.Attack(GetPlayerPos()));
            yield return new WaitForSeconds(1);
        }
        
    }
}
