// Stand-in for the Unity engine: the frame loop that the real engine runs. Stand-in only, not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        // A coroutine, or an Invoke when invoke names the method.
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string invoke;
            public double wake;
        }

        internal static List<GameObject> all = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static double now;
        static List<MonoBehaviour> waking;

        static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        // The object and its children.
        internal static List<GameObject> Tree(GameObject root) =>
            all.Where(g => { for (var t = g.transform; t != null; t = t.parent) if (ReferenceEquals(t.gameObject, root)) return true; return false; }).ToList();

        // Awake runs at once, or when the scene being built is complete.
        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (waking != null) waking.Add(b);
                else b.Call("Awake");
            }
        }

        internal static void Run(Routine r)
        {
            if (Resume(r)) routines.Add(r);
        }

        static bool Resume(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            // Any yield other than WaitForSeconds, WaitForEndOfFrame included, resumes on the next
            // frame's routine pass, whereas Unity resumes WaitForEndOfFrame at the end of the same
            // frame.
            r.wake = r.steps.Current is WaitForSeconds w ? now + w.seconds : 0;
            return true;
        }

        // Destroys every object that DontDestroyOnLoad does not keep, then builds the named scene.
        internal static void Load(string scene)
        {
            foreach (var g in all.Where(g => !Root(g).kept).ToList()) Kill(g);
            waking = new List<MonoBehaviour>();
            SceneManager.scenes[scene]();
            var built = waking;
            waking = null;
            foreach (var b in built) b.Call("Awake");
        }

        static void Kill(GameObject g)
        {
            foreach (var x in Tree(g))
            {
                x.destroyed = true;
                x.components.ForEach(c => c.destroyed = true);
                all.Remove(x);
            }
        }

        static MonoBehaviour[] Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();

        // One frame of 1/60 s, scaled by Time.timeScale.
        internal static void Step()
        {
            Time.deltaTime = Time.timeScale / 60f;
            now += Time.deltaTime;
            // Physics runs once a frame on the scaled frame time and before Start, whereas Unity
            // steps it on a fixed 0.02 s timestep and calls Start before a script's first physics
            // step.
            Physics2D.Step();
            foreach (var b in Behaviours())
                if (!b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            foreach (var b in Behaviours()) b.Call("Update");
            foreach (var b in Behaviours()) b.Call("LateUpdate");
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r) || now < r.wake - 1e-6) continue;
                if (r.owner.destroyed) routines.Remove(r);
                else if (r.invoke != null)
                {
                    routines.Remove(r);
                    r.owner.Call(r.invoke);
                }
                else if (!Resume(r)) routines.Remove(r);
            }
            foreach (var a in Object.FindObjectsOfType<Animation>()) a.Advance();
            var scene = SceneManager.loading;
            SceneManager.loading = null;
            if (scene != null) Load(scene);
            doomed.ForEach(Kill);
            doomed.Clear();
            Input.before = new HashSet<KeyCode>(Input.held);
        }
    }
}
