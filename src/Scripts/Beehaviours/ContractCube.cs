/*
 * Coroutine that shrinks the local Y scale at a steady rate until it reaches minScale, then holds
 * for a pause of stop seconds before finishing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Este script es para contraer el cubo gradualmente en el tiempo
public class ContractCube : MonoBehaviour
{
    private float contractionDuration;
    private float initialScaleY;

    void Awake()
    {
        initialScaleY = transform.localScale.y;
    }
    public IEnumerator StartContract(float contractionSpeed, float minScale, float stop)
    {
        initialScaleY = transform.localScale.y;

        while (transform.localScale.y > minScale)
        {
            Vector3 newScale = transform.localScale;
            newScale.y -= Time.deltaTime * contractionSpeed;
            transform.localScale = newScale;
            
            yield return null;
        }
        // The last frame can step below minScale, so Y is set to it exactly; a Y that was already
        // smaller at the start is raised to minScale.
        transform.localScale = new Vector3(
            transform.localScale.x,
            minScale,
            transform.localScale.z
        );

        yield return new WaitForSeconds(stop);
    }
}
