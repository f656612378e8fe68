/*
 * Spawns effect prefabs by name near enemies in level 1 and checks their results through health
 * bars, audio clips, camera shake and object lifetimes. Each test begins with Ready, then spawns
 * an effect and drives time with Engine.Step or Engine.Run before asserting. Assert.False on a
 * GameObject passes once the object is destroyed, through Unity's bool conversion.
 */
using UnityEngine;
using Xunit;
using static Host;

public class EffectTests
{
    /// <summary>
    /// Health is read as the x scale of HealthBar/Bar: 1 means untouched, so tests check for
    /// exactly 1 or for a drop below it.
    /// </summary>
    static float Bar(string enemy) { return GameObject.Find(enemy).transform.FindChild("HealthBar").FindChild("Bar").localScale.x; }
    static GameObject Spawn(string effect, float x) { return Object.Instantiate(Effects.Instance.GetEffectByName(effect), new Vector3(x, 0, 0), Quaternion.identity); }

    static void Ready()
    {
        Level();
        Player.transform.position = new Vector3(30, 0, 0);
        GameObject.Find("Cell").transform.position = new Vector3(38, 0, 0);
        Library.IsPause = true;
        Engine.Step();
        Key(KeyCode.K);
    }

    [Fact]
    public void L17_BulletFliesToItsTargetAndExplodesOnTheFirstEnemy()
    {
        Ready();
        // Raditz at 38.6 stands just past Cell at 38 on the path of a bullet fired from x 31, so
        // its bar staying at 1 shows that the bullet stopped at Cell.
        GameObject.Find("Raditz").transform.position = new Vector3(38.6f, 0, 0);
        GameObject dan = Spawn("Dan", 31);
        Engine.Run(0.6f);
        Assert.False(dan);
        Assert.True(Bar("Cell") < 1);
        Assert.Equal(1f, Bar("Raditz"));
        Assert.Equal("Sound 9", O("Sound Manager").GetComponents<AudioSource>()[3].clip.name);
        Assert.True(GameObject.Find("Trung don 1(Clone)"));
        GameObject pierce = Spawn("Dan", 31);
        // With SingleEnemy off, the second bullet must also reach Raditz, and it is gone after 1.5
        // s more.
        pierce.GetComponent<Bullet>().SingleEnemy = false;
        Engine.Run(0.8f);
        Assert.True(Bar("Raditz") < 1);
        Engine.Run(1.5f);
        Assert.False(pierce);
    }

    [Fact]
    public void L17_UntilEffectShakesFlashesAndHurtsTheOthers()
    {
        Ready();
        GameObject.Find("Raditz").transform.position = new Vector3(39.2f, 0, 0);
        Spawn("Tia dan", 31);
        GameObject fx = null;
        // Polls for at most 60 frames and stops at the first frame where the clone exists.
        for (int i = 0; i < 60 && !fx; i++) { Engine.Step(); fx = GameObject.Find("Xanh xoay(Clone)"); }
        Assert.True(fx);
        Engine.Step();
        Assert.Same(GameObject.Find("Cell"), fx.GetComponent<UntilEffect>().Target);
        Assert.True(Camera.main.GetComponent<MainCamera>().IsShake);
        Assert.True(Bar("Raditz") < 1);
        Engine.Run(0.5f);
        Assert.False(fx);
        Engine.Run(1);
        Assert.False(Camera.main.GetComponent<MainCamera>().IsShake);
    }

    [Fact]
    public void L17_PlayerBeamAndEventHelpers()
    {
        Ready();
        GameObject beam = Spawn("Tia sang xanh to", 36);
        Engine.Step();
        Engine.Step();
        Assert.True(Bar("Cell") < 1);
        beam.transform.GetChild(0).gameObject.SendMessage("OnDestroyParent");
        Engine.Step();
        Assert.False(beam);
        GameObject raditz = GameObject.Find("Raditz");
        raditz.GetComponent<EnemyHealth>().TakeDamage(10, 0, 100);
        Transform number = raditz.transform.FindChild("UI").GetChild(0);
        number.FindChild("Text").gameObject.SendMessage("EndEffect");
        Engine.Step();
        Assert.False(number);
        // Main loads the main scene; Text22 moves the Play label to x -29.4, and clicking Play
        // puts it back at -23.8 while hiding GB.
        Main();
        O("UI/Buttons/GB").SendMessage("Text22");
        Assert.Equal(-29.4f, O("UI/Buttons/Play/Text").transform.localPosition.x);
        O("UI/Buttons/GB").SendMessage("OnClose");
        Assert.True(O("UI/Buttons/GB").activeSelf);
        Assert.False(O("UI/Buttons/Xet").activeSelf);
        Assert.False(O("UI/Buttons/Sparks").activeSelf);
        Click("UI/Buttons/Play");
        Assert.False(O("UI/Buttons/GB").activeSelf);
        Assert.Equal(-23.8f, O("UI/Buttons/Play/Text").transform.localPosition.x);
    }
}
