/*
 * Fires a projectile on each performed shoot input. The prefab must have loaded, shooting must be
 * allowed, the game must be unpaused, Info must hold bullet data, and one unit of energy must be
 * spendable. The bullet spawns at the shooter's position and rotation, receives the bullet data
 * and effect, and gets a material loaded by the bullet color's enum name. The EnergyController is
 * found by the object name "EnergyManager" plus Info's player number.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Shoot : MonoBehaviour
{
    private GameObject objectBaseToShootPrefab;
    private GameObject energyManagerObject;
    private EnergyController energyManager;
    private bool bulletExist;
    private bool canShoot;

    private PlayerAudioManager audioManager;

    private void Start()
    {
        canShoot = true;
        // When no manager object exists, Start returns here, which also leaves audioManager
        // unassigned.
        energyManagerObject = GameObject.Find("EnergyManager" + transform.GetComponent<Info>().numero.ToString());
        if(energyManagerObject == null)
        {
            return;
        }
        energyManager = energyManagerObject.GetComponent<EnergyController>();
        audioManager = GetComponentInChildren<PlayerAudioManager>();
        if (audioManager == null)
        {
            Debug.LogError("No se encontró PlayerAudioManager en los hijos del jugador.");
        }
    }
    private void Awake() 
    {
        // Loaded once; bulletExist records whether loading succeeded.
        objectBaseToShootPrefab = Resources.Load("Bullets/Data/Bullet") as GameObject;

        if (objectBaseToShootPrefab != null)
        {
            bulletExist = true;
        }
        else
        {
            Debug.LogError("Prefab not found in Resources folder. Make sure it's in the correct location.");
        }
    }

    private void ShootObject()
    {
        if(bulletExist && canShoot && Time.timeScale > 0)
        {
            BulletEffect bulletEffect = gameObject.GetComponent<Info>().GetBulletEffect();
            BulletData bulletData = gameObject.GetComponent<Info>().GetBulletData();
            BulletColor bulletColor = gameObject.GetComponent<Info>().GetBulletColor();

            // Checked before spending energy, so an empty slot costs nothing.
            if(bulletData == null)
            {
                return;
            }

            // If ModifyEnergy(-1) returns false, the shot is aborted with nothing spawned.
            if(!energyManager.ModifyEnergy(-1))
            {
                return;
            }

            audioManager.PlayCommonAudio("Disparo");
            
            GameObject newObjectToShoot = Instantiate(objectBaseToShootPrefab , transform.position, transform.rotation);
            newObjectToShoot.GetComponent<BulletCollider>().bullet = bulletData;
            newObjectToShoot.GetComponent<BulletCollider>().be = bulletEffect;
            string bc = bulletColor.ToString();
            // The material path is "BulletsMaterial/" plus the enum value's name, so
            // BulletColor.ROJO loads "BulletsMaterial/ROJO".
            Material mat = Resources.Load("BulletsMaterial/" + bc) as Material;
            newObjectToShoot.GetComponent<Renderer>().material = mat;

            // A Rigidbody is added only when the prefab lacks one.
            if(newObjectToShoot.GetComponent<Rigidbody>() == null)
            {
                newObjectToShoot.AddComponent<Rigidbody>();
            }

        }
    }

    public void ShootBullet(InputAction.CallbackContext callbackContext)
    {
        if(callbackContext.performed && enabled)
            ShootObject();
    }

    public void CanShoot()
    {
        canShoot = true;
    }
    public void CantShoot()
    {
        canShoot = false;
    }
}
