/*
 * Moves a cube that wanders at random until a player enters its detection radius. It then chases
 * the player when its health magnitude is at least 5 and flees when it is lower. Each pass starts
 * one movement, waits the rotation time, then waits a short spell that ends early when the
 * in-range state flips. For a healthy cube the radius is 10 while wandering and 13 while chasing,
 * so a player seen at 10 units is kept until beyond 13.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScaryCubeNivel1 : BaseBehaviour
{
    private bool wasInRange = false;
    void Start()
    {
        StartBehaviour();
    }

    public void StartBehaviour()
    {
        StartCoroutine(Behaviour());
    }

    private IEnumerator Behaviour()
    {
        Coroutine waitCoroutine = null;

        while (true)
        {
            bool isInRange = DetectionRadiusObject.CheckObjectInRange();
            // Abs makes a negative HP count by its size.
            float hp = Mathf.Abs(GetHP());

            if (!isInRange)
            {
                wasInRange = false;
                if (waitCoroutine != null)
                    StopCoroutine(waitCoroutine);

                ChangeRotationSpeed(0.25f);

                // The wandering radius is 10 with at least 5 HP and 6 below that.
                float radioDeteccion = hp >= 5 ? 10 : 6;
                ChangeDetectionRadius(radioDeteccion);

                MoveRandom();
                yield return new WaitForSeconds(CubeRotationObject.GetTime());

                float tiempoMovimientoAleatorio = UnityEngine.Random.Range(0.25f, 3);

                // waitCoroutine is a second, parallel WaitAndCheck kept only so that it can be
                // stopped. The flow waits on the instance started on the next line, which ends
                // after 0.25 to 3 s or when a player comes into range.
                waitCoroutine = StartCoroutine(WaitAndCheck(tiempoMovimientoAleatorio, () => DetectionRadiusObject.CheckObjectInRange()));
                yield return StartCoroutine(WaitAndCheck(tiempoMovimientoAleatorio, () => DetectionRadiusObject.CheckObjectInRange()));
            }
            else
            {
                // SignalOn fires only on the pass where the player enters range.
                if (!wasInRange)
                {
                    wasInRange = true;
                    SignalOn();
                }

                if(waitCoroutine != null)
                    StopCoroutine(waitCoroutine);

                if (hp >= 5)
                {
                    ChangeRotationSpeed(0.35f);
                    ChangeDetectionRadius(13);
                    MoveToTarget();
                }
                else
                {
                    ChangeRotationSpeed(0.125f);
                    ChangeDetectionRadius(9.5f);
                    FleeFromTarget();
                }


                yield return new WaitForSeconds(CubeRotationObject.GetTime());

                float timeOnMovement = 0.25f;
                waitCoroutine = StartCoroutine(WaitAndCheck(timeOnMovement, () => !DetectionRadiusObject.CheckObjectInRange()));
                yield return StartCoroutine(WaitAndCheck(timeOnMovement, () => !DetectionRadiusObject.CheckObjectInRange()));
            }

            // Makes at least one frame pass between loop passes.
            yield return null;
        }
    }

    /// <summary>
    /// Finishes after waitTime seconds of scaled Time.time, or on the first frame that condition
    /// returns true; it is checked once per frame.
    /// </summary>
    private IEnumerator WaitAndCheck(float waitTime, System.Func<bool> condition)
    {
        float startTime = Time.time;
        while (Time.time < startTime + waitTime)
        {
            if (condition())
                yield break;
            yield return null;
        }
    }
}
