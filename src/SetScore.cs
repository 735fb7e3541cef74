using UnityEngine;
using TMPro;

/// <summary>
/// Gives this object's TMP_Text to the GameManager as its score display, on Awake and again every
/// frame.
/// </summary>
public class SetScore : MonoBehaviour
{

    void Awake()
    {
        FindObjectOfType<GameManager>().scoreText = GetComponent<TMP_Text>();
    }

    private void Update()
    {
        FindObjectOfType<GameManager>().scoreText = GetComponent<TMP_Text>();
    }
}
