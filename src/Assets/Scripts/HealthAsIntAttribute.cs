/*
 * An empty PropertyAttribute that carries no data, usable as a field marker.
 */
using UnityEngine;

public class HealthAsIntAttribute : PropertyAttribute
{

}
