// Stand-in for the Unity engine: time, input, console, saved settings, the application and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum KeyCode { Space, Return, LeftArrow, RightArrow }

    public static class Input
    {
        // Stand-in only: the keys the player holds this frame and held the frame before.
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static bool anyKey => held.Count > 0;
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static float GetAxis(string axisName) =>
            (held.Contains(KeyCode.RightArrow) ? 1 : 0) - (held.Contains(KeyCode.LeftArrow) ? 1 : 0);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        // Stand-in only: set by Quit, ends the player.
        internal static bool quitting;
        public static void Quit() => quitting = true;
    }

    public class HideInInspectorAttribute : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : Attribute
    {
        public RequireComponentAttribute(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in only: the scenes by name, and the one to build at the end of this frame.
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string loading;

        public static void LoadSceneAsync(string sceneName) => loading = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.Audio
{
    // Only here so that the scripts' using UnityEngine.Audio resolves.
    public class AudioMixer : Object { }
}
