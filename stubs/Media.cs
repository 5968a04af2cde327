// Stand-in for the Unity engine: animation, audio and rendering components. Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Component
    {
        // Made on first use, so an instantiated copy does not share the prefab's parameters.
        Dictionary<string, float> parameters;
        Dictionary<string, float> Parameters => parameters ??= new Dictionary<string, float>();

        /// <summary>
        /// Any name is accepted here, unlike Unity's Animator, which warns about a parameter its
        /// controller does not define.
        /// </summary>
        public void SetBool(string name, bool value) => Parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetFloat(string name, float value) => Parameters[name] = value;
        public float GetFloat(string name) => Parameters.TryGetValue(name, out var value) ? value : 0;
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    public class Animation : Component
    {
        public AnimationClip clip;
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        internal AnimationClip playing;
        float time;

        public bool isPlaying => playing != null;

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips[newName] = clip;
        }

        public void Play() => Play(clip);
        public void Play(string animation) => Play(clips[animation]);

        void Play(AnimationClip animation)
        {
            playing = animation;
            time = 0;
        }

        // Advances the playing clip on scaled time and fires its events by SendMessage.
        internal void Advance()
        {
            var current = playing;
            if (current == null) return;
            float from = time;
            time += Time.deltaTime;
            foreach (var e in current.events.Where(e => e.time > from && e.time <= time)) gameObject.SendMessage(e.functionName);
            if (playing == current && time >= current.length) playing = null;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop, unlike Unity, which
        /// stops the source at the clip's end.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Component { }

    public class Camera : Component
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }
}
