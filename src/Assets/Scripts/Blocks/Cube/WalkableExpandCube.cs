/*
 * On Start, makes sure the block has a solid BoxCollider and a kinematic, gravity-free Rigidbody,
 * adding either if absent, so gravity and physics forces never move it but other bodies still
 * collide with it.
 */
using UnityEngine;
 
public class WalkableExpandCube : MonoBehaviour, IWalkable
{
    void Start()
    {
        Collider bc = GetComponent<BoxCollider>();
        if (GetComponent<BoxCollider>() == null)
        {
            bc = gameObject.AddComponent<BoxCollider>();
        }

        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb == null)
        {
            rb = gameObject.AddComponent<Rigidbody>();
        }

        bc.isTrigger = false;
        rb.useGravity = false;        
        rb.isKinematic = true;        
        rb.mass = 5;                 
        rb.drag = 2;              
        rb.angularDrag = 5;             
    }
}
