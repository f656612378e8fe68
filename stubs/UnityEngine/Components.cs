// Stand-in for Unity's built-in components and services (Animator, audio, particles, renderers,
// Camera, Time, Input, PlayerPrefs, Resources, Debug, Application) and for the phone's Java side,
// whose calls are only recorded in Engine.Log. A plain host for the scripts. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }
    public class Sprite : Object { }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public int shortNameHash { get { return Animator.StringToHash(stateName); } }
        public float normalizedTime;
        public bool IsName(string name) { return name == stateName; }
    }

    /// <summary>Keeps the state played and the parameters; clips and their events are art.</summary>
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        internal string state = string.Empty;
        internal float normalizedTime;
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>
        /// Unity computes this hash differently, so the numbers here do not match Unity's; each
        /// name hashed is also kept in a table so that Play by hash can find the name again.
        /// </summary>
        public static int StringToHash(string name)
        {
            int h = 0;
            foreach (char c in name ?? string.Empty) h = h * 31 + c;
            names[h] = name;
            return h;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            state = stateName;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>
        /// A hash that never went through StringToHash here plays an empty state name; the layer
        /// argument is ignored in both Play overloads and in GetCurrentAnimatorStateInfo, which
        /// keep one state for the whole animator.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0)
        {
            names.TryGetValue(stateNameHash, out string n);
            Play(n ?? string.Empty, layer, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = state, normalizedTime = normalizedTime };
        }

        public void SetInteger(string name, int value) { ints[name] = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public int GetInteger(string name) { ints.TryGetValue(name, out int v); return v; }
        public float GetFloat(string name) { floats.TryGetValue(name, out float v); return v; }
        public bool GetBool(string name) { bools.TryGetValue(name, out bool v); return v; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        double startedAt;
        float seek;

        /// <summary>Starts from the time set while stopped, else from the beginning.</summary>
        public void Play() { playing = clip != null; startedAt = Engine.realTime - seek; seek = 0; }
        public void Stop() { playing = false; }

        public bool isPlaying
        {
            get { return playing && (loop || Engine.realTime - startedAt < clip.length); }
        }

        public float time
        {
            get { return playing ? (float)(Engine.realTime - startedAt) : 0; }
            set { if (playing) startedAt = Engine.realTime - value; else seek = value; }
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        /// <summary>
        /// Unity's Material is made from a shader; this stub takes the names of its color
        /// properties instead, each starting white.
        /// </summary>
        public Material(params string[] colorProperties)
        {
            foreach (string p in colorProperties) colors[p] = Color.white;
        }

        public bool HasProperty(string name) { return colors.ContainsKey(name); }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { colors.TryGetValue(name, out Color c); return c; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.Objects())
                    if (g.tag == "MainCamera" && g.activeInHierarchy)
                    {
                        Camera c = g.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, whereas Unity reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)Engine.time; } }
    }

    /// <summary>
    /// Only a few keys exist here, and their numeric values differ from Unity's KeyCode, so casts
    /// to or from int do not match.
    /// </summary>
    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Escape, Return, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// Presses, releases and touches given through Engine take effect at the next NextFrame; a
    /// touch lasts one frame in the Began phase only, and mousePosition stays at the last touch.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> toPress = new HashSet<KeyCode>(), toRelease = new HashSet<KeyCode>();
        static Touch? pendingTouch;
        static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        internal static void Press(KeyCode key) { toPress.Add(key); }
        internal static void Release(KeyCode key) { toRelease.Add(key); }

        internal static void Touch(Vector2 point)
        {
            pendingTouch = new Touch { phase = TouchPhase.Began, position = point };
            mousePosition = point;
        }

        internal static void NextFrame()
        {
            down.Clear(); up.Clear();
            foreach (KeyCode k in toPress) { if (held.Add(k)) down.Add(k); }
            foreach (KeyCode k in toRelease) { if (held.Remove(k)) up.Add(k); }
            toPress.Clear(); toRelease.Clear();
            current = pendingTouch.HasValue ? new[] { pendingTouch.Value } : new Touch[0];
            pendingTouch = null;
        }

        internal static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear(); toPress.Clear(); toRelease.Clear();
            pendingTouch = null; current = new Touch[0]; mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Kept in memory only and cleared by Engine.Reset, unlike Unity, which stores the values
    /// between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            return prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Engine.Resource(path) as T; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Record(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Record("Error: " + message); }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static void OpenURL(string url) { Engine.Record("Application.OpenURL(" + url + ")"); }
        public static void Quit() { Engine.Record("Application.Quit()"); }
    }

    /// <summary>The phone's Java side is not here: each call is recorded as a line of Engine.Log.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className, true, args) { }

        protected AndroidJavaObject(string className, bool record, object[] args)
        {
            this.className = className;
            if (record) Record("new", args);
        }

        protected void Record(string method, object[] args)
        {
            string list = string.Join(", ", (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.className : a + ""));
            Engine.Record("Android " + className + "." + method + "(" + list + ")");
        }

        protected static T Result<T>(string className)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className, false, null);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }

        /// <summary>
        /// Returns default(T), or for AndroidJavaObject a placeholder named after the call, rather
        /// than a value from Java.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<T>(className + "." + methodName);
        }

        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName, null);
            return Result<T>(className + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false, null) { }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; }
    }
}
