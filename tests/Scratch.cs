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
        var hm = Player.GetComponent<HealthManager>();
        hm.TakeDamage(2000, 3, 3);
        P(Program.Show(Player));
        for (int i = 0; i < 3; i++) { Engine.Step(); P(i + " " + Program.Show(Player) + " hit " + hm.IsHit + " v " + Player.GetComponent<Rigidbody2D>().velocity); }
        foreach (var l in Engine.Log.Where(l => l.StartsWith("Error")).Distinct().Take(10)) P(l);
    }
}
