/*
 * Condition that latches true when a Player-tagged collider enters this trigger; nothing in the
 * class sets it back to false.
 */
using UnityEngine;

public class ConditionZone : BaseConditions
{
    
    bool condition;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            condition = true;
        }
    }

    public override bool GetCondition()
    {
        return condition;
    }


}
