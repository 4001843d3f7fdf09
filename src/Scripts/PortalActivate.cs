/*
 * Shows the portal child once the condition holds, or right away when no condition is set, placing
 * it at positionIni raised by 0.01 on y.
 */
using UnityEngine;

public class PortalActivate : MonoBehaviour
{
    public BaseConditions condition;

    public Vector3 positionIni;

    // Update is called once per frame
    void Update()
    {
        if (condition != null)
        {
            if (condition.GetCondition())
            {
                // Update runs every frame, so while the condition holds a new two-second Invoke is
                // queued each frame.
                Invoke("ActivarPortal", 2f);

            }
        } else
        {
            Invoke("ActivarPortal", 0f);
        }
    }

    void ActivarPortal()
    {
        transform.GetChild(0).position = new Vector3(positionIni.x, positionIni.y+0.01f, positionIni.z);
        transform.GetChild(0).gameObject.SetActive(true);
    }
}
