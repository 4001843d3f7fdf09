/*
 * Collects the HPManagers of all descendants at start and holds a counter shared by
 * GraphicableModify cubes. Cubes increment the counter when their health changes, compare it with
 * hpManagers.Count to decide whether every manager reported, and reset it afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraphicableModifyList : MonoBehaviour
{
    public List<HPManager> hpManagers = new List<HPManager>();

    private int counter;
    private int totalChildren;

    protected void Start()
    {
        HPManager[] allHPManagers = GetComponentsInChildren<HPManager>();
        hpManagers.AddRange(allHPManagers);
        totalChildren = 0;
        foreach (HPManager hpManager in hpManagers)
        {
            if (hpManager != null)
            {
                totalChildren += hpManager.transform.childCount;
            }
        }
    }

    public void IncrementCounter()
    {
        counter++;
    }

    void Update()
    {

    }

    public void ResetCounter()
    {
        counter = 0;
    }

    public int GetCounter()
    {
        return counter;
    }
}
