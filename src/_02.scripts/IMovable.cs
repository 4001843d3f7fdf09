/*
 * Declares one method that takes a Vector3 position, entryPos.
 */
using UnityEngine;

public interface IMovable
{
    void dislodgeObject(Vector3 entryPos);
}
