/*
 * A ScriptableObject asset holding one string: the figure's type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FigureData", menuName = "ScriptableObjects/FigureData", order = 3)]
public class FigureData : ScriptableObject
{
    public string figureType;
}
