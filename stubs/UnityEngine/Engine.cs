// Stand-in for the Unity player loop and its host side: scenes made by registered builders,
// frames, messages, coroutines, Invoke, destroys and input. A plain host for the scripts, not
// the engine. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending { public Object target; public string method; public double at; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Pending> destroys = new List<Pending>();
        internal static bool building;
        internal static double time, realTime;
        internal static long frame, version;
        internal static string sceneName = string.Empty, pendingScene;
        internal static AsyncOperation pendingOperation;

        public static readonly List<string> Log = new List<string>();

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        public static void AddResource(string path, Object asset) { resources[path] = asset; }

        internal static Object Resource(string path)
        {
            resources.TryGetValue(path, out Object o);
            return o;
        }

        public static void Prefab(GameObject go)
        {
            go.prefab = true;
            foreach (Transform t in go.transform) Prefab(t.gameObject);
            objects.Remove(go);
        }

        public static void Reset()
        {
            objects.Clear(); scenes.Clear(); resources.Clear(); coroutines.Clear(); invokes.Clear();
            destroys.Clear(); Log.Clear(); PlayerPrefs.DeleteAll(); Input.Clear(); Physics2D.Clear();
            time = realTime = 0; frame = 0; sceneName = string.Empty; pendingScene = null;
            pendingOperation = null; building = false;
            Time.timeScale = 1; Time.deltaTime = 0; AudioListener.volume = 1;
            Random.InitState(0);
        }

        public static void Press(KeyCode key) { Input.Press(key); }
        public static void Release(KeyCode key) { Input.Release(key); }
        public static void Touch(Vector2 screenPoint) { Input.Touch(screenPoint); }

        public static void Focus(bool hasFocus)
        {
            foreach (MonoBehaviour mb in Scripts())
                if (mb.go.activeInHierarchy) Call(mb, "OnApplicationFocus", new object[] { hasFocus });
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-6f; t += 1 / 60f) Step();
        }

        /// <summary>
        /// Each step runs FixedUpdate exactly once with the frame's delta, whereas Unity runs it on
        /// a fixed timestep zero or more times per frame.
        /// </summary>
        public static void Step(float seconds = 1 / 60f)
        {
            frame++;
            version++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            realTime += seconds;
            Input.NextFrame();
            foreach (MonoBehaviour mb in Scripts())
                if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start", null); }
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && Runs(mb)) Call(mb, "FixedUpdate", null);
            Physics2D.Step(Time.deltaTime);
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && Runs(mb)) Call(mb, "Update", null);
            // Only WaitForSeconds delays a coroutine by time; any other yielded value, another
            // coroutine included, resumes it on the next frame, whereas Unity waits for a nested
            // coroutine to finish.
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (frame >= c.resumeFrame && time >= c.waitUntil) StepCoroutine(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Pending p in invokes.ToArray())
            {
                if (p.target.destroyed) { invokes.Remove(p); continue; }
                if (time < p.at) continue;
                invokes.Remove(p);
                Call((MonoBehaviour)p.target, p.method, null);
            }
            foreach (Animator a in Components<Animator>())
                if (a.enabled && a.go.activeInHierarchy) a.normalizedTime += Time.deltaTime * a.speed;
            foreach (Pending p in destroys.ToArray())
                if (time >= p.at) { destroys.Remove(p); DestroyNow(p.target); }
            if (pendingScene != null) LoadNow();
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb._enabled && mb.go.activeInHierarchy; }

        internal static IEnumerable<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToArray(); }

        static IEnumerable<T> Components<T>()
        {
            return Objects().SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        static IEnumerable<MonoBehaviour> Scripts() { return Components<MonoBehaviour>(); }

        internal static void Register(GameObject g) { objects.Add(g); version++; }

        internal static void StepCoroutine(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { c.done = true; return; }
            c.resumeFrame = frame + 1;
            c.waitUntil = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        /// <summary>Calls a message of any access level; false when the script has none.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object[] args)
        {
            int count = args == null ? 0 : args.Length;
            var key = (mb.GetType(), name, count);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
                methods[key] = m;
            }
            if (m == null) return false;
            if (count == 1) args = new[] { Convert(args[0], m.GetParameters()[0].ParameterType) };
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        static object Convert(object v, Type type)
        {
            if (v == null || type.IsInstanceOfType(v)) return v;
            if (type.IsEnum) return Enum.Parse(type, v.ToString());
            return System.Convert.ChangeType(v, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static void Report(Exception e) { Debug.LogError("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour mb) Call(mb, "Awake", null);
            }
            if (c is Behaviour b && b._enabled && !b.live && !c.destroyed && c.go.activeInHierarchy) SetLive(b, true);
        }

        internal static void SetLive(Behaviour b, bool live)
        {
            if (b.live == live) return;
            b.live = live;
            if (b is MonoBehaviour mb) Call(mb, live ? "OnEnable" : "OnDisable", null);
        }

        internal static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (g.activeInHierarchy && !c.destroyed) Wake(c);
            foreach (Transform t in g.transform)
                if (t.go._activeSelf && t.go.activeInHierarchy) Activate(t.go);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is Behaviour b) SetLive(b, false);
            foreach (Coroutine c in coroutines)
                if (c.owner.go == g) c.done = true;
            foreach (Transform t in g.transform)
                if (t.go._activeSelf) Deactivate(t.go);
        }

        internal static void QueueDestroy(Object o, float t)
        {
            destroys.Add(new Pending { target = o, at = t <= 0 ? double.MinValue : time + t });
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed || o.destroying) return;
            o.destroying = true;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                Dispose(g);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is Behaviour b) SetLive(b, false);
                if (c.awoken && c is MonoBehaviour mb) Call(mb, "OnDestroy", null);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Dispose(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c.awoken && c is MonoBehaviour mb) Call(mb, "OnDestroy", null);
                c.destroyed = true;
            }
            foreach (Transform t in g.transform.children.ToArray()) Dispose(t.go);
            g.destroyed = true;
            objects.Remove(g);
        }

        internal static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); Physics2D.Clear();
            sceneName = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (g.activeInHierarchy && !c.destroyed) Wake(c);
            if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation.progress = 1; pendingOperation = null; }
        }

        internal static void Record(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }
    }
}
