/*
 * Escape toggles pause. Pausing sets Time.timeScale to 0, shows the pause UI and disables the
 * player's movement and combat components, and Resume undoes each step. gameIsPaused is static, so
 * it can be read without an instance and keeps its value across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public static bool gameIsPaused = false;
    public GameObject pauseMenuUI;
    
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(gameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    public void Resume()
    {
        Time.timeScale = 1;
        pauseMenuUI.SetActive(false);
        // Each FindObjectOfType call affects only the first matching component found in the scene.
        FindObjectOfType<PlayerMovement>().enabled = true;
        FindObjectOfType<PlayerCombat>().enabled = true;
        gameIsPaused = false;
    }

    void Pause()
    {
        Time.timeScale = 0;
        pauseMenuUI.SetActive(true);
        FindObjectOfType<PlayerMovement>().enabled = false;
        FindObjectOfType<PlayerCombat>().enabled = false;
        gameIsPaused = true;
    }

    /// <summary>
    /// Time must be restored before loading scene 0 because timeScale is global and would stay 0 in
    /// the next scene. The GameManager's score, deaths and key count are zeroed here as well.
    /// </summary>
    public void LoadMenu()
    {
        Time.timeScale = 1;
        FindObjectOfType<GameManager>().score = 0;
        FindObjectOfType<GameManager>().deaths = 0;
        FindObjectOfType<GameManager>().numOfKeys = 0;
        gameIsPaused = false;
        SceneManager.LoadScene(0);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
