// Stand-in for the Unity engine's player loop and services: frames and time, Awake/OnEnable/Start/
// Update/FixedUpdate calls, input set by the host, resources, logging, audio, camera and URLs.
// What a player would see and hear is recorded in Engine.Records for the host to print.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Audio;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by exactly this step, so Time.deltaTime outside FixedUpdate is
        /// always 1/60, while Unity measures each frame's real duration.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Log lines, sounds, opened addresses and mixer changes since the host last took them.</summary>
        public static List<string> Records { get; } = new List<string>();

        public static void Record(string line) => Records.Add(line);

        /// <summary>One frame: fixed steps that fit, the host's UI events, Start and Update, then the destroys.</summary>
        public static void Frame(Action uiEvents = null)
        {
            Time.now += FrameTime;
            Time.inFixed = true;
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                foreach (var b in behaviours.ToList().Where(b => b.started && Runs(b))) Call(b, "FixedUpdate");
            }
            Time.inFixed = false;

            if (uiEvents != null) Guard(uiEvents);

            foreach (var b in behaviours.ToList())
            {
                if (!Runs(b)) continue;
                if (!b.started)
                {
                    b.started = true;
                    // A Start that returns an IEnumerator is invoked but its result is dropped, so
                    // it never runs as a coroutine, unlike Unity, which starts it as one.
                    Call(b, "Start");
                    if (!Runs(b)) continue;
                }
                // Only FixedUpdate, Start and Update run each frame, while Unity also calls
                // LateUpdate after every Update and advances coroutines.
                Call(b, "Update");
            }

            ProcessDestroys();
            Input.EndFrame();
        }

        private static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Logs an exception as Unity does, and lets the frame go on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        internal static void Call(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method != null) Guard(() => method.Invoke(b, null));
        }

        internal static void Added(MonoBehaviour b)
        {
            if (!b.gameObject.inScene) return;
            behaviours.Add(b);
            if (b.gameObject.activeInHierarchy) Wake(b);
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed) Call(b, "OnEnable");
        }

        /// <summary>Runs Awake/OnEnable or OnDisable on the objects whose active state in the hierarchy changed.</summary>
        internal static void Activate(GameObject root, bool wasActive)
        {
            if (!root.inScene || root.activeInHierarchy == wasActive) return;
            foreach (var g in root.SelfAndDescendants())
            {
                if (!ActiveBelow(g, root)) continue;
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (wasActive) { if (b.awoken && b.enabled) Call(b, "OnDisable"); }
                    else Wake(b);
                }
            }
        }

        private static bool ActiveBelow(GameObject g, GameObject root)
        {
            for (var t = g.transform; t != null && t.gameObject != root; t = t.parent)
            {
                if (!t.gameObject.activeSelf) return false;
            }
            return true;
        }

        internal static void QueueDestroy(Object obj) => destroyQueue.Add(obj);

        /// <summary>
        /// A destroyed behaviour gets OnDisable here but never OnDestroy, while Unity calls
        /// OnDestroy on each destroyed MonoBehaviour. A single destroyed component gets neither,
        /// while Unity sends it OnDisable and OnDestroy too.
        /// </summary>
        private static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject g)
                {
                    var all = g.SelfAndDescendants().ToList();
                    foreach (var b in all.SelectMany(o => o.components).OfType<MonoBehaviour>())
                    {
                        if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    }
                    if (g.transform.parent is null) Scene.Roots.Remove(g);
                    else g.transform.parent.children.Remove(g.transform);
                    foreach (var o in all)
                    {
                        o.destroyed = true;
                        foreach (var c in o.components) Remove(c);
                    }
                }
                else if (obj is Component c)
                {
                    c.gameObject.components.Remove(c);
                    Remove(c);
                }
            }
        }

        private static void Remove(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b) behaviours.Remove(b);
        }
    }

    public static class Time
    {
        internal static double now;
        internal static double fixedNow;
        internal static bool inFixed;

        public static float time => (float)(inFixed ? fixedNow : now);
        public static float deltaTime => inFixed ? fixedDeltaTime : Engine.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    /// <summary>
    /// This enum has fewer members than Unity's KeyCode, and its numeric values differ, so only the
    /// names match.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Keys, mouse buttons and the pointer position are set by the host.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly bool[] mouseHeld = new bool[3];
        private static readonly bool[] mouseDown = new bool[3];
        private static readonly bool[] mouseUp = new bool[3];

        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static Vector3 mousePosition { get; set; }

        public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => mouseHeld[button];
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld && held.Add(key)) down.Add(key);
            if (!isHeld) held.Remove(key);
        }

        public static void SetMouseButton(int button, bool isHeld)
        {
            if (mouseHeld[button] == isHeld) return;
            mouseHeld[button] = isHeld;
            (isHeld ? mouseDown : mouseUp)[button] = true;
        }

        internal static void EndFrame()
        {
            down.Clear();
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 960 by 540, while Unity reports the real window or display
        /// size.
        /// </summary>
        public static int width => 960;
        public static int height => 540;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>The setting PERSISTENT_DATA_PATH, else a folder under the user's home.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string path && path.Length > 0
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Rockcrash");

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static bool isEditor => false;
        /// <summary>
        /// The platform is always LinuxPlayer and isEditor is always false, whatever system this
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url) => Engine.Record("opened " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Record("log: " + message);
        public static void LogError(object message) => Engine.Record("error: " + message);
        /// <summary>
        /// Only the exception's type name and message are recorded, while Unity's log also holds
        /// the stack trace.
        /// </summary>
        public static void LogException(Exception e) => Engine.Record($"exception: {e.GetType().Name}: {e.Message}");
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>Loads Resources/&lt;name&gt;.* from the folder beside the build output.</summary>
    public static class Resources
    {
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        private static readonly Dictionary<Type, string[]> extensions = new Dictionary<Type, string[]>
        {
            { typeof(TextAsset), new[] { ".json", ".csv", ".txt", ".bytes" } },
            { typeof(Sprite), new[] { ".png" } },
            { typeof(AudioClip), new[] { ".wav" } },
            { typeof(AudioMixer), new[] { ".mixer" } },
            { typeof(GameObject), new[] { ".prefab" } },
        };

        /// <summary>
        /// Assets come from one Resources folder beside the build output, while Unity looks in
        /// every Resources folder of the project. Sprites carry only a name. A prefab is rebuilt
        /// from its file on each call, while Unity returns the same loaded asset.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!extensions.TryGetValue(typeof(T), out var endings)) return null;
            var file = endings.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            if (file == null) return null;
            var name = Path.GetFileName(path);
            object asset;
            if (typeof(T) == typeof(TextAsset)) asset = new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
            else if (typeof(T) == typeof(Sprite)) asset = new Sprite { name = name };
            else if (typeof(T) == typeof(AudioClip)) asset = new AudioClip { name = name };
            else if (typeof(T) == typeof(AudioMixer)) asset = AudioMixer.Parse(name, File.ReadAllLines(file));
            else asset = Layout.Build(File.ReadAllText(file), inScene: false).First();
            return (T)asset;
        }
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public int sortingOrder { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public void Play() => Engine.Record($"music: {clip?.name}{(loop ? " (looping)" : "")} on {outputAudioMixerGroup?.name}");

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot == null) Engine.Record("warning: PlayOneShot was called with a null AudioClip");
            else Engine.Record($"sound: {oneShot.name} on {outputAudioMixerGroup?.name}");
        }
    }

    /// <summary>Orthographic camera; the screen is Screen.width by Screen.height pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// The first enabled camera in the scene counts as main whatever its tag, while Unity picks
        /// an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Scene.RootObjects.SelectMany(r => r.GetComponentsInChildren<Camera>(false)).FirstOrDefault(c => c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            var unitsPerPixel = 2 * orthographicSize / Screen.height;
            var p = transform.position;
            // Rotation is ignored and the z given is returned unchanged. Unity adds the camera's
            // z, so a camera at z -10 with screen z 0 gives -10 there, but 0 here.
            return new Vector3(p.x + (screen.x - Screen.width / 2f) * unitsPerPixel, p.y + (screen.y - Screen.height / 2f) * unitsPerPixel, screen.z);
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var offset = screenPoint - (Vector2)rect.position;
            var scale = rect.lossyScale;
            localPoint = new Vector2(offset.x / scale.x, offset.y / scale.y);
            // The camera and the rect's rotation are ignored, and the result is always true, while
            // Unity returns false when the screen ray misses the rectangle's plane.
            return true;
        }
    }

    /// <summary>Reads a local file at once; a failed read sets error and leaves bytes empty, as Unity's does.</summary>
    public class WWW : IDisposable
    {
        /// <summary>
        /// The file is read at once, so isDone is true right after construction, while Unity's WWW
        /// loads asynchronously.
        /// </summary>
        public WWW(string url)
        {
            try { bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url); }
            catch (IOException e) { error = e.Message; bytes = new byte[0]; }
        }

        public bool isDone => true;
        public byte[] bytes { get; }
        public string error { get; }

        public void Dispose() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    /// <summary>Read from a .mixer file: lines "group NAME" and "parameter NAME".</summary>
    public class AudioMixer : Object
    {
        private readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        internal static AudioMixer Parse(string name, IEnumerable<string> lines)
        {
            var mixer = new AudioMixer { name = name };
            foreach (var parts in lines.Select(l => l.Split(new[] { ' ' }, 2)).Where(p => p.Length == 2))
            {
                if (parts[0] == "group") mixer.groups.Add(new AudioMixerGroup { name = parts[1].Trim() });
                if (parts[0] == "parameter") mixer.parameters[parts[1].Trim()] = 0f;
            }
            return mixer;
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath) => groups.Where(g => g.name.StartsWith(subPath)).ToArray();

        public bool SetFloat(string parameterName, float value)
        {
            if (!parameters.ContainsKey(parameterName)) return false;
            parameters[parameterName] = value;
            Engine.Record($"mixer: {parameterName} = {value:0.0} dB");
            return true;
        }
    }
}
