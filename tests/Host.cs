using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes as its commands do.</summary>
static class Host
{
    public static void Main() { Library.IsPause = false; Program.Start(); }
    public static void Level(int n = 1) { Library.IsPause = false; Program.Start("Level" + n); }
    public static void Reload() { UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); Engine.Step(); Engine.Step(); }
    public static GameObject O(string path) { return Program.Find(path); }
    public static T C<T>(string path) { return O(path).GetComponent<T>(); }
    public static void Click(string path) { Assert.True(Program.Click(path), path); Engine.Step(); }
    public static void Send(string path, string method) { O(path).SendMessage(method); Engine.Step(); }
    public static void Send(string path, string method, object arg) { O(path).SendMessage(method, arg); Engine.Step(); }
    public static string Text(string path) { return C<Text>(path).text; }
    public static bool Logged(string part) { return Engine.Log.Any(l => l.Contains(part)); }
    public static int Count(string part) { return Engine.Log.Count(l => l.Contains(part)); }
    public static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error")); }
    public static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
    public static void Key(KeyCode k) { Engine.Press(k); Engine.Step(); Engine.Release(k); Engine.Step(); }
}
