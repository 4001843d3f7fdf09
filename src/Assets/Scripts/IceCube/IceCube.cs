/*
 * From Start, loops forever: waits one second, then runs the ice-movement attack with the player's
 * transform and waits for it to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceCube : BaseBehaviour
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
            yield return new WaitForSeconds(1f);
            yield return StartCoroutine(CubeIceMovementObject.Attack(GetPlayerTransform()));
        }
    }
}
