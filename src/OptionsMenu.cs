/*
 * Maps a linear slider value to the mixer's exposed Vol parameter in decibels.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class OptionsMenu : MonoBehaviour
{
    public AudioMixer mixer;

    public void SetVolume(float volume)
    {
        // 20·log10 turns linear gain into dB: 1 gives 0 dB, 0.1 gives -20 dB and 0.01 gives -40
        // dB.
        mixer.SetFloat("Vol", Mathf.Log10(volume) * 20);
    }
}
