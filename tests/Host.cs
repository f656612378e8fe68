/*
 * Static helpers that every test class imports with using static: they start scenes, find objects
 * by path, click, send messages, press keys, read the log and read player state. Test
 * parallelization is off for the assembly because all tests share the static Engine and Library
 * state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes as its commands do.</summary>
static class Host
{
    /// <summary>
    /// Both start calls clear Library.IsPause first, so a test never inherits a pause from the one
    /// before.
    /// </summary>
    public static void Main() { Library.IsPause = false; Program.Start(); }
    public static void Level(int n = 1) { Library.IsPause = false; Program.Start("Level" + n); }
    /// <summary>
    /// In the stub, LoadScene only records the scene; the two steps let it load and start.
    /// </summary>
    public static void Reload() { UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); Engine.Step(); Engine.Step(); }
    public static GameObject O(string path) { return Program.Find(path); }
    public static T C<T>(string path) { return O(path).GetComponent<T>(); }
    /// <summary>
    /// Fails the test, naming the path, when Program.Click returns false.
    /// </summary>
    public static void Click(string path) { Assert.True(Program.Click(path), path); Engine.Step(); }
    public static void Send(string path, string method) { O(path).SendMessage(method); Engine.Step(); }
    public static void Send(string path, string method, object arg) { O(path).SendMessage(method, arg); Engine.Step(); }
    public static string Text(string path) { return C<Text>(path).text; }
    public static bool Logged(string part) { return Engine.Log.Any(l => l.Contains(part)); }
    public static int Count(string part) { return Engine.Log.Count(l => l.Contains(part)); }
    public static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error")); }
    public static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
    /// <summary>
    /// A key tap spans two frames: the key is pressed on one step and released on the next.
    /// </summary>
    public static void Key(KeyCode k) { Engine.Press(k); Engine.Step(); Engine.Release(k); Engine.Step(); }
    public static HealthManager Hm { get { return Player.GetComponent<HealthManager>(); } }
    public static PowerManager Pm { get { return Player.GetComponent<PowerManager>(); } }
    public static Controller Ctl { get { return Player.GetComponent<Controller>(); } }
    public static Config Cf { get { return Player.GetComponent<Config>(); } }
    /// <summary>
    /// Reads HealthManager's private CurrentHealth. Private searches only the object's own type, so
    /// a field declared in a base class is not found, and GetValue is then called on null.
    /// </summary>
    public static int Health { get { return (int)Private(Hm, "CurrentHealth"); } }
    /// <summary>A private field's value, for state that the scripts keep to themselves.</summary>
    public static object Private(object o, string field) { return o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o); }
    public static void Place(GameObject g, float x, float y) { g.transform.position = new Vector3(x, y, 0); }
    public static bool State(GameObject g, string name) { return g.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(name); }
    public static bool State(string path, string name) { return State(O(path), name); }
    public static AudioSource Source(int i) { return O("Sound Manager").GetComponents<AudioSource>()[i]; }

    /// <summary>The screen point over a world point, for the level camera.</summary>
    public static Vector2 ScreenOf(float x, float y)
    {
        Vector3 c = Camera.main.transform.position;
        // The view spans 10 world units in height at 1920 by 1080, so half its width is 5 * 1920 /
        // 1080, about 8.89. The camera's own position maps to (960, 540), and a point 5 above it
        // maps to y 1080.
        return new Vector2(((x - c.x) / (5 * 1920f / 1080) + 1) / 2 * 1920, ((y - c.y) / 5 + 1) / 2 * 1080);
    }
}
