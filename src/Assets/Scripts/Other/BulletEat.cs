/*
 * Lets a player, through a child trigger, eat the nearest BulletC-tagged bullet and later throw a
 * bullet that has been registered with it. Eating needs a press, a release since the previous
 * action and the canEat permit. After eating, canEat stays off until CanEat is called from
 * outside. Throwing needs a subscribed bullet, and BulletIsInside must have been called since the
 * last throw. Both actions clear releaseKey, so the button must be let go before the next eat.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class BulletEat : MonoBehaviour
{
    private GameObject bulletToThrow;
    private bool buttonPressed;
    private bool inside;
    /// <summary>
    /// Set by any non-performed callback of the press action, and cleared after eating or throwing.
    /// </summary>
    private bool releaseKey;

    private bool canEat;

    private PlayerAudioManager audioManager;

    private void Start()
    {
        releaseKey = true;
        canEat = true;
        audioManager = transform.parent.GetComponentInChildren<PlayerAudioManager>();

        if (audioManager == null)
        {
            Debug.LogError("No se encontró PlayerAudioManager en los hijos del jugador.");
        }
    }



    public void SuscribeBulletToThrow(GameObject bullet)
    {
        bulletToThrow = bullet;
    }

    public void OnThrowFunctionHold(InputAction.CallbackContext context)
    {

        // inside is cleared here, so each BulletIsInside call allows one throw.
        if (context.performed && bulletToThrow != null && inside)
        {
            inside = false;
            releaseKey = false;
            audioManager.PlayCommonAudio("Throw");
            bulletToThrow.GetComponentInChildren<PickableBullet>().LaunchAway(this.gameObject);
        }

    }
    public void OnThrowFunctionPress(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            buttonPressed = true;
        }
        else
        {
            buttonPressed = false;
            releaseKey = true;
        }


    }

    private List<GameObject> bulletsInTrigger = new List<GameObject>();
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "BulletC")
        {
            if (!bulletsInTrigger.Contains(other.gameObject))
            {
                bulletsInTrigger.Add(other.gameObject);
            }

            // Checked only during a BulletC trigger stay, so a button held since release can still
            // eat a bullet that enters later.
            if (buttonPressed && releaseKey && canEat)
            {
                GameObject nearestBullet = FindNearestBullet();
                if (nearestBullet != null)
                {
                    // The tagged collider sits on a child of the object that carries
                    // PickableBullet.
                    var pickableBullet = nearestBullet.transform.parent.GetComponent<PickableBullet>();
                    if (pickableBullet != null && !pickableBullet.isInsidePlayer)
                    {
                        buttonPressed = false;
                        releaseKey = false;
                        canEat = false;
                        pickableBullet.EatBullet(this.gameObject);
                        audioManager.PlayCommonAudio("PickUp");

                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear scan that keeps the first bullet at the smallest distance. Returns null if nothing
    /// remains after pruning.
    /// </summary>
    private GameObject FindNearestBullet()
    {
        GameObject nearestBullet = null;
        float nearestDistance = float.MaxValue;
        bulletsInTrigger.RemoveAll(bullet => bullet == null || !bullet.activeInHierarchy); // destruida o desactivada dentro del trigger: no llega OnTriggerExit

        foreach (var bullet in bulletsInTrigger)
        {
            float distance = Vector3.Distance(transform.position, bullet.transform.position);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearestBullet = bullet;
            }
        }

        return nearestBullet;
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "BulletC")
        {
            bulletsInTrigger.Remove(other.gameObject);
        }
    }

    public GameObject GetBulletToThrow()
    {
        return bulletToThrow;
    }

    public void BulletIsInside()
    {
        inside = true;
    }

    public void CanEat()
    {
        canEat = true;
    }
    public void CantEat()
    {
        canEat = false;
    }
}
