/*
 * Replaces Rigidbody gravity with its own. On enable it turns the built-in gravity off, and each
 * physics step it adds an acceleration of globalGravity times gravityScale along up, about -19.62
 * at scale 2. globalGravity is static and shared by all instances. The two public methods pause
 * and resume the force.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CustomGravity : MonoBehaviour
{
    private Rigidbody m_rb;
    public static float globalGravity = -9.81f;
    public float gravityScale = 1.0f;

    private bool isGravityEnabled = true;

    void OnEnable()
    {
        m_rb = GetComponent<Rigidbody>();
        m_rb.useGravity = false;
    }

    void FixedUpdate()
    {
        if (!isGravityEnabled)
        {
            return;
        }


        Vector3 gravity = globalGravity * gravityScale * Vector3.up;
        m_rb.AddForce(gravity, ForceMode.Acceleration);
    }

    public void DesactivarGravedad()
    {
        isGravityEnabled = false;
    }

    public void ActivarGravedad()
    {
        isGravityEnabled = true;
    }
}
