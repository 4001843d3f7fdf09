/*
 * Moves the object along a parabolic arc to a target over jumpDuration, then spawns two crack
 * decals and an optional explosion at the landing point, all sized from child 0's scale. Height is
 * applied to the parent and horizontal position to this object, so the object must have a parent.
 * Jump height and duration can be changed between calls and take effect on the next Attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// script que genera un salto con un enemigo que genera una explosión al caer
// y genera un efecto en el suelo de grietas y de partículas
public class JumpAttackCombined : MonoBehaviour
{
    [Header("Parámetros del Salto")]
    public float jumpHeight = 15f;
    public float jumpDuration = 1.25f;

    [Header("Prefabs de Efectos")]
    public GameObject crack;
    public GameObject crackBlack;
    public GameObject explosionEffect;  // partículas

    public IEnumerator Attack(Vector3 targetPosition)
    {
        Vector3 startPosition = new Vector3(transform.position.x, transform.parent.position.y, transform.position.z);
        float time = 0f;

        while (time <= jumpDuration)
        {
            float t = time / jumpDuration;
            // The landing height is recomputed every frame as the grandparent's Y, or 0 when there
            // is no grandparent.
            targetPosition = new Vector3(targetPosition.x, transform.parent.parent != null ? transform.parent.parent.position.y : 0, targetPosition.z);
            
            Vector3 newPosition = Vector3.Lerp(startPosition, targetPosition, t) + Vector3.up * CalculateJumpHeight(jumpHeight, t);
            
            // Vertical motion goes on the parent and horizontal motion on this object.
            transform.parent.position = new Vector3(transform.parent.position.x, newPosition.y, transform.parent.position.z);
            transform.position = new Vector3(newPosition.x, transform.position.y, newPosition.z);

            time += Time.deltaTime;
            yield return null;
        }
        // The last frame usually stops short of t = 1, so the final position is snapped to the
        // target.
        transform.parent.position = new Vector3(transform.parent.position.x, targetPosition.y, transform.parent.position.z); 
        transform.position = new Vector3(targetPosition.x, transform.position.y, targetPosition.z);       
        Vector3 cubeSize = transform.GetChild(0).transform.localScale;

        GameObject crack_instance = Instantiate(crack, transform.position + -0.085f * Vector3.right, Quaternion.identity);
        // Each decal covers three times the cube's footprint, is flattened to 0.001 high and is
        // detached from any parent.
        crack_instance.transform.localScale = new Vector3(cubeSize.x*3, 0.001f, cubeSize.z*3);
        crack_instance.transform.parent = null;

        GameObject crackBlack_instance = Instantiate(crackBlack, transform.position, Quaternion.identity);
        crackBlack_instance.transform.localScale = new Vector3(cubeSize.x*3, 0.001f, cubeSize.z*3);
        crackBlack_instance.transform.parent = null;

        if (explosionEffect != null)
        {
            // Euler(-90, 0, 0) turns the prefab's local forward axis to point up.
            GameObject explosionInstance = Instantiate(
                explosionEffect,
                transform.position,
                Quaternion.Euler(-90f, 0f, 0f)
            );

            ParticleSystem ps = explosionInstance.GetComponent<ParticleSystem>();
            ParticleSystemRenderer psRenderer = explosionInstance.GetComponent<ParticleSystemRenderer>();

            if (ps != null)
            {
                var emission = ps.emission;
                ParticleSystem.Burst[] bursts = new ParticleSystem.Burst[emission.burstCount];
                emission.GetBursts(bursts);
                if (bursts.Length > 0)
                {
                    // The cast truncates the size first, so x = 2.7 gives 20 * 2 = 40 particles;
                    // the shape radius and particle sizes use the untruncated value.
                    bursts[0].count = 20 * (short)cubeSize.x;
                    emission.SetBursts(bursts);
                }
                var shape = ps.shape;
                shape.radius *= cubeSize.x;

                if (psRenderer != null)
                {
                    psRenderer.minParticleSize *= cubeSize.x;
                    psRenderer.maxParticleSize *= cubeSize.x;
                }
            }

            explosionInstance.transform.parent = null;
        }
    }
    public void ChangeJumpDuration(float value)
    {
        this.jumpDuration = value;
    }
    public void ChangeJumpHeight(float value)
    {
        this.jumpHeight = value;
    }

    private float CalculateJumpHeight(float jumpHeight, float t)
    {
        // This parabola is 0 at t = 0 and t = 1 and peaks at jumpHeight at t = 0.5; with a height
        // of 15, t = 0.25 gives 11.25.
        return -4 * jumpHeight * (t - 0.5f) * (t - 0.5f) + jumpHeight;
    }
}
