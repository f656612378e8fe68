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
        var sw = System.Diagnostics.Stopwatch.StartNew();
        Engine.Run(10);
        P("600 frames ms " + sw.ElapsedMilliseconds);
    }
}
