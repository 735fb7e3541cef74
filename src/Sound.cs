/*
 * Holds per-sound settings that are edited in the Inspector. source is hidden there and holds the
 * AudioSource the sound plays through.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    
    [Range(0f,1f)]
    public float volume = 1f;
    [Range(0.1f, 3f)]
    public float pitch = 1f;

    [Range(0f, 2f)]
    public float volumeVarience;
    [Range(0f, 2f)]
    public float pitchVarience;

    public bool loop;

    [HideInInspector]
    public AudioSource source;
}
