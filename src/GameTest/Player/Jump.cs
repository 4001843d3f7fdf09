/*
 * Makes a fixed two-unit vertical jump. OnJump requires a performed input, the canJump flag, no
 * jump in progress, ground below and an unpaused game. StartJump then disables CustomGravity,
 * raises the object in equal fixed steps, snaps it to the peak, holds it briefly and re-enables
 * gravity. Ground is detected by a downward box cast that must hit an IWalkable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class Jump : MonoBehaviour
{
    public BlockActions blockAction;
    private float rayDistance;
    private float timeJumpUp;
    private float timeWaitInAir;
    private bool canJump;
    private bool inJump;
    private Vector3 boxCastHalfExtents;
    private float initialJumpY;
    private PlayerAudioManager audioManager;
    public void Start()
    {
        canJump = true;
        // Times are in seconds. rayDistance is the box cast length and boxCastHalfExtents is its
        // half size.
        timeJumpUp = 0.185f;
        timeWaitInAir = 0.05f;
        rayDistance = 0.55f;
        boxCastHalfExtents = new Vector3(0.3f, 0.1f, 0.3f);
        audioManager = GetComponentInChildren<PlayerAudioManager>();
        if (audioManager == null)
        {
            Debug.LogError("No se encontró PlayerAudioManager en los hijos del jugador.");
        }
    }

    public void OnJump(InputAction.CallbackContext callbackContext)
    {
        if (callbackContext.performed && canJump && !inJump && IsGrounded() && Time.timeScale > 0)
        {
            DoJump();
        }
    }

    public void DoJump()
    {
        audioManager.PlayCommonAudio("Salto");
        StartCoroutine(StartJump());
    }

    IEnumerator StartJump()
    {
        inJump = true;
        // Gravity is off during the climb so it does not interfere with the manual position steps.
        // It stays off until the hover ends.
        GetComponent<CustomGravity>().enabled = false;
        initialJumpY = transform.position.y;

        float heightOriginal = initialJumpY;
        float heightJump = transform.position.y + 2;
        float t = 0;
        while(t <= timeJumpUp)
        {
            // Splits the 2-unit climb across the fixed steps. For example, timeJumpUp 0.185 with
            // fixedDeltaTime 0.02 gives Ceil(9.25) = 10 steps of 0.2 units.
            float totalStep = (heightJump-heightOriginal)/Mathf.Ceil(timeJumpUp / Time.fixedDeltaTime);
            t += Time.fixedDeltaTime;
            transform.position += Vector3.up * totalStep;

            yield return new WaitForFixedUpdate();
        }
        // Snaps to the exact peak, since the stepped loop can run one step more than the step
        // count.
        transform.position = new Vector3(transform.position.x, heightJump, transform.position.z);

        yield return new WaitForSeconds(timeWaitInAir);

        GetComponent<CustomGravity>().enabled = true;
        inJump = false;
    }

    bool IsGrounded()
    {
        RaycastHit hit;
        // The cast starts at the object's centre. Only a hit carrying an IWalkable component
        // counts as ground.
        if(Physics.BoxCast(transform.position, boxCastHalfExtents, Vector3.down, out hit, Quaternion.identity, rayDistance))
        {
            if(hit.transform.GetComponent<IWalkable>() != null)
            {
                return true;
            }
        }
        return false;
        
    }

    public void OnDrawGizmos()
    {
        if(!Application.isPlaying)
            return;
        

        Gizmos.color = Color.yellow;
        // Drawn at the end of the cast distance, with full size equal to twice the half extents.
        Gizmos.DrawWireCube(transform.position + Vector3.down * rayDistance , boxCastHalfExtents * 2);
    }

    public void CanJump()
    {
        canJump = true;
    }
    public void CantJump()
    {
        canJump = false;
    }
    public bool IsInAir()
    {
        return !IsGrounded();
    }
}
