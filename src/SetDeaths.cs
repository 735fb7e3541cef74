/*
 * Gives this object's TMP_Text to the GameManager as its deaths display, on Awake and again every
 * frame.
 */
using UnityEngine;
using TMPro;

public class SetDeaths : MonoBehaviour
{
    void Awake()
    {
        FindObjectOfType<GameManager>().deathsText = GetComponent<TMP_Text>();
    }

    private void Update()
    {
        FindObjectOfType<GameManager>().deathsText = GetComponent<TMP_Text>();
    }
}
