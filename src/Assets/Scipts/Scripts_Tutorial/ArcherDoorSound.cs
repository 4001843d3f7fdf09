/*
 * Plays the door laser sound when this object's second child is switched off, found by comparing
 * its active state each Update with the state from the previous frame. It needs a
 * PlayerAudioManager on this object or a parent and at least two children. Without the child it
 * logs a warning once and does nothing more.
 */
using UnityEngine;

public class ArcherDoorSound : MonoBehaviour
{
    private bool wasActive = true; 
    private PlayerAudioManager audioManager;

    private Transform child1;

    private void Start()
    {
        audioManager = GetComponentInParent<PlayerAudioManager>();

        if (transform.childCount > 1)
        {
            child1 = transform.GetChild(1);
            // Starting from the child's real state keeps a child that is already inactive from
            // playing the sound on the first frame.
            wasActive = child1.gameObject.activeSelf; // Estado inicial
        }
        else
        {
            Debug.LogWarning("ArcherDoorSound: No hay un hijo 1 en este objeto.");
        }
    }

    private void Update()
    {
        if (child1 == null) return;

        bool isActive = child1.gameObject.activeSelf;

        // Si el hijo pasó de activo a inactivo
        if (wasActive && !isActive)
        {
            if (audioManager != null)
            {
                audioManager.PlayCommonAudio("LaserSoundDoor");
            }
            else
            {
                Debug.LogWarning("ArcherDoorSound: No se encontró el PlayerAudioManager en el padre.");
            }
        }

        // Stored every frame, so one switch-off plays the sound once, and switching the child back
        // on plays nothing.
        wasActive = isActive;
    }
}
