/*
 * GetDeepChild follows the given child indices in turn; for example, (0, 2) gives the third child
 * of the first child. At the first index out of range it logs an error and returns null, and with
 * no indices it returns the parent itself. GetAllChildren lists the direct children in order.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions
{
    public static Transform GetDeepChild(this Transform parent, params int[] childIndices)
    {
        Transform currentChild = parent;

        foreach (int index in childIndices)
        {
            if (currentChild.childCount > index)
                currentChild = currentChild.GetChild(index);
            else
            {
                Debug.LogError("Índice de hijo fuera de rango");
                return null;
            }
        }

        return currentChild;
    }

    public static List<Transform> GetAllChildren(this Transform parent)
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in parent)
            children.Add(child);
        return children;
    }
}
