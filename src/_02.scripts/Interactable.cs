/*
 * Implementers receive the calling GameObject in their Interaction method.
 */
using UnityEngine;

public interface Interactable   {
    void Interaction(GameObject caller);
}
