/*
 * Spins the object one full turn about Y over timeGiro seconds, in fixed-step increments, while
 * rotation and shooting are blocked through blockAction. DoGiro starts an outer coroutine that
 * waits on the spin coroutine and then unblocks those actions. CancelGiro stops both coroutines
 * and unblocks them the same way. inGiro prevents a new spin from starting while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Giro : MonoBehaviour
{
    #region SPEED
    public BlockActions blockAction;
    public float timeGiro;
    #endregion
    private bool canGiro;
    private bool inGiro;
    private Coroutine giroCoroutine;
    private Coroutine giroMovCoroutine;
    void Start()
    {
        canGiro = true;
    }
    public void DoGiro()
    {
        if(canGiro && !inGiro)
            giroCoroutine = StartCoroutine(StartGiro());
    }

    IEnumerator StartGiro()
    {
        blockAction.CantRotate();
        blockAction.CantShoot();
        giroMovCoroutine = StartCoroutine(GiroMov());
        yield return giroMovCoroutine;
        blockAction.CanRotate();
        blockAction.CanShoot();
        giroCoroutine = null;
        giroMovCoroutine = null;
        inGiro = false;
    }
    IEnumerator GiroMov()
    {
        inGiro = true;
        Quaternion originalRotation = transform.rotation;
        float t = 0;
        while(t <= timeGiro)
        {
            // Splits 360 degrees across the number of fixed steps. For example, timeGiro 0.5 with
            // fixedDeltaTime 0.02 gives Ceil(25) = 25 steps of 14.4 degrees each.
            float totalStep = (360.0f/Mathf.Ceil(timeGiro / Time.fixedDeltaTime));
            Vector3 spinDegrees = new Vector3 (0, totalStep, 0);
            t += Time.fixedDeltaTime;
            transform.Rotate (spinDegrees);

            yield return new WaitForFixedUpdate ();
        }
        // Snaps back to the rotation saved before the spin, so any leftover angle from stepping is
        // discarded.
        transform.rotation = originalRotation;
    }

    public void CanGiro()
    {
        canGiro = true;
    }
    public void CantGiro()
    {
        canGiro = false;
    }
    /// <summary>
    /// Only version 0 acts, and only while both handles are set. The inner coroutine runs
    /// separately from the outer one, so both must be stopped.
    /// </summary>
    public void CancelGiro(int version = 0)
    {
        if(version == 0 && giroCoroutine != null && giroMovCoroutine != null)
        {
            StopCoroutine(giroCoroutine);
            StopCoroutine(giroMovCoroutine);
            giroCoroutine = null;
            giroMovCoroutine = null;
            blockAction.CanRotate();
            blockAction.CanShoot();
            inGiro = false;
        }
    }
}
