/*
 * Three player states; Disponible is 0, so it is the default value.
 */
using UnityEngine;

public enum EstadoJugador { Disponible, Vivo, Muerto}
