/*
 * On start, links a player to its HUD using the number from Info: the selected bullet is shown in
 * FunctionManager's panel, and 17 bars are started on the energy manager named after that number,
 * such as EnergyManager1 for player 1. Each part is skipped if its object or component is not
 * found. A missing Info skips both, with a warning.
 */
using UnityEngine;

public class Asociar : MonoBehaviour
{
    private int playerNum;

    void Start()
    {
        Info playerInfo = GetComponent<Info>();
        if (playerInfo == null)
        {
            Debug.LogWarning("No se encontró el componente 'Info' en el jugador.");
            return;
        }

        playerNum = playerInfo.numero;

        GameObject functionManagerObj = GameObject.Find("FunctionManager");
        FunctionManager functionManager = functionManagerObj ? functionManagerObj.GetComponent<FunctionManager>() : null;
        if (functionManager != null)
        {
            BulletData selectedBullet = playerInfo.GetBulletData();
            functionManager.SetFunctionVisualInPanel(selectedBullet, playerNum);
        }

        // Configuración del EnergyManager
        string energyManagerName = "EnergyManager" + playerNum.ToString();
        GameObject energyManagerObj = GameObject.Find(energyManagerName);
        EnergyController energyManager = energyManagerObj ? energyManagerObj.GetComponent<EnergyController>() : null;
        if (energyManager != null)
        {
            int maxBars = 17;
            energyManager.StartBars(maxBars);
        }
    }

}
