/*
 * Runs the pause menu and the volume sliders. Pausing sets Time.timeScale to 0, shows child 1
 * instead of child 0 and turns the players off through PlayerManager; resuming reverses each step.
 * The bound input action toggles between the two, using timeScale as the paused flag. Slider
 * values map to mixer decibels as 20 times log10 of the value, and Start converts the mixer values
 * back into slider positions, except on the first run, when all three sliders start at 0.45.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class MenuPausaBehaviour : MonoBehaviour
{
	/// <summary>
	/// Subscribed in OnEnable and unsubscribed in OnDisable, so the key toggles the menu only while
	/// this component is enabled.
	/// </summary>
	[SerializeField]
	private InputActionReference pauseAction;
    [SerializeField]
    private AudioMixer audioMixer;
    [SerializeField]
    private Slider masterSlider, sfxSlider, musicSlider;

    private void Start()
    {
        if (!PlayerPrefs.HasKey("initialVolumeSet")) // PlayerPrefs te deja almacenar informacion aunque se cierre el juego
        {
            // 0.45 maps to about -6.9 dB.
            float initialValue = 0.45f;
            masterSlider.value = initialValue;
            sfxSlider.value = initialValue;
            musicSlider.value = initialValue;

            SetMasterVolume(initialValue);
            SetSoundFXVolume(initialValue);
            SetMusicVolume(initialValue);

            // The flag persists across sessions, so this branch runs once until PlayerPrefs is
            // cleared.
            PlayerPrefs.SetInt("initialVolumeSet", 1);
            PlayerPrefs.Save(); // Guardar si o si antes de salir (no tengo la certza, pero es como si guardara manualmente)
        }
        else
        {
            float currentMasterVolume;
            if (audioMixer.GetFloat("masterVolume", out currentMasterVolume))
            {
                // Inverse of the setters: -6.9 dB gives back about 0.45. If GetFloat returns
                // false, the slider keeps its current value.
                masterSlider.value = Mathf.Pow(10, currentMasterVolume / 20);
            }

            float currentSoundFXVolume;
            if (audioMixer.GetFloat("soundFXVolume", out currentSoundFXVolume))
            {
                sfxSlider.value = Mathf.Pow(10, currentSoundFXVolume / 20);
            }

            float currentMusicVolume;
            if (audioMixer.GetFloat("musicVolume", out currentMusicVolume))
            {
                musicSlider.value = Mathf.Pow(10, currentMusicVolume / 20);
            }
        }
    }

    public void OnPauseButton()
    {
        Debug.Log("Pausing game from pause menu.");
        Time.timeScale = 0f;
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(false);
        // Looked up by name; without it, only the time scale and the panels change.
        GameObject pms = GameObject.Find("PlayerManager");
        if(pms != null){
            pms.GetComponent<PlayerManager>().DesactivarJugadores();
        }
        
    }

    public void OnResumeButton()
    {
        Debug.Log("Resuming game from pause menu.");
        Time.timeScale = 1f;
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(0).gameObject.SetActive(true);
        GameObject pms = GameObject.Find("PlayerManager");
        if(pms != null){
            pms.GetComponent<PlayerManager>().ActivarJugadores();
        }

    }

    public void OnRestartButton()
    {
        // Time.timeScale is global, so it is reset before loading; otherwise the reloaded scene
        // would start frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void OnMainMenuButton()
    {
        Time.timeScale = 1f; // Resume time scale to avoid issues in the menu scene
        SceneManager.LoadScene("Inicio");
    }

    public void OnExitButton()
    {
        Application.Quit();
    }
	private void OnEnable()
	{
		// Suscribirse al callback y habilitar la acción
		pauseAction.action.performed += OnPause;
		pauseAction.action.Enable();
	}

	private void OnDisable()
	{
		// Desuscribirse y deshabilitar la acción
		pauseAction.action.performed -= OnPause;
		pauseAction.action.Disable();
	}

	private void OnPause(InputAction.CallbackContext context)
	{
		if (!context.performed)
			return;

		// Any timeScale other than exactly 0 counts as running, so the press pauses.
		if (Time.timeScale == 0f)
		{
			OnResumeButton();
		}
		else
		{
			OnPauseButton();
		}
	}

    // Mixer functions here
    public void SetMasterVolume(float level)
    {
        // A level of 1 gives 0 dB and 0.1 gives -20 dB; a level of 0 gives negative infinity.
        audioMixer.SetFloat("masterVolume", Mathf.Log10(level) * 20);
    }

    public void SetSoundFXVolume(float level)
    {
        audioMixer.SetFloat("soundFXVolume", Mathf.Log10(level) * 20);
    }

    public void SetMusicVolume(float level)
    {
        audioMixer.SetFloat("musicVolume", Mathf.Log10(level) * 20);
    }
}
