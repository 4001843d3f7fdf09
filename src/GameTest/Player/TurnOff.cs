/*
 * Shuts the player down when energy runs out and recovers it after a timed animation. Update
 * watches the EnergyController; once energy bars reach zero after the first second, it disables
 * all actions through BlockActions, stops the energy timer and starts TurnOn. TurnOn tips the
 * object to -90 degrees on X, shows a child marker, waits, rotates back, waits again, then adds 10
 * energy, restarts the timer and re-enables actions. Both transitions keep the current can-change
 * state instead of letting DisableAllActions or EnableAllActions override it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurnOff : MonoBehaviour
{
    private GameObject energyManagerObject;
    private EnergyController energyManager;
    private Expressions expressions;
    private bool isTimeStopped;
    /// <summary>
    /// Durations in seconds: tilt down, pause at the bottom, tilt back up, and the wait before
    /// recovery.
    /// </summary>
    public float tiempoBajada = 2f;
    public float tiempoEsperaIntermedio = 1f;
    public float tiempoSubida = 2f;
    public float tiempoEsperaExtra = 1f;
    /// <summary>
    /// Seconds since the component started; no shutdown can occur during the first second.
    /// </summary>
    private float initialTime;
    private bool oneTime;
    private bool _isTurnOff;
    /// <summary>
    /// Set when the shutdown begins and cleared in TurnOn just before energy is restored.
    /// </summary>
    public bool IsTurnOff { get => _isTurnOff; set => _isTurnOff = value; }

    void Start()
    {
        energyManagerObject = GameObject.Find("EnergyManager" + transform.GetComponent<Info>().numero.ToString());
        if(energyManagerObject == null)
        {
            return;
        }
        expressions = GetComponent<Expressions>();
        if(expressions == null)
        {
            return;
        }
        energyManager = energyManagerObject.GetComponent<EnergyController>();
    }

    void Update()
    {
        initialTime += Time.deltaTime;
        // Verify if energyManager is not null
        if (energyManager == null)
        {
            Debug.LogWarning("[TURNOFF] EnergyManager component not found");
            return;
        }

        if (energyManager.GetEnergyBars() <= 0 && initialTime > 1f && !_isTurnOff)
        {
            // Read before DisableAllActions, so change can be re-granted afterwards if it was
            // allowed.
            bool changeDuringStasis = GetComponent<BlockActions>().GetCanChange();
            GetComponent<BlockActions>().DisableAllActions();

            if (changeDuringStasis)
                GetComponent<BlockActions>().CanChange();

            energyManager.StopTime(true);
            energyManager.SetCountTime(0);

            isTimeStopped = true;
            _isTurnOff = true;
        }

        // oneTime ensures only one TurnOn coroutine runs per shutdown; TurnOn resets both flags at
        // its end.
        if (isTimeStopped && !oneTime)
        {
            oneTime = true;
            StartCoroutine(TurnOn());
        }
    }

    IEnumerator TurnOn()
    {
        // The expression lasts for the tilt down plus the pause at the bottom.
        expressions.ShowTurnOffExpression(tiempoBajada + tiempoEsperaIntermedio);
        Quaternion rotacionInicial = transform.rotation;
        // The target keeps the current Y and Z angles and sets X to -90.
        Quaternion rotacionDestino = Quaternion.Euler(-90f, transform.eulerAngles.y, transform.eulerAngles.z);

        float tiempoTranscurrido = 0f;
        while (tiempoTranscurrido < tiempoBajada)
        {
            tiempoTranscurrido += Time.deltaTime;
            float t = tiempoTranscurrido / tiempoBajada;
            // t ends at 1 or above, and Unity's Slerp clamps it, so the last frame lands exactly
            // on the target.
            transform.rotation = Quaternion.Slerp(rotacionInicial, rotacionDestino, t);
            yield return null;
        }

        // The first child of the sixth child is shown while the object lies tipped, and hidden
        // again at the end of TurnOn.
        transform.GetChild(5).GetChild(0).gameObject.SetActive(true);

        yield return new WaitForSeconds(tiempoEsperaIntermedio);

        tiempoTranscurrido = 0f;
        Quaternion rotacionActual = transform.rotation;
        while (tiempoTranscurrido < tiempoSubida)
        {
            tiempoTranscurrido += Time.deltaTime;
            float t = tiempoTranscurrido / tiempoSubida;
            // Rotates from wherever the tilt ended back to the rotation recorded before the
            // shutdown.
            transform.rotation = Quaternion.Slerp(rotacionActual, rotacionInicial, t);
            yield return null;
        }

        yield return new WaitForSeconds(tiempoEsperaExtra);

        oneTime = false;
        _isTurnOff = false;

        energyManager.ModifyEnergy(10);

        energyManager.StopTime(false);
        // Read after the stasis, so a change granted during it is kept. If change was not allowed,
        // the grant from EnableAllActions is revoked.
        bool changeDuringStasis = GetComponent<BlockActions>().GetCanChange();
        GetComponent<BlockActions>().EnableAllActions();

        if (!changeDuringStasis)
            GetComponent<BlockActions>().CantChange();

        isTimeStopped = false;
        transform.GetChild(5).GetChild(0).gameObject.SetActive(false);
    }
}
