/*
 * When pressed, walks each listed parent object and calls ResetPosition on the Graphicable found
 * at a fixed depth under each of its children. The other button callbacks do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResetGraphicablesButton : MonoBehaviour, IButton
{
    [Tooltip("Lista de objetos padres que contienen a los cubos con Graphicables")]
    public List<GameObject> Graphics = new List<GameObject>();

    public void OnButtonPressed()
    {
        foreach (var parentObject in Graphics)
        {
            // Null entries in the inspector list are skipped.
            if (parentObject == null) continue;

            int childCount = parentObject.transform.childCount;

            for (int i = 0; i < childCount; i++)
            {
                GameObject childLevel1 = parentObject.transform.GetChild(i).gameObject;

                // The Graphicable is looked for only on child 0 of child 0 of each direct child.
                // Children without that depth are skipped instead of throwing.
                if (childLevel1.transform.childCount > 0 && childLevel1.transform.GetChild(0).childCount > 0)
                {
                    var graphicable = childLevel1.transform.GetChild(0).GetChild(0).GetComponent<Graphicable>();
                    if (graphicable != null)
                    {
                        graphicable.ResetPosition();
                    }
                }
            }
        }
    }
    public void OnButtonExit()
    {
    }

    public void OnButtonTouch()
    {
    }

    public void OnButtonPress()
    {
    }
}
