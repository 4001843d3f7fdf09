using UnityEngine;

/// <summary>
/// Unity adds an AudioSource when this component is added, so the lookup in Awake normally
/// succeeds.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioChildBase : MonoBehaviour
{
    public AudioClip defaultClip;

    protected AudioSource audioSource;

    protected virtual void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            Debug.LogError("[AudioChildBase] No se encontró AudioSource en " + gameObject.name);
        }
    }

    /// <summary>
    /// Reproducción simple, attachada al padre, sin parámetros.
    /// </summary>
    public virtual void CommonPlay()
    {
        if (defaultClip != null)
        {
            // PlayOneShot lets repeated calls overlap rather than restarting the clip.
            audioSource.PlayOneShot(defaultClip);
        }
        else
        {
            Debug.LogWarning("[AudioChildBase] No hay clip asignado en " + gameObject.name);
        }
    }

    /// <summary>
    /// Reproducción espacial o dependiente de un GameObject caller.
    /// </summary>
    public virtual void SpecificPlay(GameObject caller = null)
    {
    }
}
