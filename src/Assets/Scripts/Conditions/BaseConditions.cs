/*
 * Base class for components that report a yes/no state through GetCondition.
 */
using UnityEngine;

public abstract class BaseConditions : MonoBehaviour
{
	public abstract bool GetCondition();
	void Start()
	{

	}

	void Update()
	{

	}
}
