using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Cubo Perseguidor
// Este cubo persigue un recorrido
// Para ello el cubo salta a posiciones fijas y después rota hacia delante
// varias veces, esperando entre tramos a una condición
// La condición suele básicamente ser un cántidad de tiempo por terminar alguna acción de otro cubo


public class ChaseCube : BaseBehaviour
{
    /// <summary>
    /// Needs at least two entries: index 0 releases the start and index 1 releases the second leg.
    /// </summary>
    public BaseConditions[] condition;
    public void Start()
    {
        StartCoroutine(Behaviour());
    }
    IEnumerator Behaviour()
    {
        // The collider stays off until condition 0 holds, so the cube can't be hit while it waits.
        DesactiveCollider();

        yield return new WaitUntil(() => this.condition[0].GetCondition());

        ActiveCollider();
        yield return new WaitForSeconds(1.5f);

        ChangeJumpHeightExplosion(5);
        ChangeJumpDurationExplosion(1.5f);
        yield return StartCoroutine(CubeJumpExplosionObject.Attack(new Vector3(50,0,32)));

        yield return new WaitForSeconds(1);

        for (int i = 0; i < 8; i++)
        {
            CubeRotationObject.RotateFront();
            // The pause shrinks each step: i = 0 waits the rotation time plus 1 s, and i = 7 waits
            // it plus 0.02 s.
            yield return new WaitForSeconds(this.CubeRotationObject.GetTime()+(1-i*0.14f));
        }
        yield return new WaitUntil(() => this.condition[1].GetCondition());

        ChangeJumpHeightExplosion(5);
        ChangeJumpDurationExplosion(0.5f);
        yield return StartCoroutine(CubeJumpExplosionObject.Attack(new Vector3(50,0, 95+30)));

        yield return new WaitForSeconds(2);

        for (int i = 0; i < 7; i++)
        {
            CubeRotationObject.RotateFront();
            yield return new WaitForSeconds(this.CubeRotationObject.GetTime()+0.8f);
        }

        ChangeJumpHeightExplosion(20);
        ChangeJumpDurationExplosion(3);
        yield return StartCoroutine(CubeJumpExplosionObject.Attack(new Vector3(50,0, 230 - 40)));
    }
}
