/*
 * Keeps score, death and key counts across scene loads in one surviving instance, copies score and
 * deaths into optional text fields each frame, and reloads the current scene after a delay when
 * EndGame is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameManager : MonoBehaviour
{
    public int score;
    public int deaths;
    public int numOfKeys;
    public TMP_Text scoreText;
    public TMP_Text deathsText;
    public float restartDelay = 1f;

    void Awake()
    {
        // A manager that is not the one FindObjectOfType returns destroys itself, so the kept
        // one's counts survive reloads.
        if (FindObjectOfType<GameManager>() != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (scoreText != null)
        {
            scoreText.text = score.ToString();
        }
        if (deathsText != null)
        {
            deathsText.text = deaths.ToString();
        }
    }

    public void AddToScore(int amount)
    {
        score += amount;
    }

    public void AddToKeys(int amount)
    {
        numOfKeys += amount;
    }

    public void AddToDeaths(int amount)
    {
        deaths += amount;
    }

    public void EndGame()
    {
        StartCoroutine(Restart());
    }

    IEnumerator Restart()
    {
        yield return new WaitForSeconds(restartDelay);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
