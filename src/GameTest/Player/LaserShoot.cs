/*
 * Charges and fires a laser. Pressing the charge input spawns a laser object as a child of the
 * shooter, and holding grows its particle effect. Releasing fires a beam whose length is
 * proportional to the charge time. LaserShootCoroutine runs the whole sequence and blocks other
 * actions through BlockActions while firing. StartAttack animates the beam's appearance, hold and
 * disappearance while stretching its CapsuleCollider to match. isPressed is how the input callback
 * tells the coroutine that the button was released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class LaserShoot : MonoBehaviour
{
    #region VARIABLES
    /// <summary>
    /// Collapsed beam length; the beam grows from this value to distance and shrinks back to it.
    /// </summary>
    public float initialLaserScale = 0.0001f;
    /// <summary>
    /// Beam length at full charge. The actual length is maxDistance times the fraction of
    /// timeMaxCharge reached.
    /// </summary>
    public float maxDistance = 20.0f;
    public float initialWidth = 0.1f;
    public float finalWidth = 1.5f;

    /// <summary>
    /// Durations in seconds, used by StartAttack in this order: appear, stay, disappear, then a
    /// final delay.
    /// </summary>
    public float timeAppearLaser = 0.0005f;
    public float timeStay = 0.35f;
    public float timeDisappearLaser = 0.05f;
    public float timeDelayUpdate = 0.05f;
    /// <summary>
    /// Seconds of holding needed for full power. velChargeEffect is how much the particles' radial
    /// multiplier rises per second while charging.
    /// </summary>
    public float timeMaxCharge = 3;
    public float velChargeEffect = 2;
    #endregion
    private BlockActions blockActions;
    private GameObject objectBaseToShootPrefab;
    private GameObject laserBullet;
    private bool bulletExist;
    private bool canShoot;
    private bool beginShoot;
    private bool isPressed;
    private bool isLaserShooting;
    private float distance;
    private float velAppear;
    private float velColliderCenter;
    private float velColliderHeigth;
    private float velWidth;
    private float velDisappear;
    private PlayerAudioManager audioManager;
    private bool inLaserProcess;
    private void Start()
    {
        canShoot = true;
        audioManager = GetComponentInChildren<PlayerAudioManager>();
        if (audioManager == null)
        {
            Debug.LogError("No se encontró PlayerAudioManager en los hijos del jugador.");
        }
    }
    private void Awake() 
    {
        objectBaseToShootPrefab = Resources.Load("Bullets/Data/LaserBullet") as GameObject; //Cargar modelo de bala de laser
        if (objectBaseToShootPrefab != null)
        {
            bulletExist = true;
        }
        else
        {
            Debug.LogError("Prefab not found in Resources folder. Make sure it's in the correct location.");
        }
        blockActions = GetComponent<BlockActions>();
    }

    /// <summary>
    /// A performed input starts a shot unless one is pending, and a cancel sets isPressed to end
    /// the charge loop. isPressed is cleared only when the coroutine finishes or rejects, so a
    /// second charge cannot start before then.
    /// </summary>
    public void OnShootCharge(InputAction.CallbackContext context)
    {
        if(context.performed && !isPressed && !beginShoot)
        {
            beginShoot = true;
            StartLaserShoot();
        }
        if(context.canceled && beginShoot)
        {
            isPressed = true;
            beginShoot = false;
        }
    }

    /// <summary>
    /// With no bullet data nothing is spawned, and the pending flag is cleared so the next press
    /// can try again.
    /// </summary>
    public void StartLaserShoot()
    {
        if(gameObject.GetComponent<Info>().GetBulletData() == null)
        {
            beginShoot = false;
            return;
        }
        StartCoroutine("LaserShootCoroutine");
    }

    IEnumerator LaserShootCoroutine()
    {
        // If the prefab failed to load or shooting is blocked, both input flags are reset so later
        // presses are accepted.
        if(bulletExist && canShoot)
        {
            inLaserProcess = true;
            Debug.Log("Comienza disparo laser");
            audioManager.PlayCommonAudio("Charge");
            blockActions.CantShoot();
            // Spawned one unit in front of the object, oriented from the first child's rotation
            // plus 90 degrees about Z.
            Vector3 positionObject = transform.position + transform.forward;
            Quaternion rotationObject = transform.GetChild(0).rotation * Quaternion.Euler(0, 0, 90);

            laserBullet = Instantiate(objectBaseToShootPrefab , positionObject, rotationObject);
            BulletEffect be = gameObject.GetComponent<Info>().GetBulletEffect();
            laserBullet.GetComponent<BulletLaserCollider>().be = be;

            BulletColor bc = gameObject.GetComponent<Info>().GetBulletColor();
            Color bseColor = Color.white;
            // Maps the enum to a line color; any value not listed stays white.
            switch(bc)
            {
                case BulletColor.AZUL:
                    bseColor = Color.blue;
                    break;
                case BulletColor.ROJO:
                    bseColor = Color.red;
                    break;
                case BulletColor.VERDE:
                    bseColor = Color.green;
                    break;
                case BulletColor.AMARILLO:
                    bseColor = Color.yellow;
                    break;
                case BulletColor.MORADO:
                    bseColor = new Color(0.5f, 0, 0.5f, 1);
                    break;
                case BulletColor.CELESTE:
                    bseColor = new Color(0.678f, 0.847f, 0.902f, 1);
                    break;
                case BulletColor.NEGRO:
                    bseColor = Color.black;
                    break;
                case BulletColor.BLANCO:
                    bseColor = Color.white;
                    break;
            }

            laserBullet.GetComponent<VolumetricLines.VolumetricLineBehavior>().LineColor = bseColor;
            // Parented to the shooter so it follows movement and turning during the charge.
            laserBullet.transform.SetParent(transform);

            // velocityOverLifetime is a Unity module struct that writes through to its particle
            // system, so the changes below take effect.
            var velocityOverLifetime = laserBullet.transform.GetChild(0).GetComponent<ParticleSystem>().velocityOverLifetime;
            float powerAchieved = 0;
            float timeCharge = 0;
            float vel = velChargeEffect;
            // The collider stays off for the whole charge and is enabled only on release.
            DesactiveCollider();
            // Runs once per frame until the input callback sets isPressed. After timeMaxCharge the
            // multiplier is pinned at 800, and powerAchieved stays at 1 or just above it by the
            // last frame's overshoot. For example, with timeMaxCharge 3, releasing after 1.5 s
            // gives powerAchieved 0.5 and, with maxDistance 20, a distance of 10.
            while(!isPressed)
            {
                if(timeMaxCharge > timeCharge)
                {
                    timeCharge += Time.deltaTime;
                    velocityOverLifetime.radialMultiplier += vel * Time.deltaTime;
                }
                else
                {
                    velocityOverLifetime.radialMultiplier = 800f;
                }
                powerAchieved = timeCharge / timeMaxCharge;
                yield return null;
            }
            ActiveCollider();
            audioManager.PlayCommonAudio("Laser");
            // Hides the charge particles once the shot is released.
            laserBullet.transform.GetChild(0).gameObject.SetActive(false);
            distance = maxDistance * powerAchieved;

            //Cancelar movimientos
            blockActions.CancelGiro();
            blockActions.CancelDodge();
            
            blockActions.CantJump();
            blockActions.CantDodge();
            blockActions.CantMove();
            blockActions.CantRotate();
            blockActions.CantGiro();

            // Bullet data is read from Info at release time, not when the charge began.
            laserBullet.GetComponent<BulletLaserCollider>().bullet = gameObject.GetComponent<Info>().GetBulletData();

            yield return StartCoroutine(StartAttack());

            // The laser object is destroyed after each shot; the next shot instantiates a new one.
            Destroy(laserBullet);

            blockActions.CanDodge();   
            blockActions.CanJump();
            blockActions.CanMove();

            // Rotation is unblocked only when blockActions.IsTurnOff() is false, so the end of
            // this shot does not undo a turn-off that began meanwhile.
            if(!blockActions.IsTurnOff())
            {
                blockActions.CanRotate();
            }
            
            blockActions.CanShoot();
            blockActions.CanGiro();

            isPressed = false;
            inLaserProcess = false;

            yield return null;
        }
        else
        {
            beginShoot = false;
            isPressed = false;
        }

    }

    /// <summary>
    /// The appear phase grows StartPos, width and collider each frame, then snaps them to their
    /// final values. The beam holds for timeStay, the collider is collapsed and disabled, and the
    /// disappear phase shrinks the line back to initialLaserScale before DesactiveLines hides it.
    /// isLaserShooting is true from the full-length snap until after timeDelayUpdate.
    /// </summary>
    IEnumerator StartAttack()
    {
        //Lógica de aparición del laser
        VolumetricLines.VolumetricLineBehavior volumetricLine = laserBullet.GetComponent<VolumetricLines.VolumetricLineBehavior>();
        volumetricLine.LineWidth = initialWidth;
        float tempo = 0;
        // With timeAppearLaser at 0.0005 s, this loop runs exactly one iteration whenever a frame
        // takes longer than that.
        while(tempo <= timeAppearLaser)
        {
            yield return null;
            tempo += Time.deltaTime;
            ActualizarvelAppear();
            volumetricLine.StartPos += velAppear * Vector3.up;
            volumetricLine.LineWidth += velWidth;
            laserBullet.GetComponent<CapsuleCollider>().height += velColliderHeigth;
            laserBullet.GetComponent<CapsuleCollider>().center += velColliderCenter * Vector3.up;
        }
        // Snaps to exact end values. The collider spans from initialLaserScale to distance, so its
        // centre is the midpoint. For example, distance 10 and initialLaserScale 0.0001 give
        // height 9.9999 and centre y 5.00005.
        volumetricLine.StartPos = new Vector3(volumetricLine.StartPos.x, distance, volumetricLine.StartPos.z);
        volumetricLine.LineWidth = finalWidth;
        laserBullet.GetComponent<CapsuleCollider>().height = distance - initialLaserScale;
        laserBullet.GetComponent<CapsuleCollider>().center = new Vector3(laserBullet.GetComponent<CapsuleCollider>().center.x, (distance + initialLaserScale) * 0.5f, laserBullet.GetComponent<CapsuleCollider>().center.z);
        
        isLaserShooting = true;
        yield return new WaitForSeconds(timeStay);
        
        // The collider is collapsed and disabled before the fade, so only the full-length beam can
        // collide.
        DesactiveDamage();
        //Lógica de Desaparición
        tempo = 0;
        while(tempo <= timeDisappearLaser)
        {
            yield return null;
            tempo += Time.deltaTime;
            ActualizarVelDisappear();
            volumetricLine.StartPos -= velDisappear * Vector3.up;
            volumetricLine.LineWidth -= velWidth;
        }
        volumetricLine.StartPos = new Vector3(volumetricLine.StartPos.x, initialLaserScale, volumetricLine.StartPos.z);
        volumetricLine.LineWidth = initialWidth;

        yield return new WaitForSeconds(timeDelayUpdate);
        isLaserShooting = false;
        
        DesactiveLines();
    }

    /// <summary>
    /// Each rate is the remaining range divided by the number of frames the phase would take at the
    /// current deltaTime. For example, distance 10, timeAppearLaser 0.0005 and deltaTime 0.02 give
    /// 0.025 frames, so velAppear is about 400. The snap in StartAttack then sets the exact length.
    /// Width divides by Ceil, so its step here is the whole 1.4 range.
    /// </summary>
    void ActualizarvelAppear()
    {
        //StartPos Appear
        velAppear = (distance - initialLaserScale) / (timeAppearLaser/Time.deltaTime);
        //Collider Appear
        velColliderHeigth = (distance-initialLaserScale)/(timeAppearLaser/Time.deltaTime);
        velColliderCenter = ((distance-initialLaserScale)/(timeAppearLaser/Time.deltaTime)) * 0.5f;
        //Width
        velWidth = (finalWidth - initialWidth)/Mathf.Ceil((timeAppearLaser/Time.deltaTime));
    }

    /// <summary>
    /// Same scheme for the fade, but with Ceil so each step is at most the full range. For example,
    /// timeDisappearLaser 0.05 and deltaTime 0.02 give Ceil(2.5) = 3 steps.
    /// </summary>
    void ActualizarVelDisappear()
    {
        //StartingPos
        velDisappear = (distance - initialLaserScale) / Mathf.Ceil((timeDisappearLaser/Time.deltaTime));
        //Width
        velWidth = (finalWidth - initialWidth)/Mathf.Ceil((timeDisappearLaser/Time.deltaTime));
    }

    private void DesactiveDamage()
    {
        laserBullet.GetComponent<CapsuleCollider>().height = 0;
        laserBullet.GetComponent<CapsuleCollider>().center = new Vector3(laserBullet.GetComponent<CapsuleCollider>().center.x, initialLaserScale, laserBullet.GetComponent<CapsuleCollider>().center.z);
        laserBullet.GetComponent<CapsuleCollider>().enabled = false;
    }

     /// <summary>
     /// Hides the object and resets its line to the collapsed shape.
     /// </summary>
     private void DesactiveLines()
     {
        laserBullet.SetActive(false);
        VolumetricLines.VolumetricLineBehavior volumetricLine = laserBullet.GetComponent<VolumetricLines.VolumetricLineBehavior>();
        volumetricLine.StartPos = new Vector3(volumetricLine.StartPos.x, initialLaserScale, volumetricLine.StartPos.z);
        volumetricLine.LineWidth = initialWidth;
     }

    public void DesactiveCollider()
    {
        laserBullet.GetComponent<CapsuleCollider>().enabled = false;
    }

    public void ActiveCollider()
    {
        laserBullet.GetComponent<CapsuleCollider>().enabled = true;
    }

    public void CanLaserShoot()
    {
        canShoot = true;
    }
    public void CantLaserShoot()
    {
        canShoot = false;
    }
    
    /// <summary>
    /// True from the start of an accepted shot until its cleanup has finished.
    /// </summary>
    public bool getInLaserProcess()
    {
        return inLaserProcess;
    }

    public bool IsLaserShooting()
    {
        return isLaserShooting;
    }
}
