// The player: does the Unity host's part. It builds each scene's objects in code, runs frames on the
// engine stand-in (stubs/), takes one typed command a line and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using Object = UnityEngine.Object;

static class Player
{
    /// <summary>
    /// Printed for an unknown first word, a missing argument or a number that will not parse, and
    /// in those cases the screen line is not printed.
    /// </summary>
    const string Usage = "commands: right S, left S, jump, key, wait S, click NAME";
    /// <summary>
    /// Built in Main before any scene is loaded, and handed to the GameManager of both level
    /// variants by BuildLevel.
    /// </summary>
    static GameObject santaPrefab;
    /// <summary>
    /// Set by the wrapper from Scene each time a scene is built, so Screen's first part names the
    /// scene built most recently.
    /// </summary>
    static string scene;

    static void Main()
    {
        // With the invariant culture, double.Parse reads "1.5" and ToString("0.0") writes a dot on
        // any machine; otherwise "right 1.5" could fail to parse or parse differently.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The Santa template must exist before the first Load, because BuildLevel copies the field
        // into each GameManager while the scene is built.
        santaPrefab = BuildSanta();
        Scene("Menu", BuildMenu);
        Scene("Main", () => BuildLevel(false));
        Scene("Main_Dark", () => BuildLevel(true));
        Scene("End_MerryChristmas", () => new GameObject("Canvas").AddComponent<EndScene>());
        // Engine.Load builds the Menu at once rather than at the end of a frame, so the first
        // screen line already shows it.
        Engine.Load("Menu");
        Console.WriteLine(Screen());
        string line;
        // Ends at end of input, or once a script has called Application.Quit, which sets
        // Application.quitting.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                switch (words[0])
                {
                    // Holds RightArrow for the given seconds, for example "right 1.5" gives
                    // Math.Round(90) = 90 frames.
                    case "right": Run(double.Parse(words[1]), KeyCode.RightArrow); break;
                    case "left": Run(double.Parse(words[1]), KeyCode.LeftArrow); break;
                    // Space is held for exactly one frame, the frame on which a key press counts
                    // as a key-down.
                    case "jump": Run(1 / 60.0, KeyCode.Space); break;
                    // Return is held for one frame, then 60 frames pass with no key held so that
                    // whatever it starts can run on.
                    case "key": Run(1 / 60.0, KeyCode.Return); Run(1); break;
                    case "wait": Run(double.Parse(words[1])); break;
                    // Sends NAME as a message to the Menu's object, or to the EndScene's object
                    // when there is no Menu, and does nothing when neither is active; the cast to
                    // Component lets ?? pick between the two types.
                    case "click":
                        ((Component)Object.FindObjectOfType<Menu>() ?? Object.FindObjectOfType<EndScene>())?.gameObject.SendMessage(words[1]);
                        break;
                    // continue skips the screen line, so only the usage text is printed.
                    default: Console.WriteLine(Usage); continue;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // Only parse and argument errors land here; exceptions inside script methods are
                // caught and logged by MonoBehaviour.Call and do not reach this loop.
                Console.WriteLine(Usage);
                continue;
            }
            Console.WriteLine(Screen());
        }
    }

    // Holds the keys for that many seconds of frames, then lets them go.
    static void Run(double seconds, params KeyCode[] keys)
    {
        Input.held = new HashSet<KeyCode>(keys);
        // The frame count is Math.Round(seconds * 60), for example "wait 0.5" gives 30 frames and
        // "wait 0.001" gives 0, and the loop stops early once a script quits.
        for (int i = 0; i < Math.Round(seconds * 60) && !Application.quitting; i++) Engine.Step();
        // Input.before still holds the last frame's keys until the next Step, so a key held at the
        // end of one Run is not a key-down on the first frame of the next.
        Input.held.Clear();
    }

    /// <summary>
    /// Builds one line from the scene name and whichever of Santa, the ghost, the gift, the speech
    /// bubble, the help panel, playing animations and playing sounds exist, joined by " | ".
    /// </summary>
    static string Screen()
    {
        var parts = new List<string> { scene };
        var santa = Object.FindObjectOfType<Santa>();
        if (santa != null)
        {
            var animator = santa.GetComponent<Animator>();
            // Jump and Dead are appended only while those Animator bools are true.
            parts.Add("Santa " + Place(santa.transform) + " " + santa.state + (animator.GetBool("Jump") ? " Jump" : "") + (animator.GetBool("Dead") ? " Dead" : ""));
        }
        var ghost = Object.FindObjectOfType<Ghost>();
        if (ghost != null) parts.Add("Ghost " + Place(ghost.transform));
        var gift = Object.FindObjectOfType<Gift>();
        // The gift appears only once its Animator's Collected bool has been set.
        if (gift != null && gift.GetComponent<Animator>().GetBool("Collected")) parts.Add("Gift Collected");
        var bubble = Object.FindObjectOfType<DialogueManager>();
        // The bubble's text is shown in quotes only while its SpriteRenderer is enabled.
        if (bubble != null && bubble.GetComponent<SpriteRenderer>().enabled) parts.Add("\"" + bubble.text.text + "\"");
        var menu = Object.FindObjectOfType<Menu>();
        if (menu != null && menu.HowToPlayPanel.activeSelf) parts.Add("How to play");
        // Each playing Animation adds "object: clip", for example "Main Camera: Shake".
        parts.AddRange(Object.FindObjectsOfType<Animation>().Where(a => a.isPlaying).Select(a => a.name + ": " + a.playing.name));
        // Each playing AudioSource adds its clip name and volume to two decimals, for example
        // "Main 1.00".
        parts.AddRange(Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name + " " + s.volume.ToString("0.00")));
        return string.Join(" | ", parts);
    }

    /// <summary>
    /// Formats x and y to one decimal, for example "14.0,0.3".
    /// </summary>
    static string Place(Transform t) => t.position.x.ToString("0.0") + "," + t.position.y.ToString("0.0");

    /// <summary>
    /// Registers a builder under the scene's name in SceneManager.scenes, which Engine.Load calls,
    /// and records the name before building.
    /// </summary>
    static void Scene(string name, Action build) => SceneManager.scenes[name] = () =>
    {
        scene = name;
        build();
    };

    /// <summary>
    /// A named, tagged object placed at (x, y) with z left at 0.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// By default a 1 by 2 trigger box; passing trigger false makes it a solid box that stops
    /// bodies.
    /// </summary>
    static GameObject Box(string name, float x, float y, string tag, float width = 1, float height = 2, bool trigger = true)
    {
        var go = Make(name, x, y, tag);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Each event's function is sent by SendMessage to the clip's object when playback passes the
    /// event's time.
    /// </summary>
    static AnimationClip Clip(string name, float length, params (string function, float time)[] events)
    {
        var clip = new AnimationClip { name = name, length = length };
        foreach (var e in events) clip.AddEvent(new AnimationEvent { functionName = e.function, time = e.time });
        return clip;
    }

    /// <summary>
    /// Registers each clip under its own name, so Play(name) finds it by that name.
    /// </summary>
    static void AddClips(Animation anim, params AnimationClip[] clips)
    {
        foreach (var clip in clips) anim.AddClip(clip, clip.name);
    }

    static Soundtrack Track(string name) =>
        new Soundtrack { Name = name, clip = new AudioClip { name = name }, volume = 1, pitch = 1, loop = true };

    // Built once, kept inactive and out of scene loads; GameManager instantiates it.
    static GameObject BuildSanta()
    {
        var go = new GameObject("Santa");
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>().offset = new Vector2(-0.5f, 0);
        var santa = go.AddComponent<Santa>();
        santa.Speed = 3;
        santa.JumpingForce = 350;
        // 1 << 8 selects layer 8, the layer BuildLevel gives the ground, so Santa's rays meet only
        // the ground.
        santa.RaycastMask = 1 << 8;
        santa.RayLength = 0.2f;
        santa.offset1 = new Vector3(-0.9f, -0.4f);
        santa.offset2 = new Vector3(-0.1f, -0.4f);
        santa.FlippedOffset = new Vector3(1, 0);
        // Because the light is a child of Santa, Instantiate copies it too and points the copy's
        // Light field at the copied light.
        santa.Light = new GameObject("Light");
        santa.Light.transform.parent = go.transform;
        santa.Light.AddComponent<Animation>().clip = Clip("Light_On", 2);
        // Inactive, the template is skipped by FindObjectOfType, Screen and the frame loop;
        // Instantiate makes its copy active.
        go.SetActive(false);
        // Marked as kept, so Engine.Load does not destroy the template on a scene change.
        Object.DontDestroyOnLoad(go);
        return go;
    }

    static void BuildMenu()
    {
        new GameObject("AudioManager").AddComponent<AudioManager>().sounds = new[] { Track("Main"), Track("End") };
        var transitions = new GameObject("MySceneManager");
        // _ChangeScene comes once StopAllSound's fade has ended.
        AddClips(transitions.AddComponent<Animation>(), Clip("Fade", 2, ("_ChangeScene", 1.5f)),
            Clip("Circle_Rolling", 2, ("_ChangeScene", 1.5f)), Clip("Fade_White", 2, ("_ChangeScene", 1.5f)));
        transitions.AddComponent<MySceneManager>();
        var canvas = new GameObject("Canvas");
        var panel = new GameObject("HowToPlayPanel");
        panel.transform.parent = canvas.transform;
        panel.SetActive(false);
        // Awake is deferred until the whole scene is built, so the panel is assigned before Menu's
        // Awake runs.
        canvas.AddComponent<Menu>().HowToPlayPanel = panel;
    }

    static void BuildLevel(bool dark)
    {
        // Awake runs after BuildLevel returns, so the prefab and the transition type are already
        // set when it runs.
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.SantaPrefab = santaPrefab;
        manager.TransitionEffect = MySceneManager.TransitionType.Fade;

        // The MainCamera tag is what Camera.main looks for.
        var cam = Make("Main Camera", 0, 0, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<Camera2DFollow>();
        var camAnim = cam.AddComponent<Animation>();
        camAnim.clip = Clip("Shake", 1);
        // Each pan ends with a ReturnPlayingState event at 2 s, which Camera2DFollow forwards to
        // Santa; in the dark level the pan to the house also sends PlayLightAnim at 1 s.
        AddClips(camAnim, Clip("Camera_to_gift", 2, ("ReturnPlayingState", 2)), Clip("Camera_to_ghost", 2, ("ReturnPlayingState", 2)));
        if (dark) AddClips(camAnim, Clip("Camera_to_house", 2, ("PlayLightAnim", 1), ("ReturnPlayingState", 2)));

        var bubble = Make("DialogueManager");
        var dialogue = bubble.AddComponent<DialogueManager>();
        dialogue.text = bubble.AddComponent<Text>();
        dialogue.offset = new Vector3(0, 2);
        // The renderer starts disabled, so Screen shows no speech until it is enabled.
        bubble.AddComponent<SpriteRenderer>().enabled = false;
        AddClips(bubble.AddComponent<Animation>(), Clip("DialoguePopUp", 0.3f));

        // Ground from x -2 to 30 on the "Ground" layer, with the fall-down area past its left edge.
        Box("Ground", 14, -1, "Untagged", 32, 1, false).layer = 8;
        // Centred at x -6 and 12 wide, this trigger spans x -12 to 0 and y -9 to -7, below the
        // ground and past its left edge.
        Box("Falldown Area", -6, -8, "Falldown Area", 12, 2);
        Box("point (1)", 0, 0, "Respawn Point").AddComponent<RespawnPoint>();
        Box("point (2)", 6, 0, "Respawn Point").AddComponent<RespawnPoint>();
        Box("opening", 3, 0, "Dialogue trigger");
        Box("meet_ghost", 9, 0, "Dialogue trigger");
        // A 1 by 1 trigger at (14, 0.3) tagged Enemy, whose bounds lie at x 12 and 16.
        var ghost = Box("Ghost", 14, 0.3f, "Enemy", 1, 1).AddComponent<Ghost>();
        ghost.LeftBound = Make("LeftBound", 12).transform;
        ghost.RightBound = Make("RightBound", 16).transform;
        ghost.FloatingMagnitude = 0.2f;
        Box("collect_gift_1", 19, 0, "Dialogue trigger");
        // The dark level gets two more dialogue triggers instead of a gift, and the return skips
        // building the gift.
        if (dark)
        {
            Box("collect_gift_2", 21, 0, "Dialogue trigger");
            Box("KnockKnock", 26, 0, "Dialogue trigger");
            return;
        }
        // The light level's gift sits at x 21 with an Animator, whose Collected bool is the one
        // Screen reads.
        var gift = Box("Gift", 21, 0, "Gift", 1, 1);
        gift.AddComponent<Animator>();
        gift.AddComponent<Gift>();
    }
}
