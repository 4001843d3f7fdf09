using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up child audio players by GameObject name, e.g. "Crack".
/// </summary>
public class PlayerAudioManager : MonoBehaviour
{
    // Este diccionario relacionará nombres de audio -> AudioChildBase
    private Dictionary<string, AudioChildBase> audioChildren = new Dictionary<string, AudioChildBase>();

    private void Awake()
    {
        // Obtenemos todos los AudioChildBase (y derivados) que estén en los hijos
        AudioChildBase[] childrenAudio = GetComponentsInChildren<AudioChildBase>();

        foreach (var childAudio in childrenAudio)
        {
            if (childAudio != null)
            {
                // Usamos el nombre del GO hijo como identificador
                string key = childAudio.gameObject.name;

                // On duplicate names the first one found is kept.
                if (!audioChildren.ContainsKey(key))
                {
                    audioChildren[key] = childAudio;
                }
                else
                {
                    Debug.LogWarning($"[PlayerAudioManager] Ya existe un AudioChildBase con el nombre '{key}'");
                }
            }
        }
    }

    /// <summary>
    /// Reproduce el audio 'común' (CommonPlay) siempre attachado al padre.
    /// </summary>
    public void PlayCommonAudio(string audioName)
    {
        // Unknown names only log a warning; nothing plays.
        if (audioChildren.TryGetValue(audioName, out var audioChild))
        {
            audioChild.CommonPlay();
        }
        else
        {
            Debug.LogWarning($"[PlayerAudioManager] No se encontró un AudioChildBase para '{audioName}'");
        }
    }

    /// <summary>
    /// Reproduce el audio 'específico'. Si el AudioChildBase
    /// lo implementa como espacial, instancia un GameObject, etc.
    /// </summary>
    public void PlaySpecificAudio(string audioName, GameObject caller = null)
    {
        if (audioChildren.TryGetValue(audioName, out var audioChild))
        {
            // Base SpecificPlay does nothing, so this is silent unless the child overrides it.
            audioChild.SpecificPlay(caller);
        }
        else
        {
            Debug.LogWarning($"[PlayerAudioManager] No se encontró un AudioChildBase para '{audioName}'");
        }
    }
}
