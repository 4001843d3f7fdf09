/*
 * Condition that turns true once every entry in enemies is null or destroyed, checked each frame;
 * re-enabling resets it to false.
 */
using UnityEngine;

public class ConditionMuerteCubitos : BaseConditions
{
	bool condition= false;
	public GameObject[] enemies;
	private void OnEnable() {
		condition=false;
	}
	private void Update()
	{
		ActivateCondition();
	}
	private void ActivateCondition()
    {
		// An empty enemies array makes the condition true on the first frame.
		foreach (var enemy in enemies)
		{
			if (enemy != null)
			{
				return; 
			}
		}

		condition = true;


	}
	public override bool GetCondition()
	{
		return condition;
	}
	
}
