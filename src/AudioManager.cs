/*
 * Plays named soundtracks and fades their volumes as the game state changes. Awake keeps one
 * persistent instance and gives every Soundtrack its own AudioSource with its settings applied.
 * Play, the fade methods and ResetImmediately all work on those sources. Setting state runs
 * GameStateChanged, which restores the configured volumes during Playing and lowers them
 * otherwise. Each fade method stops all running coroutines before starting one DampSound per
 * track.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    public Soundtrack[] sounds;
    /// <summary>
    /// Every set runs GameStateChanged, even when the value is unchanged;
    /// GameManager.UpdateGameState is the setter's caller.
    /// </summary>
    [HideInInspector] public GameManager.GameStates state
    {
        get { return _state; }
        set
        {
            _state = value;
            GameStateChanged();
        }
    }

    [Header("Transition config")]
    public float SoundDamp = 0.5f;
    [Range(0, 1)] public float LoweredValue = 0.2f;

    GameManager.GameStates _state = GameManager.GameStates.None;
    GameManager.GameStates previousState = GameManager.GameStates.None;

    private void Awake()
    {
        if (FindObjectsOfType<AudioManager>().Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        foreach (Soundtrack s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.Initialize();
        }
    }

    public void Play(string name)
    {
        Soundtrack s = Array.Find(sounds, sound => sound.Name == name);
        // Initialize first resets volume, pitch and loop, so a track that was faded to zero or
        // lowered starts again at its configured settings.
        s.Initialize();
        s.source.Play();
    }

    public void StopAllSound()
    {
        // A new fade replaces the running ones, so no two pull the same source.
        StopAllCoroutines();
        foreach (Soundtrack s in sounds)
        {
            StartCoroutine(DampSound(s, 0));
        }
    }

    public void LowerVolume(float volume = 0f)
    {
        StopAllCoroutines();
        foreach (Soundtrack s in sounds)
        {
            StartCoroutine(DampSound(s, volume));
        }
    }

    public void OriginalVolume()
    {
        StopAllCoroutines();
        foreach (Soundtrack s in sounds)
        {
            StartCoroutine(DampSound(s, s.volume));
        }
    }

    public void ResetImmediately()
    {
        StopAllCoroutines();
        foreach (Soundtrack s in sounds)
        {
            if (s.source.isPlaying) s.source.Stop();
            s.Initialize();
        }
    }

    void GameStateChanged()
    {
        switch (state)
        {
            case GameManager.GameStates.Playing:
                OriginalVolume();
                Debug.Log("Restoring original value!");
                break;
            case GameManager.GameStates.Speaking:
            case GameManager.GameStates.Pausing:
            // None lowers the music rather than silencing it, so after PlayerDead the tracks keep
            // playing at LoweredValue until the next GameManager Awake calls OriginalVolume.
            case GameManager.GameStates.None:
                LowerVolume(LoweredValue);
                Debug.Log("Lowering Value to " + LoweredValue);
                break;
        }

        previousState = state;
        Debug.Log(previousState);
    }

    /// <summary>
    /// Eases the source toward the target once per frame and ends once within 0.05 of it, without
    /// snapping. Example: fading from 1.0 to 0.2 ends somewhere between 0.15 and 0.25. Only a
    /// target of exactly 0 stops the source.
    /// </summary>
    IEnumerator DampSound(Soundtrack s, float volume = 0f)
    {
        float currentVelocity = 0f;
        while (Mathf.Abs(s.source.volume - volume) > 0.05f)
        {
            s.source.volume = Mathf.SmoothDamp(s.source.volume, volume, ref currentVelocity, SoundDamp);
            yield return new WaitForEndOfFrame();
        }
        if (volume == 0)
        {
            s.source.Stop();
        }
    }
}
