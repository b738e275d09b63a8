/*
 * Holds one named audio clip's volume and loop settings, plus an Inspector-hidden AudioSource.
 */
using System;
using UnityEngine.Audio;
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;

    [Range(0f, 1)]
    public float volume;
    public bool loop;

    [HideInInspector]
    public AudioSource source;
}
