/*
 * Moves a cube along one axis when its health changes and tints it by its axis type. On Start it
 * loads the material matching currentTypeCube from Resources, passes it to the GeneralColor found
 * in its parents, and records the starting health. CheckHealthChange increments a shared counter
 * on the GraphicableModifyList three transforms up. After 0.1 s the cube moves and takes damage
 * only if that counter has reached the list's HPManager count; otherwise it shows a warning and
 * clears the counter. ResetPosition moves the cube back and restores the recorded health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GraphicableModify : Graphicable
{
    protected override void Start()
    {
        base.Start();

        Material selectedMaterial = null;

        switch (currentTypeCube)
        {
            case TypeCube.XCUBE:
                selectedMaterial = Resources.Load<Material>("BulletsC/XAXIS");
                break;
            case TypeCube.YCUBE:
                selectedMaterial = Resources.Load<Material>("BulletsC/YAXIS");
                break;
            case TypeCube.ZCUBE:
                selectedMaterial = Resources.Load<Material>("BulletsC/ZAXIS");
                break;
            case TypeCube.NORMALCUBE:
                selectedMaterial = Resources.Load<Material>("BulletsC/NORMAL");
                break;
        }

        if (selectedMaterial != null)
        {
            transform.GetComponentInParent<GeneralColor>().ApplyColor(selectedMaterial, selectedMaterial);
        }
        // Captured once at start, so ResetPosition restores this health and not the health at the
        // moment of the reset.
        initialHealthAtRestart = hpManager.Health;
    }

    public enum TypeCube
    {
        XCUBE,
        YCUBE,
        ZCUBE,
        NORMALCUBE
    }

    /// <summary>
    /// True only while DelayedApplyDamage is calling ApplyDamage, and set back to false right after
    /// that call.
    /// </summary>
    public bool CanPassHpManager;
    private float initialHealthAtRestart;
    public TypeCube currentTypeCube;

    /// <summary>
    /// Only the parent's local coordinate on the effect's axis changes, to finalHealth * movFactor.
    /// With movFactor 0.5 and finalHealth 4 under XAXIS, the parent goes to x = 2. NORMAL keeps the
    /// position but still records finalHealth in numbers.w.
    /// </summary>
    public override void Move(float initialHealth, float finalHealth, BulletEffect bulletEffect)
    {
        Vector3 targetPosition = transform.parent.localPosition;
        Material selectedMaterial = null;

        switch (bulletEffect)
        {
            case BulletEffect.XAXIS:
                targetPosition = new Vector3(finalHealth * movFactor, transform.parent.localPosition.y, transform.parent.localPosition.z);
                numbers.x = finalHealth;
                selectedMaterial = Resources.Load<Material>("BulletsC/XAXIS");
                break;
            case BulletEffect.YAXIS:
                numbers.y = initialHealthPosition.y;
                targetPosition = new Vector3(transform.parent.localPosition.x, finalHealth * movFactor, transform.parent.localPosition.z);
                numbers.y = finalHealth;
                selectedMaterial = Resources.Load<Material>("BulletsC/YAXIS");
                break;
            case BulletEffect.ZAXIS:
                numbers.z = initialHealthPosition.z;
                targetPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, finalHealth * movFactor);
                numbers.z = finalHealth;
                selectedMaterial = Resources.Load<Material>("BulletsC/ZAXIS");
                break;
            case BulletEffect.NORMAL:
                numbers.w = finalHealth;
                selectedMaterial = Resources.Load<Material>("BulletsC/NORMAL");
                break;
        }

        if (selectedMaterial != null)
        {
            transform.GetComponentInParent<GeneralColor>().ApplyColor(selectedMaterial, selectedMaterial);
        }

        // The move is handed to EnqueueCoroutine rather than started directly; for NORMAL the
        // target is the current position.
        EnqueueCoroutine(SmoothMove(targetPosition, timeMov));
    }


    public override void ChangeType(BulletEffect bulletEffect)
    {
    }

    public void CheckHealthChange(float tempHealth, float initialHealth, BulletData bullet)
    {
        // The list must sit exactly three transforms above this object; otherwise a warning is
        // logged and nothing changes.
        GraphicableModifyList parentList = transform.parent.parent.parent.GetComponent<GraphicableModifyList>();
        if (parentList == null)
        {
            Debug.LogWarning("No se encontró GraphicableModifyList en el padre 3 niveles arriba.");
            return;
        }

        // Mathf.Approximately keeps float noise from counting as a change. Equal health neither
        // increments the counter nor schedules damage.
        if (!Mathf.Approximately(tempHealth, initialHealth))
        {

            parentList.IncrementCounter();
            float contadorActual = parentList.GetCounter();

            // The counter value at this moment is passed along so the delayed call can tell
            // whether it was the call that completed the count.
            StartCoroutine(DelayedApplyDamage(parentList, bullet, initialHealth, tempHealth, contadorActual));
        }
    }

    private IEnumerator DelayedApplyDamage(GraphicableModifyList parentList, BulletData bullet, float initialHealth, float finalHealth, float contadorAportado)
    {
        // The delay gives other cubes in the same list time to add their own increments before the
        // counter is compared.
        yield return new WaitForSeconds(0.1f);
        if (parentList != null && hpManager != null)
        {
            // With three HPManagers in the list, the hit applies only if all three reported a
            // change (counter 3 >= 3). If only two did, each of them shows the warning and resets
            // the counter.
            if (parentList.GetCounter() >= parentList.hpManagers.Count)
            {
                CanPassHpManager = true;
                // The axis comes from the cube's own type, not from the bullet, so an XCUBE always
                // moves along x.
                Move(initialHealth, finalHealth, currentTypeCube == TypeCube.XCUBE ? BulletEffect.XAXIS : currentTypeCube == TypeCube.YCUBE ? BulletEffect.YAXIS : currentTypeCube == TypeCube.ZCUBE ? BulletEffect.ZAXIS : BulletEffect.NORMAL);
                hpManager.ApplyDamage(bullet);
                CanPassHpManager = false;
                // Only the call whose captured value reached the total clears the counter. Calls
                // that resume before it still see the full count.
                if (contadorAportado >= parentList.hpManagers.Count)
                {
                    parentList.ResetCounter();
                }
            }
            else
            {
                // Any shortfall also clears the counter, which discards the partial count.
                hpManager.ShowWarning("Sin efecto");
                parentList.ResetCounter();
            }
        }
    }

    public override void ResetPosition()
    {
        EnqueueCoroutine(SmoothMove(initialHealthPosition, timeMov));
        // Looks up the HPManager on this same GameObject. If there is none, only the position is
        // reset.
        HPManager hpManager = GetComponent<HPManager>();
        if (hpManager != null)
        {
            hpManager.Health = initialHealthAtRestart;
        }
    }
}
