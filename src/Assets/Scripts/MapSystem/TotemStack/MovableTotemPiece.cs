/*
 * A totem piece that can be knocked out of its stack. Start gives it a solid kinematic collider
 * and body, takes mass, drag, angular drag and rotation locks from the parent TotemStack when they
 * are set, and stores its grandparent slot and the stack above it. A dodging player's touch, or
 * the stack's Aux, calls dislodgeObject. That call tells the stack to close the gap, detaches the
 * slot, enables physics and pushes the piece. It also ignores collisions with the remaining stack
 * and the player for half a second.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovableTotemPiece : MonoBehaviour, IMovable
{
    GameObject parentVectorPart;
    GameObject parentVector;
    private Collider playerCollider;
    public void Start()
    {
        Collider col = GetComponent<BoxCollider>();
        if (GetComponent<BoxCollider>() == null)
        {
            col = gameObject.AddComponent<BoxCollider>();
        }
        Rigidbody rb = GetComponent<Rigidbody>();
        if(rb == null)
        {
            rb = gameObject.AddComponent<Rigidbody>();
        }
        TotemStack totem = GetComponentInParent<TotemStack>();
        col.isTrigger = false;
        rb.useGravity = false;
        rb.isKinematic = true;
        // A zero in the stack's field means the value is unset, so the defaults 5, 2 and 5 apply.
        rb.mass = totem != null && totem.masa != 0 ? totem.masa : 5f;
        rb.drag = totem != null && totem.drag != 0 ? totem.drag : 2f;
        rb.angularDrag = totem != null && totem.angularDrag != 0 ? totem.angularDrag : 5f;

        if (totem != null && totem.freezeBooleans != Vector3.zero)
        {
            RigidbodyConstraints constraints = RigidbodyConstraints.None;
            // Each component of freezeBooleans acts as a flag, and only exactly 1 freezes that
            // rotation axis. (1, 0, 1) freezes X and Z. An all-zero vector leaves the constraints
            // untouched.
            if (totem.freezeBooleans.x == 1f)
            {
                constraints |= RigidbodyConstraints.FreezeRotationX;
            }
            if (totem.freezeBooleans.y == 1f)
            {
                constraints |= RigidbodyConstraints.FreezeRotationY;
            }
            if (totem.freezeBooleans.z == 1f)
            {
                constraints |= RigidbodyConstraints.FreezeRotationZ;
            }
            rb.constraints = constraints;
        }
        transform.tag = "Untagged";
        // Assumes the hierarchy stack > slot named by index > child > this piece.
        parentVectorPart = transform.parent.parent.gameObject;
        parentVector = transform.parent.parent.parent.gameObject;
    }

    private void OnCollisionStay(Collision collision)
    {

        // Any Player-tagged object touching this piece must carry BlockActions, and it counts only
        // while dodging.
        if (collision.collider.CompareTag("Player") && collision.transform.GetComponent<BlockActions>().isDodging())
        {
            playerCollider = collision.collider;
            Vector2 impactDirection = collision.transform.GetComponent<BlockActions>().normalizedDirectionDodge();
            // The 2D dodge direction maps x to world x and y to world z.
            Vector3 entryPos = new Vector3(impactDirection.x, 0, impactDirection.y);
            dislodgeObject(entryPos);
        }
    }

    public void dislodgeObject(Vector3 entryPos)
    {
        // After detachment the slot has no parent, so later calls do nothing.
        if (parentVectorPart.transform.parent != null)
        {
            int i = 0;
            // Slot names are stack indices. If the name does not parse, i stays 0.
            int.TryParse(parentVectorPart.name, out i);
            // Must run before SetParent(null), because the stack is found through the slot's
            // parent.
            parentVectorPart.transform.parent.GetComponent<TotemStack>().Fall(i);
            parentVectorPart.name = "IndependentTotemPart";
            parentVectorPart.transform.SetParent(null);

            Rigidbody rb = GetComponent<Rigidbody>();
            rb.useGravity = true;
            rb.isKinematic = false;
            // Collisions are ignored before the push so the piece does not catch on neighbours or
            // the player while leaving.
            IgnoreAllCollisions();
            // VelocityChange ignores mass, so a unit direction gives 20 units/s at once.
            // Vector3.zero, as sent by Aux, makes the piece just drop.
            rb.AddForce(entryPos * 20f, ForceMode.VelocityChange);

            StartCoroutine(RestoreCollisions());
        }
    }

    private void IgnoreAllCollisions()
    {
        Collider myCollider = GetComponent<Collider>();
        ignoredColliders.Clear();

        Transform grandParent = parentVector.transform;
        int childCount = grandParent.childCount;

        // Walks the slots still under the stack, which no longer include this piece's own slot.
        // Each slot must have child 0 of child 0, or GetChild throws.
        for (int i = 0; i < childCount; i++)
        {
            Transform levelChild = grandParent.GetChild(i);
            Transform childWithChild = levelChild.GetChild(0);
            Transform totemWithColliders = childWithChild.GetChild(0); // contiene colliders

            Collider[] colliders = totemWithColliders.GetComponentsInChildren<Collider>();

            foreach (Collider col in colliders)
            {
                if (col != null && col != playerCollider && col != myCollider)
                {
                    Physics.IgnoreCollision(myCollider, col);
                    ignoredColliders.Add(col);
                }
            }
        }
        // playerCollider is set only by a dodging contact, so a stack-triggered dislodge skips
        // this unless a player touched the piece earlier.
        if (playerCollider != null)
        {
            Physics.IgnoreCollision(myCollider, playerCollider);
            ignoredColliders.Add(playerCollider);
        }
    }

    private List<Collider> ignoredColliders = new List<Collider>();

    private System.Collections.IEnumerator RestoreCollisions()
    {
        // After 0.5 s, every ignored pair is restored so the loose piece collides normally again.
        yield return new WaitForSeconds(0.5f);
        Collider myCollider = GetComponent<Collider>();

        foreach (Collider col in ignoredColliders)
        { 
            Physics.IgnoreCollision(myCollider, col, false);
        }
        ignoredColliders.Clear();
    }
}
