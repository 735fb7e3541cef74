/*
 * Builds one AudioSource per configured sound at startup, then plays or stops sounds found by
 * name, randomizing volume and pitch on each play.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    public void Play(string name)
    {
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        // With volumeVarience 0.2 and volume 1, the played volume falls between 0.9 and 1.1, and
        // pitch is spread the same way.
        s.source.volume = s.volume * (1f + Random.Range(-s.volumeVarience / 2f, s.volumeVarience / 2f));
        s.source.pitch = s.pitch * (1f + Random.Range(-s.pitchVarience / 2f, s.pitchVarience / 2f));
        s.source.Play();
    }

    public void Stop(string name)
    {
        System.Array.Find(sounds, sound => sound.name == name).source.Stop();
    }

    public bool IsThisSoundPlaying(int index)
    {
        return sounds[index].source.isPlaying;
    }
}
