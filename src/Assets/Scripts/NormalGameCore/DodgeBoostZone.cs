/*
 * Tracks whether this trigger overlaps a DodgeBoost-tagged collider, which Dodge reads to
 * quadruple dash speed. Leaving any one of those colliders clears the flag.
 */
using UnityEngine;

public class DodgeBoostZone : MonoBehaviour
{
    private bool isInDodgeBoost;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DodgeBoost"))
        {
            isInDodgeBoost = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("DodgeBoost"))
        {
            isInDodgeBoost = false;
        }
    }
    public bool IsInsideDodgeBoost()
    {
        return isInDodgeBoost;
    }

    public bool IsOutsideDodgeBoost()
    {
        return !isInDodgeBoost;
    }
}
