/*
 * Button handlers for the main menu: one asks the scene's LevelLoader for the next level, the
 * other quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void PlayGame()
    {
        FindObjectOfType<LevelLoader>().LoadNextLevel();
    }

    public void QuitGame()
    {
        Debug.Log("Quit... oh wait are you still here?");
        Application.Quit();
    }
}
