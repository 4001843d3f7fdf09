/*
 * At start, ensures the object has a solid BoxCollider and a Rigidbody that is kinematic,
 * gravity-free and has fixed mass and drag values, so forces do not move it.
 */
using UnityEngine;

public class WalkableGraphicCube : MonoBehaviour, IWalkable
{
    private void Start()
    {
        Collider col = GetComponent<BoxCollider>();
        if (GetComponent<BoxCollider>() == null)
        {
            col = gameObject.AddComponent<BoxCollider>();
        }
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb == null)
        {
            rb = gameObject.AddComponent<Rigidbody>();
        }
        col.isTrigger = false;
        rb.useGravity = false;
        rb.isKinematic = true;
        rb.mass = 5f;
        rb.drag = 2f;
        rb.angularDrag = 5f;
    }
}
