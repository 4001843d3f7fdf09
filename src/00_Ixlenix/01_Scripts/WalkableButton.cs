/*
 * Marker component that flags an object as IWalkable and adds no members.
 */
using UnityEngine;

public class WalkableButton : MonoBehaviour, IWalkable
{
}
