using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Este cubo ataca saltando
// Cuando se cumple la condición salta a una posición inicial
// y después salta repetidamente sobre la posición del jugador
// generando un ataque en área al caer.

public class TreeCube : BaseBehaviour
{
    public BaseConditions condition;
    private bool okcondition = false;

    public void FixedUpdate()
    {
        // The okcondition latch starts the behaviour only once; a null condition never starts it.
        if (this.condition!=null && this.condition.GetCondition() && !okcondition)
        {
            StartBehaviour();
            okcondition = true;
        }
    }

    public void StartBehaviour()
    {
        StartCoroutine(Behaviour());
    }
    IEnumerator Behaviour()
    {
        yield return new WaitForSeconds(1.5f);
        ChangeJumpHeightExplosion(20);
        ChangeJumpDurationExplosion(3);
        // One high, slow opening jump to a fixed spot.
        yield return StartCoroutine(CubeJumpExplosionObject.Attack(new Vector3(50,0,0)));
        // Never ends: one low, quick jump on the player position, with about 1 s of rest before
        // and after each.
        while (true)
        {
            yield return new WaitForSeconds(1);
            ChangeJumpHeightExplosion(6);
            ChangeJumpDurationExplosion(0.75f);
            yield return StartCoroutine(CubeJumpExplosionObject.Attack(GetPlayerPos()));
            yield return new WaitForSeconds(1);
        }
    }
}
