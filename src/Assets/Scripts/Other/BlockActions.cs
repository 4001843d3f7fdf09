/*
 * Gives other components one place to turn each player action on or off by forwarding to the
 * matching component. It also answers queries about laser, dodge, change and turn-off state.
 * DisableAllActions and EnableAllActions switch nine actions together, while turn-off is only
 * queried. All references are assigned from outside, and only turnOff is checked for null.
 */
using UnityEngine;

public class BlockActions : MonoBehaviour
{
    public Movimiento movimiento;
    public EyeMov eyemov;
    public Shoot shoot;
    public Dodge dodge;
    public Change change;
    public Jump jump;
    public Giro giro;
    public TurnOff turnOff;
    public LaserShoot laserShoot;

    public void CanMove() { movimiento.CanMove(); }
    public void CantMove() { movimiento.CantMove(); }

    public void CanRotate() { eyemov.CanRotate(); }
    public void CantRotate() { eyemov.CantRotate(); }

    public void CanShoot() { shoot.CanShoot(); }
    public void CantShoot() { shoot.CantShoot(); }

    // LaserShoot
    public void CanLaserShoot() { laserShoot.CanLaserShoot(); }
    public void CantLaserShoot() { laserShoot.CantLaserShoot(); }
    public bool IsLaserShooting() { return laserShoot.IsLaserShooting(); }
    public bool getInLaserProcess() { return laserShoot.getInLaserProcess(); }


    public void CanDodge() { dodge.CanDodge(); }
    public void CantDodge() { dodge.CantDodge(); }

    public void CancelDodge() { dodge.CancelDodge(); }

    public void CanDodgeSlow() { dodge.CanDodgeSlow(); }
    public void CantDodgeSlow() { dodge.CantDodgeSlow(); }
    public bool isDodging() { return dodge.isDodging(); }
    public Vector2 normalizedDirectionDodge() { return dodge.normalizedDirectionDodge(); }

    public void CanChange() { change.CanChange(); }
    public void CantChange() { change.CantChange(); }
    public bool GetCanChange() { return change.GetCanChange(); }

    public void CanJump() { jump.CanJump(); }
    public void CantJump() { jump.CantJump(); }

    public void CanGiro() { giro.CanGiro(); }
    public void CantGiro() { giro.CantGiro(); }
    /// <summary>
    /// version is passed through unchanged; the slow dodge in Dodge uses the default 0.
    /// </summary>
    public void CancelGiro(int version = 0) { giro.CancelGiro(version); }

    public bool IsTurnOff()
    {
        // Without a TurnOff component the player counts as not turned off.
        if (turnOff == null)
            return false;

        return turnOff.IsTurnOff;
    }

    public void DisableAllActions()
    {
        CantMove();
        CantRotate();
        CantShoot();
        CantLaserShoot();
        CantDodge();
        CantDodgeSlow();
        CantChange();
        CantJump();
        CantGiro();
    }

    /// <summary>
    /// All nine permits are re-enabled whatever was blocked before, including actions that another
    /// component had deliberately disabled.
    /// </summary>
    public void EnableAllActions()
    {
        CanMove();
        CanRotate();
        CanShoot();
        CanLaserShoot();
        CanDodge();
        CanDodgeSlow();
        CanChange();
        CanJump();
        CanGiro();
    }
}
