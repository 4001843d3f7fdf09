/*
 * Enum of twelve bullet colours; ROJO is 0, so it is the default, and CELESTE is 11.
 */
using UnityEngine;

public enum BulletColor
{
    ROJO,ROJO2, ROJO3,
    VERDE,VERDE2,VERDE3,
    AZUL,
    AMARILLO,
    MORADO,
    NEGRO,
    BLANCO,
    CELESTE
}
