/*
 * Settings for one named clip. Initialize copies them onto the AudioSource that AudioManager
 * assigns, so source must be set first.
 */
using UnityEngine.Audio;
using UnityEngine;

[System.Serializable]
public class Soundtrack
{
    public string Name;
    public AudioClip clip;
    [Range(0, 1)] public float volume;
    [Range(0, 1)] public float pitch;
    public bool loop;

    [HideInInspector] public AudioSource source;

    public void Initialize()
    {
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.loop = loop;
    }
}
