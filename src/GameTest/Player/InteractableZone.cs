/*
 * Lets the player trigger an Interactable they stand inside by tapping the interact button. A
 * press opens a 0.3 second window during which OnTriggerStay calls Interaction at most once on a
 * collider tagged "Interactable". Releasing the button resets the once-per-press guard.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InteractableZone : MonoBehaviour
{
    private float maxPressDuration = 0.3f; 
    
    private bool interactButton;
    private bool hasInteracted;
    private bool oneTime;
    private float pressTime;
    void Update()
    {
        if (interactButton)
        {
            pressTime += Time.deltaTime;
            // Holding longer than the window closes it, so a long hold cannot interact with
            // objects entered later.
            if (pressTime > maxPressDuration)
            {
                interactButton = false;
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Interactable") && !hasInteracted && interactButton)
        {
            if(other.GetComponent<Interactable>() != null && !oneTime)
            {
                // Set before calling Interaction, so other overlapping colliders are skipped for
                // the rest of this press.
                oneTime = true;
                other.GetComponent<Interactable>().Interaction(this.gameObject);
            }
        }
        
    }

    public void Interact(InputAction.CallbackContext callbackContext)
    {
        if (callbackContext.started && enabled && !hasInteracted)
        {
            interactButton = true;
            pressTime = 0;
        }
        if (callbackContext.canceled)
        {
            oneTime = false;
            interactButton = false;
        }
    }

    public void CantInteract()
    {
        hasInteracted = true;
        interactButton = false;
    }

    public void CanInteract()
    {
        hasInteracted = false;
    }
}
