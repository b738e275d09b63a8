/*
 * Gives each configured sound its own AudioSource on this GameObject at Awake, copying the clip,
 * the loop flag and either the sound's volume or zero. Start then plays the "Theme" entry, and
 * other scripts play or stop entries by name.
 */
using System;
using UnityEngine;

public class Audio : MonoBehaviour
{
    public Sound[] sounds;
    static bool volumeOn = true;
    void Awake()
    {
        if (PlayerPrefs.HasKey("mute"))
        {
            // A non-zero stored int reads as true and keeps each sound's volume, while zero
            // silences every source. Without the key, the static value from earlier in the run is
            // kept.
            volumeOn = Convert.ToBoolean(PlayerPrefs.GetInt("mute"));
        }
        foreach (Sound sound in sounds)
        {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            if(volumeOn)
            {
                sound.source.volume = sound.volume;
            }
            else
            {
                sound.source.volume = 0;
            }
            sound.source.loop = sound.loop;
        }
    }
    void Start()
    {
        Play("Theme");
    }

    public void Play(string name)
    {
        // Array.Find returns the first entry with a matching name, or null when none matches, so a
        // bad name is printed instead of throwing.
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        if (sound == null)
        {
            print("Sound " + name + " not found!");
            return;
        }
        sound.source.Play();
    }
    public void Stop(string name)
    {
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        if (sound == null)
        {
            print("Sound " + name + " not found!");
            return;
        }
        sound.source.Stop();
    }
}
