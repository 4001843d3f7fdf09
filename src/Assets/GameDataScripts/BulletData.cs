/*
 * Asset created from the inspector that describes a bullet: type, domain, function text and the
 * constants its label fills in.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BulletData", menuName = "ScriptableObjects/BulletData", order = 2)]
public class BulletData : ScriptableObject
{
    public string bulletType;
    public string domain;
    public string nameFunction;
    public int[] constantes;
}
