/*
 * Plays the dialogos clips in order through audioSource, one per PlayNext call; once the last has
 * played, further calls do nothing. DialogueInProgress reports whether the source is playing.
 */
using UnityEngine;

public class VoiceManager : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip[] dialogos;

    private int siguienteDialogo;

    public void PlayNext()
    {
        if (siguienteDialogo >= dialogos.Length)
            return;

        audioSource.clip = dialogos[siguienteDialogo];
        audioSource.Play();
        siguienteDialogo++;
    }

    public bool DialogueInProgress()
    {
        return audioSource.isPlaying;
    }
}
