using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Cubo aterrador
// Este cubo da vueltas en torno a si mismo tomando un tiempo y se mueve a un sitio aleatorio,
// tiene un detector omnidireccional en torno suyo con un rango que le permite
// rotar y dudar un poco, después espera dependiendo del tiempo que tarde en rotar.
// si el detector se activa por un objeto, le da prioridad a dar la vuelta lejos del objetivo
// y se mueve en esa dirección.

public class ScaryCube : BaseBehaviour
{
    void Start()
    {
        StartBehaviour();
    }
    public void StartBehaviour()
    {
        StartCoroutine(Behaviour());
    }
    IEnumerator Behaviour()
    {
        Coroutine waitCoroutine = null;
        while (true)
        {
            if (!DetectionRadiusObject.CheckObjectInRange())
            {
                
                if (waitCoroutine != null)
                    StopCoroutine(waitCoroutine);

                // While calm it uses rotation 0.25 and radius 6.
                ChangeRotationSpeed(0.25f);
                ChangeDetectionRadius(6f);

                MoveRandom();
                
                yield return new WaitForSeconds(CubeRotationObject.GetTime());

                float waitTime = Random.Range(0.25f, 3f);

                // WaitAndCheck ends the calm pause early as soon as something comes into range.
                waitCoroutine = StartCoroutine(WaitAndCheck(waitTime, () => DetectionRadiusObject.CheckObjectInRange()));

                yield return StartCoroutine(WaitAndCheck(waitTime, () => DetectionRadiusObject.CheckObjectInRange()));
                
            }
            else
            {
                
                if (waitCoroutine != null)
                    StopCoroutine(waitCoroutine);

                // While fleeing it uses rotation 0.125 and a larger 9.5 radius, so the target must
                // get further away before fleeing stops.
                ChangeRotationSpeed(0.125f);
                ChangeDetectionRadius(9.5f);
                FleeFromTarget();
                yield return new WaitForSeconds(CubeRotationObject.GetTime());

                float waitTime = 0.25f;
                // The flee pause ends early as soon as nothing is in range.
                waitCoroutine = StartCoroutine(WaitAndCheck(waitTime, () => !DetectionRadiusObject.CheckObjectInRange()));

                yield return StartCoroutine(WaitAndCheck(waitTime, () => !DetectionRadiusObject.CheckObjectInRange()));
            }
            // Keeps one loop pass from running twice in the same frame.
            yield return null;
        }
    }

    /// <summary>
    /// Time.time is scaled time, so pauses follow timeScale.
    /// </summary>
    IEnumerator WaitAndCheck(float waitTime, System.Func<bool> condition)
    {
        float startTime = Time.time;
        while (Time.time < startTime + waitTime)
        {
            if (condition())
            {
                yield break;
            }
            yield return null;
        }
    }
}
