using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Restarts the current scene by reloading it by name.
/// </summary>
public class GameOver : MonoBehaviour
{
    public void RestartLevel(InputAction.CallbackContext context)
    {
        // Started and canceled callbacks are ignored, so one press reloads only once.
        if (context.performed)
        {
            // Recargar la escena con el nombre que tiene la escena
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

}
