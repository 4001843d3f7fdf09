/*
 * Animates a press pad by scaling its parent's height and reports touch, hold, press and release
 * to an IButton on the grandparent. When a Player-tagged collider enters, a 0.4 second lerp runs
 * from the current scale down to height 0.1. When the last one leaves, a lerp runs back up to
 * height 3. Update fires the press once when the height drops below 0.15 and the release when it
 * climbs past 1 again.
 */
using UnityEngine;

public class PressButton : MonoBehaviour
{
	private Vector3 minScale;
	private Vector3 maxScale;
	private float elapsedTime = 0f;
	private Vector3 targetScale;
	private Vector3 initialScale;
	private bool canActivate;
	private bool hasTouched;
	private Collider playerInside;
	private int playersInside;
	private void Start()
	{
		// Both targets keep the parent's x and z from Start, so only the height changes.
		minScale = new Vector3(transform.parent.localScale.x, 0.1f, transform.parent.localScale.z);
		maxScale = new Vector3(transform.parent.localScale.x, 3f, transform.parent.localScale.z);
		targetScale = maxScale;
		initialScale = transform.parent.localScale;
		canActivate = true;
		hasTouched = false;
	}

	private void Update()
	{
		if (elapsedTime <= 1f)
		{
			// The factor 2.5 makes a full lerp take 0.4 seconds; Lerp clamps the final overshoot,
			// so the scale lands exactly on the target.
			elapsedTime += Time.deltaTime * 2.5f;
			transform.parent.localScale = Vector3.Lerp(initialScale, targetScale, elapsedTime);
		}
		// canActivate blocks repeated presses until the pad has risen above height 1.
		if (transform.parent.localScale.y < 0.15 && canActivate)
		{
			TriggerEffect();
			canActivate = false;
		}
		if (transform.parent.localScale.y > 1f && !canActivate)
		{
			canActivate = true;
			if (transform.parent.localScale.y > 0.9f)
			{
				TriggerEffectExit();
			}
		}
		// A tracked player that is deactivated while inside is handled by calling OnTriggerExit
		// directly.
		if (playerInside != null && !playerInside.gameObject.activeInHierarchy)
		{
			ForceExit();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			// Only the latest entrant is kept in playerInside, while the count covers all of them.
			playersInside++;
			playerInside = other;
			initialScale = transform.parent.localScale;
			elapsedTime = 0f;
			targetScale = minScale;
			if (!hasTouched)
			{
				TriggerTouch();
				hasTouched = true;
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			TriggerPress();
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			if (other == playerInside)
			{
				playerInside = null;
			}
			// Clamped so an unmatched exit cannot push the count below zero.
			playersInside = Mathf.Max(0, playersInside - 1);
			if (playersInside == 0)
			{
				DoExit();
			}
		}
	}

	private void ForceExit()
	{
		if (playerInside != null)
		{
			OnTriggerExit(playerInside);
			playerInside = null;
		}
	}

	private void DoExit()
	{
		initialScale = transform.parent.localScale;
		elapsedTime = 0f;
		targetScale = maxScale;
		hasTouched = false;
		playerInside = null;
		if (transform.parent.localScale.y > 0.9f)
		{
			TriggerEffectExit();
		}
	}

	private void TriggerEffect()
	{
		IButton buttonComponent = GetButtonComponent();
		if (buttonComponent != null)
		{
			buttonComponent.OnButtonPressed();
		}
	}

	private void TriggerEffectExit()
	{
		IButton buttonComponent = GetButtonComponent();
		if (buttonComponent != null)
		{
			buttonComponent.OnButtonExit();
		}
	}

	private void TriggerTouch()
	{
		IButton buttonComponent = GetButtonComponent();
		if (buttonComponent != null)
		{
			buttonComponent.OnButtonTouch();
		}
	}

	private void TriggerPress()
	{
		IButton buttonComponent = GetButtonComponent();
		if (buttonComponent != null)
		{
			buttonComponent.OnButtonPress();
		}
	}

	private IButton GetButtonComponent()
	{
		// The IButton is looked up two levels up: this pad, its scaled parent, then the button
		// root.
		Transform buttonRoot = transform.parent?.parent;
		if (buttonRoot != null)
		{
			return buttonRoot.GetComponent<IButton>();
		}
		return null;
	}
}
