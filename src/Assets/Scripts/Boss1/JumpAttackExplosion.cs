using System.Collections;
using UnityEngine;

/// <summary>
/// Same parabolic jump as JumpAttack, but landing spawns an explosion whose particle count and size
/// follow the cube's scale.
/// </summary>
public class JumpAttackExplosion : MonoBehaviour
{
    public GameObject ExplosionEffect;
    public float jumpHeight = 15f;
    public float jumpDuration = 1.25f;

    public IEnumerator Attack(Vector3 targetPosition)
    {
        // Posición inicial del cubo
        Vector3 startPosition = new Vector3(transform.position.x, transform.parent.position.y, transform.position.z);
        // The start height comes from the parent, which receives the vertical part of the arc.
        float time = 0;

        // Loop para interpolar la posición del cubo
        while (time <= jumpDuration)
        {
            // jumpDuration must be positive. At 0 the first frame divides 0 by 0.
            float t = time / jumpDuration;
            //Miramos si el objectivo cambia de altura para que el salto siempre dé a su altura
            targetPosition = new Vector3(targetPosition.x, transform.parent.parent != null ? transform.parent.parent.position.y : 0, targetPosition.z);
            Vector3 currentPosition = Vector3.Lerp(startPosition, targetPosition, t);
            // The arc adds 0 at both ends and jumpHeight at t=0.5. With 15, t=0.75 adds 11.25.
            currentPosition += Vector3.up * CalculateJumpHeight(jumpHeight, t);

            // Actualiza solo la posición del cubo
            transform.parent.position = new Vector3(transform.parent.position.x, currentPosition.y, transform.parent.position.z);
            transform.position = new Vector3(currentPosition.x, transform.position.y, currentPosition.z);

            time += Time.deltaTime;
            yield return null;
        }

        // Asegurar que el cubo llegue a la posición final exacta
        transform.parent.position = new Vector3(transform.parent.position.x, targetPosition.y, transform.parent.position.z);
        transform.position = new Vector3(targetPosition.x, transform.position.y, targetPosition.z);

        // Only the first child's X scale drives the explosion size.
        Vector3 scale = transform.GetChild(0).transform.localScale;
        // A -90° X rotation turns the effect's local Z axis straight up.
        GameObject explosion = Instantiate(ExplosionEffect, transform.position, Quaternion.Euler(-90f, 0f, 0f));

        ParticleSystem ex = explosion.GetComponent<ParticleSystem>();
        ParticleSystemRenderer exR = explosion.GetComponent<ParticleSystemRenderer>();

        // Accede a los módulos del sistema de partículas
        if (ex != null)
        { 
            // The particle module structs write straight through to the system, so nothing has to
            // be assigned back.
            var emission = ex.emission;

            var bursts = new ParticleSystem.Burst[emission.burstCount];
            emission.GetBursts(bursts);

            if (bursts.Length > 0)
            {
                // The cast truncates toward zero. A scale of 2.7 gives 40 particles, and any scale
                // below 1 gives 0. Only the first burst changes.
                bursts[0].count = 20 * ((short)scale.x);
                emission.SetBursts(bursts);
            }
            var shape = ex.shape;
            // The radius and both particle size limits scale linearly with scale.x.
            shape.radius *= scale.x;
            exR.minParticleSize *= scale.x;
            exR.maxParticleSize *= scale.x;

        }

        explosion.transform.parent = null;
    }

    public void ChangeJumpDuration(float value)
    {
        jumpDuration = value;
    }
    public void ChangeJumpHeight(float value)
    {
        jumpHeight = value;
    }


    // Función para calcular la curva parabólica
    private float CalculateJumpHeight(float jumpHeight, float t)
    {
        // Crear un arco parabólico basado en el tiempo (t)
        return -4 * jumpHeight * (t - 0.5f) * (t - 0.5f) + jumpHeight;
    }
}
