using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class Scratch
{
    static void P(object o) { System.IO.File.AppendAllText("/tmp/out.txt", o + "\n"); }
    [Fact]
    public void Try()
    {
        Level();
        GameObject raditz = GameObject.Find("Raditz");
        raditz.GetComponent<EnemyHealth>().TakeDamage(10, 0, 100);
        Transform ui = raditz.transform.FindChild("UI");
        P("children " + ui.childCount + " " + ui.GetChild(0).name + " sub " + ui.GetChild(0).childCount);
        Transform number = ui.GetChild(0);
        number.FindChild("Text").gameObject.SendMessage("EndEffect");
        Engine.Step();
        P("after " + (bool)number + " " + ui.childCount);
        foreach (var l in Engine.Log.Where(l => l.StartsWith("Error")).Distinct().Take(10)) P(l.Substring(0, Math.Min(l.Length, 600)));
    }
}
