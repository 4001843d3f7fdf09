/*
 * Switches which of two partner players is the main one, either from the change input when
 * canChange is set or when Dead calls logicChange after a death. If the partner is alive and not
 * already main, it is enabled for solo play and made main. If the partner is dead, control moves
 * to it only when this player is dead too. Both cases reapply the control scheme for the device
 * GameManager last used, and OnLogicChangeEvent fires on every call.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Change : MonoBehaviour
{
    public bool canChange;
    private PlayerManager pm;

    /// <summary>
    /// Being static, subscribers hear changes from every player's instance.
    /// </summary>
    public static event System.Action OnLogicChangeEvent;

    private void Start()
    {
        canChange = true;
        pm = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
    }

    private void Update()
    {

    }

    public void OnChange(InputAction.CallbackContext callbackContext)
    {
        if (callbackContext.performed && canChange)
        {
            logicChange();
        }
    }

    public void logicChange()
    {
        int currentPlayerIndex = gameObject.GetComponent<Info>().numero;
        GameObject partner = pm.GetPartner(currentPlayerIndex);
        int partnerIndex = partner.GetComponent<Info>().numero;

        // Caso 1: El partner está vivo
        if (pm.isAlive(partner))
        {
            //Cambia al jugador activo y cambia el dispositivo a el del otro
            if (pm.GetMainPlayer().GetComponent<Info>().numero != partnerIndex)
            {
                pm.enabledPlayerInSolo(partnerIndex);
                pm.SetMainPlayer(partnerIndex);
                var newCurrentDevice = InputSystem.GetDeviceById(GameManager.Instance.lastDeviceIdUsed);
                GameManager.Instance.UpdatePlayersControlScheme(newCurrentDevice);
            }
        }
        else
        {
            // Caso 2: Este jugador está muerto
            if (!pm.isAlive(this.gameObject))
            {
                pm.SetMainPlayer(partnerIndex);
                var newCurrentDevice = InputSystem.GetDeviceById(GameManager.Instance.lastDeviceIdUsed);
                GameManager.Instance.UpdatePlayersControlScheme(newCurrentDevice);
            }
        }

        OnLogicChangeEvent?.Invoke();

    }


    public void CanChange()
    {
        canChange = true;
    }

    public void CantChange()
    {
        canChange = false;
    }

    public bool GetCanChange()
    {
        return canChange;
    }
}
