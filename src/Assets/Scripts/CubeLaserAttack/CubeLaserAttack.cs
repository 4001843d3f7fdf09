/*
 * Fires four lasers, one from each child of this object. Each child holds a damaging beam (its
 * first child) and a dodge marker (its second child). Attack measures each direction's distance to
 * a wall and shows warning lines at full length. It then briefly enables the dodge colliders,
 * grows the beams and their damaging capsules from initialLaserScale to the measured length,
 * holds, shrinks and hides them. Awake sets the sizes and timings; the Change methods override
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CubeLaserAttack : MonoBehaviour
{
    /// <summary>
    /// Damaging beams; each needs a VolumetricLineBehavior and a CapsuleCollider.
    /// </summary>
    GameObject[] rayos = new GameObject[4];

    /// <summary>
    /// Dodge markers, each with a CapsuleCollider stretched to the beam length during the charge
    /// phase.
    /// </summary>
    GameObject[] rayosD = new GameObject[4];

    /// <summary>
    /// Beam lengths per direction in the parent's scale units, refilled at the start of every
    /// attack.
    /// </summary>
    float[] distances = new float[4];
    private float velWidth;

    /// <summary>
    /// Per-frame increments recomputed from Time.deltaTime on each frame, so growth and shrinking
    /// spread over their set durations whatever the frame rate.
    /// </summary>
    private float[] velColliderHeigth = new float [4];
    private float[] velColliderCenter = new float[4];
    private float[] velAppear = new float[4];
    private float[] velDisappear = new float[4];
    private float initialLaserScale;
    private float finalLaserScale;
    private float initialWidth;
    private float finalWidth;

    private float tempo;

    [SerializeField]
    private float timeWarning;
    [SerializeField]
    private float timeCharge;
    [SerializeField]
    private float timeAppearLaser;
    [SerializeField]
    private float timeStay;
    [SerializeField]
    private float timeDisappearLaser;
    [SerializeField]
    private float timeDelayUpdate;
    /// <summary>
    /// These assignments overwrite the timing values serialized from the Inspector, so only the
    /// Change methods can alter them afterwards.
    /// </summary>
    void Awake()
    {
        initialLaserScale = 0.7001f;
        finalLaserScale = 4f;
        initialWidth = 0.1f;
        finalWidth = 1f;
        timeWarning = 1f;
        timeCharge = 0.1f;
        timeAppearLaser = 0.05f;
        timeStay = 0.4f;
        timeDisappearLaser = 0.05f;
        timeDelayUpdate = 0.05f;


        rayos[0] = transform.GetChild(0).transform.GetChild(0).gameObject;
        rayos[1] = transform.GetChild(1).transform.GetChild(0).gameObject;
        rayos[2] = transform.GetChild(2).transform.GetChild(0).gameObject;
        rayos[3] = transform.GetChild(3).transform.GetChild(0).gameObject;

        distances[0] = 0f;
        distances[1] = 0f;
        distances[2] = 0f;
        distances[3] = 0f;

        velColliderHeigth[0] = 0f;
        velColliderHeigth[1] = 0f;
        velColliderHeigth[2] = 0f;
        velColliderHeigth[3] = 0f;

        velWidth = 0f;

        velDisappear[0] = 0f;
        velDisappear[1] = 0f;
        velDisappear[2] = 0f;
        velDisappear[3] = 0f;

        rayosD[0] = transform.GetChild(0).transform.GetChild(1).gameObject;
        rayosD[1] = transform.GetChild(1).transform.GetChild(1).gameObject;
        rayosD[2] = transform.GetChild(2).transform.GetChild(1).gameObject;
        rayosD[3] = transform.GetChild(3).transform.GetChild(1).gameObject;
    }

    public void Attack()
    {
        StartCoroutine(StartAttack());
    }

    private IEnumerator StartAttack()
    {
        int actual = 0;

        foreach (float d in distances)
        {
            // The hit distance is divided by the parent's X scale; for example, a hit at 6 with
            // scale 2 gives a length of 3.
            float medida = transform.GetChild(actual).GetComponent<DetectDistanceWall>().GetDistance() / transform.parent.localScale.x;
            // A miss (0) or a hit at or beyond finalLaserScale falls back to finalLaserScale; with
            // the default of 4, a length of 3 stays 3 while 0 or 5 become 4.
            distances[actual] = medida != 0 && medida < finalLaserScale ? medida : finalLaserScale;
            actual++;
        }

        ActiveLinesWarning();
        yield return new WaitForSeconds(timeWarning);
        DesactiveLinesWarning();
        // The dodge colliders exist only for timeCharge seconds, between the warning and the
        // damaging beams.
        ActiveDodgeable();
        yield return new WaitForSeconds(timeCharge);
        DesactiveDodgeable();
        // Lines are shown and their colliders enabled before growth starts, so contact can count
        // from the first growth frame.
        ActiveLines();
        ActiveDamage();

        tempo = 0f;
        // The loop yields before adding deltaTime, so each step uses the frame that just passed;
        // over roughly timeAppearLaser seconds each beam and capsule approaches its full length.
        while (tempo <= timeAppearLaser)
        {
            yield return null;
            tempo += Time.deltaTime;
            ActualizarvelAppear();
            actual = 0;
            foreach (GameObject r in rayos)
            {
                var linea = r.GetComponent<VolumetricLines.VolumetricLineBehavior>();
                linea.StartPos = linea.StartPos + velAppear[actual] * Vector3.up;
                linea.LineWidth = linea.LineWidth + velWidth;

                r.GetComponent<CapsuleCollider>().height = r.GetComponent<CapsuleCollider>().height + velColliderHeigth[actual];
                r.GetComponent<CapsuleCollider>().center = r.GetComponent<CapsuleCollider>().center + velColliderCenter[actual] * Vector3.up;
                actual++;
            }
        }
        // The per-frame steps only approximate the target, so this loop snaps every beam to it.
        // The capsule spans from initialLaserScale to the distance, giving height as their
        // difference and center as their midpoint: 0.7001 to 4 gives height 3.2999 centered at
        // 2.35005.
        actual = 0;
        foreach (GameObject r in rayos)
        {
            var linea = r.GetComponent<VolumetricLines.VolumetricLineBehavior>();
            linea.StartPos = new Vector3(linea.StartPos.x, distances[actual], linea.StartPos.z);
            linea.LineWidth = finalWidth;

            r.GetComponent<CapsuleCollider>().height = distances[actual] - initialLaserScale;
            r.GetComponent<CapsuleCollider>().center = new Vector3(r.GetComponent<CapsuleCollider>().center.x, (distances[actual] + initialLaserScale) * 0.5f, r.GetComponent<CapsuleCollider>().center.z);

            actual++;
        }

        yield return new WaitForSeconds(timeStay);
        // Damage ends before shrinking starts, so the shrink loop changes only the visuals.
        DesactiveDamage();

        tempo = 0f;
        while (tempo <= timeDisappearLaser)
        {
            yield return null;
            tempo += Time.deltaTime;
            ActualizarVelDisappear();
            actual = 0;
            foreach (GameObject r in rayos)
            {
                var linea = r.GetComponent<VolumetricLines.VolumetricLineBehavior>();
                linea.StartPos = linea.StartPos - velDisappear[actual] * Vector3.up;
                linea.LineWidth = linea.LineWidth - velWidth;
                actual++;
            }
        }
        actual = 0;
        foreach (GameObject r in rayos)
        {
            var linea = r.GetComponent<VolumetricLines.VolumetricLineBehavior>();
            linea.StartPos = new Vector3(linea.StartPos.x, initialLaserScale, linea.StartPos.z);
            linea.LineWidth = initialWidth;
            actual++;
        }
        // The lines stay visible for one more short delay, then are hidden and the parent's scale
        // copying resumes.
        yield return new WaitForSeconds(timeDelayUpdate);
        DesactiveLines();
    }

    /// <summary>
    /// Each dodge capsule covers the full beam length with its center at 0.435 of that length, so a
    /// length of 4 puts the center at Y 1.74.
    /// </summary>
    private void ActiveDodgeable()
    {
        int actual = 0;
        foreach (GameObject r in rayosD)
        {
            r.SetActive(true);
            float change = distances[actual];
            r.GetComponent<CapsuleCollider>().height = change;
            r.GetComponent<CapsuleCollider>().center = new Vector3(r.GetComponent<CapsuleCollider>().center.x, change * 0.435f, r.GetComponent<CapsuleCollider>().center.z);
            actual++;
        }
    }

    private void DesactiveDodgeable()
    {
        foreach (GameObject r in rayosD)
        {
            r.GetComponent<CapsuleCollider>().height = 0;
            r.GetComponent<CapsuleCollider>().center = new Vector3(r.GetComponent<CapsuleCollider>().center.x, 0f, r.GetComponent<CapsuleCollider>().center.z);
            r.SetActive(false);
        }
    }

    private void ActiveDamage()
    {
        foreach (GameObject r in rayos)
            r.GetComponent<CapsuleCollider>().enabled = true;
    }

    /// <summary>
    /// Height goes to 0 and the center to the beam's base so the next growth phase starts from
    /// there, then the collider is turned off.
    /// </summary>
    private void DesactiveDamage()
    {
        foreach (GameObject r in rayos)
        {
            r.GetComponent<CapsuleCollider>().height = 0;
            r.GetComponent<CapsuleCollider>().center = new Vector3(r.GetComponent<CapsuleCollider>().center.x, initialLaserScale, r.GetComponent<CapsuleCollider>().center.z);
            r.GetComponent<CapsuleCollider>().enabled = false;
        }
    }

    private void ActiveLines()
    {
        transform.parent.GetComponent<CopyCubeFromAttack>().BlockScale();
        foreach (GameObject r in rayos)
            r.SetActive(true);
    }
    private void DesactiveLines()
    {
        transform.parent.GetComponent<CopyCubeFromAttack>().UnblockScale();
        foreach (GameObject r in rayos)
        {
            r.SetActive(false);
            var linea = r.GetComponent<VolumetricLines.VolumetricLineBehavior>();
            linea.StartPos = new Vector3(linea.StartPos.x, initialLaserScale, linea.StartPos.z);
            linea.LineWidth = initialWidth;
        }
    }

    /// <summary>
    /// The warning shows each line at its full measured length with its width unchanged, and it
    /// blocks the parent's scale copying until DesactiveLinesWarning runs.
    /// </summary>
    private void ActiveLinesWarning()
    {
        transform.parent.GetComponent<CopyCubeFromAttack>().BlockScale();
        int actual = 0;
        foreach (GameObject r in rayos)
        {
            r.SetActive(true);
            var linea = r.GetComponent<VolumetricLines.VolumetricLineBehavior>();
            linea.StartPos = new Vector3(linea.StartPos.x, distances[actual], linea.StartPos.z);
            actual++;
        }
    }
    private void DesactiveLinesWarning()
    {
        transform.parent.GetComponent<CopyCubeFromAttack>().UnblockScale();
        foreach (GameObject r in rayos)
        {
            var linea = r.GetComponent<VolumetricLines.VolumetricLineBehavior>();
            linea.StartPos = new Vector3(linea.StartPos.x, initialLaserScale, linea.StartPos.z);
            r.SetActive(false);
        }
    }

    /// <summary>
    /// Step = (distance - initialLaserScale) / (timeAppearLaser / deltaTime): distance 4, time 0.05
    /// and delta 0.0167 give about 3.2999 / 2.994 ≈ 1.10. The center moves by half the height step,
    /// so the capsule's base stays put. The width step divides by the frame count rounded up: 0.9 /
    /// 3 = 0.3.
    /// </summary>
    private void ActualizarvelAppear()
    {
        int actual = 0;

        foreach (float d in velAppear)
        {
            velAppear[actual] = (distances[actual] - initialLaserScale) / ((timeAppearLaser) / Time.deltaTime);
            velColliderHeigth[actual] = (distances[actual] - initialLaserScale) / ((timeAppearLaser) / Time.deltaTime);
            velColliderCenter[actual] = ((distances[actual] - initialLaserScale) / ((timeAppearLaser) / Time.deltaTime)) * 0.5f;

            actual++;
        }
        velWidth = (finalWidth - initialWidth) / Mathf.Ceil(timeAppearLaser / Time.deltaTime);
    }
    /// <summary>
    /// Length and width steps both divide by the frame count rounded up; 0.05 s at 0.0167 s per
    /// frame gives 3 steps.
    /// </summary>
    private void ActualizarVelDisappear()
    {
        int actual = 0;
        foreach (float d in velDisappear)
        {
            velDisappear[actual] = (distances[actual] - initialLaserScale) / (Mathf.Ceil(timeDisappearLaser / Time.deltaTime));
            actual++;
        }
        velWidth = (finalWidth - initialWidth) / Mathf.Ceil(timeDisappearLaser / Time.deltaTime);
    }

    /// <summary>
    /// Sums all phases; the Awake defaults give 1 + 0.1 + 0.05 + 0.4 + 0.05 + 0.05 = 1.65 s. The
    /// growth and shrink loops can run one frame past their time, so a real attack can last
    /// slightly longer.
    /// </summary>
    public float GetTime()
    {
        return timeWarning + timeCharge + timeAppearLaser + timeStay + timeDisappearLaser + timeDelayUpdate;
    }
    public void ChangeTimeWarning(float value)
    {
        timeWarning = value;
    }
    public void ChangeTimeCharge(float value)
    {
        timeCharge = value;
    }

    public void ChangeTimeAppearLaser(float value)
    {
        timeAppearLaser = value;
    }
    public void ChangeTimeStay(float value)
    {
        timeStay = value;
    }
    public void ChangeTimeDisappearLaser(float value)
    {
        timeDisappearLaser = value;
    }
    public void ChangeTimeDelayUpdate(float value)
    {
        timeDelayUpdate = value;
    }

    /// <summary>
    /// The size values are read again by the step and snap code, so changing them mid-attack
    /// affects the frames that remain.
    /// </summary>
    public void ChangeInitialLaserScale(float value)
    {
        initialLaserScale = value;
    }
    public void ChangeFinalLaserScale(float value)
    {
        finalLaserScale = value;
    }
    public void ChangeInitialWidth(float value)
    {
        initialWidth = value;
    }
    public void ChangeFinalWidth(float value)
    {
        finalWidth = value;
    }
}
