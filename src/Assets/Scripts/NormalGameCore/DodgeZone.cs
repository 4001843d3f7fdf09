/*
 * Flags and counts Dodgeable trigger contact on each physics step; Dodge reads and resets both
 * fields.
 */
using UnityEngine;

public class DodgeZone : MonoBehaviour
{
    public bool check;
    public int contador1;

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Dodgeable")
        {
            check = true;
            contador1++;
        }
    }
}
