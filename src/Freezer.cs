/*
 * Briefly pauses the game by zeroing Time.timeScale, then restores the earlier scale after a
 * real-time delay.
 */
using System.Collections;
using UnityEngine;

public class Freezer : MonoBehaviour
{
    public static Freezer Instance { get; private set; }
    public float duration = 0.1f;
    bool isFrozen;

    void Awake()
    {
        Instance = this;
    }

    public void Freeze()
    {
        // Skipping calls during a freeze stops a second coroutine from saving 0 as the scale to
        // restore.
        if (isFrozen == false)
        {
            StartCoroutine(DoFreeze());
        }
    }

    IEnumerator DoFreeze()
    {
        isFrozen = true;
        float originalTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(duration);
        Time.timeScale = originalTimeScale;
        isFrozen = false;
    }
}
