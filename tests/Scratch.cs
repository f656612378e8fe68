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
        Player.transform.position = new Vector3(37, 0, 0);
        GameObject.Find("Raditz").transform.position = new Vector3(41, 0, 0);
        Engine.Step();
        Key(KeyCode.K);
        var ctl = Player.GetComponent<Controller>();
        P("att " + ctl.CurrentAttack + " " + ctl.CurrentDefAttack + " cell " + GameObject.Find("Cell").transform.position);
        var hits = Physics2D.RaycastAll(Player.transform.FindChild("Right").position, Vector2.right, 6, LayerMask.GetMask("Enemy", "Bird"));
        P("hits " + string.Join(",", hits.Select(h => h.collider.name)));
        GameObject skill = UnityEngine.Object.Instantiate(Effects.Instance.GetEffectByName("Xanh kill 2"), Player.transform.position, Quaternion.identity);
        Engine.Step();
        skill.SendMessage("TakeDamage", 1);
        P("bar " + GameObject.Find("Cell").transform.FindChild("HealthBar").FindChild("Bar").localScale);
        foreach (var l in Engine.Log.Where(l => l.StartsWith("Error")).Distinct().Take(10)) P(l);
    }
}
