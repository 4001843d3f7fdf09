/*
 * Shows energy as a row of cloned UI bars, one GameObject per unit, and refills it over time.
 * StartBars must run first: it sets the maximum and fills the row, and until then maxEnergy is
 * zero, so Update does nothing. ModifyEnergy turns a signed change into single AddBars or
 * RemoveBars steps. Each step rebuilds the bars array and moves energy by one, so the array length
 * follows the count.
 */
using TMPro;
using UnityEngine;

public class EnergyController : MonoBehaviour
{
    public float initialRegenerationTime;
    public float regenerationTime;
    public int regenerationAmount;
    [SerializeField]
    private GameObject bar;
    [SerializeField]
    private GameObject[] bars;


    float countTimeFloat;

    bool oneTime;

    int energy;
    int maxEnergy;

    float width;
    float height;

    bool stopTime;

    void Start()
    {
        // The inspector value of regenerationTime is kept so ResetRegenerationTime can undo
        // ChangeRegenerationTime.
        initialRegenerationTime = regenerationTime;
    }

    void Update()
    {
        // While energy is below the maximum, the timer advances unless StopTime paused it. Each
        // time it passes regenerationTime, regenerationAmount is added and the timer restarts. At
        // full energy the timer is held at zero, so refilling starts fresh after a spend.
        if (maxEnergy > energy)
        {
            if (!stopTime)
            {
                countTimeFloat += Time.deltaTime;  
            }

            if (countTimeFloat > regenerationTime)
            {
                ModifyEnergy(regenerationAmount);
                countTimeFloat = 0;
            }
        }
        else
        {
            countTimeFloat = 0;
        }
    }

    public bool ModifyEnergy(int cantBars)
    {
        if (energy < 0)
        {
            return false;
        }

        // The change is clamped to what fits: with energy 3 of 5, +4 becomes +2 and -10 becomes
        // -3. The result is true even when the clamp cuts the change to zero.
        cantBars = Mathf.Clamp(cantBars, -energy, maxEnergy - energy);

        for (int i = 0; i < Mathf.Abs(cantBars); i++)
        {
            if (cantBars < 0)
            {
                RemoveBars();
            }
            else if (cantBars > 0)
            {
                AddBars();
            }
        }

        return true;
    }

    void RemoveBars()
    {
        // Destruir el último objeto
        Destroy(bars[bars.Length - 1]);

        // Crear un nuevo array con el tamaño reducido
        GameObject[] newBars = new GameObject[bars.Length - 1];

        // Copiar los elementos del array original al nuevo array
        for (int i = 0; i < newBars.Length; i++)
        {
            newBars[i] = bars[i];
        }

        // Actualizar la referencia a 'bars'
        bars = newBars;
        energy--;
    }


    void AddBars()
    {
        // Crear un nuevo array con el tamaño aumentado
        GameObject[] newBars = new GameObject[bars.Length + 1];

        // Copiar los elementos existentes al nuevo array
        for (int i = 0; i < bars.Length; i++)
        {
            newBars[i] = bars[i];
        }

        // Instanciar el nuevo objeto y agregarlo al último slot del nuevo array
        newBars[newBars.Length - 1] = Instantiate(bar, bar.transform.position, bar.transform.rotation);

        // Actualizar la referencia a 'bars'
        bars = newBars;

        bars[bars.Length - 1].SetActive(true);
        bars[bars.Length - 1].GetComponent<RectTransform>().SetParent(gameObject.transform);
        bars[bars.Length - 1].GetComponent<RectTransform>().localScale = bar.GetComponent<RectTransform>().localScale;

        // Each new bar is shifted right by one bar width per index, which lines it up after the
        // others.
        bars[bars.Length - 1].GetComponent<RectTransform>().anchoredPosition += width * (bars.Length - 1) * Vector2.right;

        energy++;
    }


    public void StartBars(int energyStart)
    {
        maxEnergy = energyStart;
        energy = maxEnergy;
        bars = new GameObject[maxEnergy];

        // Width is the rect width scaled by the template's x scale, and it is the step used to lay
        // out the bars.
        width = bar.GetComponent<RectTransform>().rect.width * bar.GetComponent<RectTransform>().localScale.x;

        height = bar.GetComponent<RectTransform>().rect.height * bar.GetComponent<RectTransform>().localScale.x;

        for (int i = 0; i < maxEnergy; i++)
        {
            GameObject newBar = Instantiate(bar);
            newBar.SetActive(true);
            newBar.GetComponent<RectTransform>().SetParent(gameObject.transform);

            newBar.GetComponent<RectTransform>().pivot = new Vector2(1, 1);

            newBar.GetComponent<RectTransform>().localScale = bar.GetComponent<RectTransform>().localScale;

            newBar.GetComponent<RectTransform>().position = bar.GetComponent<RectTransform>().position;

            newBar.GetComponent<RectTransform>().anchoredPosition += new Vector2(width * i, 0);
            
            bars[i] = newBar;
        }

    }

    public int GetEnergyBars()
    {
        return energy;
    }

    public void StopTime(bool stop)
    {
        stopTime = stop;
    }

    public void SetCountTime(float countTime)
    {
        countTimeFloat = countTime;
    }

    public void ChangeRegenerationTime(float newTime)
    {
        regenerationTime = newTime;
    }

    public void ResetRegenerationTime()
    {
        regenerationTime = initialRegenerationTime;
    }

}
