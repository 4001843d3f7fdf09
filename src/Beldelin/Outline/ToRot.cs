/*
 * Rotates this object from its current rotation to a given one over timeRot seconds, stepping once
 * per physics step in a coroutine; after that, Update re-applies the final rotation every frame to
 * hold it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToRot : MonoBehaviour
{
    float velocityInterpolate;
    public float timeRot;
    float rs;
    Quaternion inicialPosRot;
    Quaternion finalPosRot;
    bool finishRot;

    void Update()
    {
        if (finishRot) transform.rotation = finalPosRot;
    }

    public void StartInterpolation(Quaternion direction)
    {
        finishRot=false;
        velocityInterpolate=0f;
        inicialPosRot=transform.rotation;
        StartCoroutine(Interpolate(direction));
    }

    IEnumerator Interpolate(Quaternion direction)
    {
        while(velocityInterpolate<1)
        {
            yield return new WaitForFixedUpdate();
            // Step is fixedDeltaTime / timeRot: 0.02 / 0.5 adds 0.04, so 25 steps; Lerp clamps any
            // overshoot past 1.
            rs = 1 / timeRot;
            velocityInterpolate += Time.fixedDeltaTime * rs;
            transform.rotation=Quaternion.Lerp(inicialPosRot, direction, velocityInterpolate);
        }
        finalPosRot=transform.rotation;
        finishRot=true;
    }
}
