/*
 * Persistent object that sets the master, sound-effects and music volumes to 0.35 linear, about
 * -9.1 dB, on Awake and survives scene loads.
 */
using UnityEngine;
using UnityEngine.Audio;
public class MixerSetInitialValue : MonoBehaviour 
{
	public AudioMixer mixer;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		float volumeValue = 0.35f;
		mixer.SetFloat("masterVolume", Mathf.Log10(volumeValue) * 20);
		mixer.SetFloat("soundFXVolume", Mathf.Log10(volumeValue) * 20);
		mixer.SetFloat("musicVolume", Mathf.Log10(volumeValue) * 20);
	}
}
