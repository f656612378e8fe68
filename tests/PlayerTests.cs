/*
 * Loads a level and drives the spawned player with keys, animation events and direct calls to
 * check its spawn, movement, attacks, power forms, max-power pick-up, damage and hearts. Keys go
 * through Engine.Press, Engine.Release and Key, events such as EndAttacks and Damages are sent by
 * name, and time advances with Engine.Run or Engine.Step, so each assertion follows the step that
 * lets frame logic run. Library settings are changed before Reload so the respawned player picks
 * them up. Names adds a helper that lists a transform's direct children.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

public class PlayerTests
{
    /// <summary>
    /// Looked up on every read, so it reaches the current player's DamageManager even after a
    /// Reload.
    /// </summary>
    static DamageManager Dm { get { return Player.GetComponent<DamageManager>(); } }


    [Fact]
    public void L1_LevelSpawnsTheChosenCharacterScaledByItsLevel()
    {
        Level();
        // Character and level are set before Reload so the spawned player picks them up.
        Library.CurrentCharacter = "Ssj Gohan";
        Library.LevelCharacter("Ssj Gohan", 3);
        Reload();
        Assert.Equal("Ssj Gohan(Clone)", Player.name);
        Assert.Equal(Vector3.zero, Player.transform.position);
        Text lv = Player.transform.FindChild("Level").FindChild("Text").GetComponent<Text>();
        Assert.Equal("Lv.3", lv.text);
        // At level 3 the second Outline carries the colour; the level 10 and 11 checks read the
        // first.
        Assert.Equal(Library.HexToColor("#DC00FFFF"), lv.GetComponents<Outline>()[1].effectColor);
        // The level-1 form-2 table {60, 70, 120, 150, 300} asserted in L4, times 1.1 for two 5%
        // steps, gives {66, 77, 132, 165, 330}; the DamageManager holds the form-2 table because
        // the player starts in form 2.
        Assert.Equal(new[] { 66, 77, 132, 165, 330 }, Dm.MinusHealths);
        Assert.Equal(new[] { 44, 55, 88, 110, 220 }, Cf.MinusHealths1);
        Assert.Equal(2, Cf.CurrentIndex);
        Assert.Equal("Ssj Gohan 2", Player.GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Equal(Characters.SsjGohan, Player.GetComponent<Attacks>().character);
        // A new level starts with three hearts and no coins or balls.
        Assert.Equal("03", Text("Information/Hearts/Text"));
        Assert.Equal("00", Text("Information/Coins/Text"));
        Assert.Equal("00", Text("Information/Balls/Text"));
        // The non-public _Effects list is read to check the named effect was loaded at start.
        var cache = (System.Collections.IList)Private(Effects.Instance, "_Effects");
        Assert.Contains(cache.Cast<GameObject>(), g => g.name == "Tron vang");
        NoErrors();
    }

    [Fact]
    public void L1_LevelColoursAndTheHiddenLabel()
    {
        Level();
        // Hiding the label empties only the text; the level colour is still applied. At level 11
        // the first form-2 value is 60 × 1.5 = 90, ten 5% steps.
        Library.LevelCharacter("Ssj Goku", 10);
        Library.ShowLevel = false;
        Reload();
        Text lv = Player.transform.FindChild("Level").FindChild("Text").GetComponent<Text>();
        Assert.Equal(string.Empty, lv.text);
        Assert.Equal(Library.HexToColor("#FF0000FF"), lv.GetComponents<Outline>()[0].effectColor);
        Library.LevelCharacter("Ssj Goku", 11);
        Library.ShowLevel = true;
        Reload();
        lv = Player.transform.FindChild("Level").FindChild("Text").GetComponent<Text>();
        Assert.Equal("Lv.11", lv.text);
        Assert.Equal(Library.HexToColor("#002CFFFF"), lv.GetComponents<Outline>()[0].effectColor);
        Assert.Equal(90, Cf.MinusHealths2[0]);
    }

    [Fact]
    public void L2_MovesJumpsAndFlies()
    {
        Level();
        // Half a second holding A moves the player about 5 units left of the origin and flips its
        // scale to -1.
        Engine.Press(KeyCode.A);
        Engine.Run(0.5f);
        Engine.Release(KeyCode.A);
        Engine.Step();
        Assert.InRange(Player.transform.position.x, -5.2f, -4.5f);
        Assert.Equal(-1, Player.transform.localScale.x);
        // A jump plays sounds on the first two sources and leaves a dust object; J in the air
        // starts no attack, and after landing the same key starts attack 1.
        Key(KeyCode.Space);
        Assert.True(State(Player, "Jump up"));
        Assert.Equal("Sound 0", Source(0).clip.name);
        Assert.Equal("Sound 15", Source(1).clip.name);
        Assert.True(GameObject.Find("Dust jump(Clone)"));
        Key(KeyCode.J);
        Assert.Equal(0, Ctl.CurrentAttack);
        Engine.Run(1);
        Assert.True(State(Player, "Jump end"));
        Assert.Equal(0, Player.transform.position.y);
        Key(KeyCode.J);
        Assert.Equal(1, Ctl.CurrentAttack);
        // Reload resets the player; W then lifts it above 2 units, where it hovers for a second
        // until S brings it down.
        Reload();
        Engine.Press(KeyCode.W);
        Engine.Run(0.3f);
        Engine.Release(KeyCode.W);
        Engine.Step();
        float y = Player.transform.position.y;
        Assert.True(y > 2);
        Engine.Run(1);
        Assert.Equal(y, Player.transform.position.y);
        Engine.Press(KeyCode.S);
        Engine.Run(0.1f);
        Assert.True(Player.transform.position.y < y);
    }

    [Fact]
    public void L2_AttacksPayTheirCostAndPlayTheirSounds()
    {
        Level();
        // Sound indices are set first so the clip names show which attack sound played.
        Ctl.SoundAttack1 = 7;
        Ctl.SoundAttack2 = 8;
        Key(KeyCode.J);
        Assert.Equal(1, Ctl.CurrentAttack);
        Assert.Equal("Sound 7", Source(1).clip.name);
        // Costs from full power 100: attacks 1 and 2 take 5 each (90 left), then the three K
        // presses give attacks 3, 3, 4 costing 20, 20 and 25 (25 left).
        Assert.Equal(95, Pm.CurrentPower);
        Send(Player.name, "EndAttacks");
        Key(KeyCode.J);
        Assert.Equal(2, Ctl.CurrentAttack);
        Assert.Equal("Sound 8", Source(1).clip.name);
        int[] seen = new int[3];
        for (int i = 0; i < 3; i++)
        {
            Send(Player.name, "EndAttacks");
            Key(KeyCode.K);
            seen[i] = Ctl.CurrentAttack;
        }
        Assert.Equal(new[] { 3, 3, 4 }, seen);
        Assert.Equal(90 - 20 - 20 - 25, Pm.CurrentPower);
        Send(Player.name, "EndAttacks");
        // With 25 power the L attack is refused and nothing is spent; after PlusPower(100) it runs
        // as attack 5 and leaves 60, so power caps at 100 and the attack costs 40.
        Key(KeyCode.L);
        Assert.Equal(0, Ctl.CurrentAttack);
        Assert.Equal(25, Pm.CurrentPower);
        Pm.PlusPower(100);
        Key(KeyCode.L);
        Assert.Equal(5, Ctl.CurrentAttack);
        Assert.Equal(60, Pm.CurrentPower);
    }

    [Fact]
    public void L2_ChargeRefillsUntilReleasedAndDefendHolds()
    {
        Level();
        Pm.MinusPower(60);
        Engine.Press(KeyCode.I);
        Engine.Step();
        Engine.Step();
        Assert.Equal(-1, Ctl.CurrentAttack);
        Assert.True(Player.transform.FindChild("KI").gameObject.activeSelf);
        Assert.True(Camera.main.GetComponent<MainCamera>().IsShake);
        Assert.True(Source(4).loop);
        Engine.Run(0.15f);
        // After 0.15 s more the power is past 72.
        Assert.True(Pm.CurrentPower > 40 + 4 * 8);
        Engine.Release(KeyCode.I);
        Engine.Step();
        Assert.Equal(0, Ctl.CurrentAttack);
        Assert.False(Player.transform.FindChild("KI").gameObject.activeSelf);
        Assert.False(Source(4).isPlaying);
        int p = Pm.CurrentPower;
        Engine.Run(0.2f);
        Assert.Equal(p, Pm.CurrentPower);
        // Holding U defends with attack state -2; releasing clears both.
        Engine.Press(KeyCode.U);
        Engine.Run(0.5f);
        Assert.True(Ctl.IsDefend);
        Assert.Equal(-2, Ctl.CurrentAttack);
        Engine.Release(KeyCode.U);
        Engine.Step();
        Assert.False(Ctl.IsDefend);
        Assert.Equal(0, Ctl.CurrentAttack);
    }

    [Fact]
    public void L3_AttackEventHurtsTheEnemyAhead()
    {
        Level();
        GameObject cell = GameObject.Find("Cell"), raditz = GameObject.Find("Raditz");
        // The player faces right; only the first enemy's bar drops, while the second, 1.7 units
        // ahead, keeps a full bar.
        Place(Player, 38.9f, 0);
        Place(raditz, 40.6f, 0);
        Engine.Step();
        Key(KeyCode.J);
        Send(Player.name, "Damages");
        float bar = cell.transform.FindChild("HealthBar").FindChild("Bar").localScale.x;
        // The bar is health over 300, so the hit took between 48 and 90.
        Assert.InRange(bar, (300 - 90) / 300f, (300 - 48) / 300f);
        Assert.Equal(1f, raditz.transform.FindChild("HealthBar").FindChild("Bar").localScale.x);
        Transform ui = cell.transform.FindChild("UI");
        Assert.Equal(1, ui.childCount);
        // Each hit adds one floating label: an optional Critical line, then the negative amount.
        Assert.Matches("^(  Critical\\n)?-\\d+$", ui.GetChild(0).FindChild("Text").GetComponent<Text>().text);
        Assert.True(Source(3).isPlaying);
        Assert.Contains(cell.GetComponentsInChildrenNames(), n => n == "Trung don 1(Clone)");
        // Turning the player to face left reaches the bird 1.2 units behind, which is gone after
        // one step, while the player's health stays 1000.
        Place(GameObject.Find("Bird"), 37.7f, 0);
        Player.transform.localScale = new Vector3(-1, 1, 1);
        Send(Player.name, "EndAttacks");
        Key(KeyCode.J);
        Send(Player.name, "Damages");
        Engine.Step();
        Assert.False(GameObject.Find("Bird"));
        Assert.Equal(1000, Health);
    }

    [Fact]
    public void L3_SkillEventFlashesAndHurtsEveryEnemyInReach()
    {
        Level();
        Place(Player, 37, 0);
        Place(GameObject.Find("Raditz"), 41, 0);
        Engine.Step();
        Key(KeyCode.K);
        // The skill's effect object is created directly and sent TakeDamage; the flash image turns
        // on and both enemies, one of them 4 units away, lose health.
        GameObject skill = Object.Instantiate(Effects.Instance.GetEffectByName("Xanh kill 2"), Player.transform.position, Quaternion.identity);
        Engine.Step();
        skill.SendMessage("TakeDamage", 1);
        Assert.True(GameObject.Find("FlashLight").transform.FindChild("Image").gameObject.activeSelf);
        Assert.True(GameObject.Find("Cell").transform.FindChild("HealthBar").FindChild("Bar").localScale.x < 1);
        Assert.True(GameObject.Find("Raditz").transform.FindChild("HealthBar").FindChild("Bar").localScale.x < 1);
    }
}

static class Names
{
    /// <summary>
    /// Only direct children are listed, in transform order; grandchildren are not.
    /// </summary>
    public static string[] GetComponentsInChildrenNames(this GameObject g)
    {
        return Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).name).ToArray();
    }
}

public class PlayerStateTests
{
    static Vector3 Scale(string path) { return O(path).transform.localScale; }

    [Fact]
    public void L4_BarsFollowPowerAndFormsSwitchAtHalfAndFull()
    {
        Level();
        // Power 70 shows power2 at (70 − 50) / 50 = 0.4 with power1 full; dropping to 40 switches
        // to form 1 and power1 settles at 40 / 50 = 0.8. The Run calls give the bars time to ease.
        Pm.MinusPower(30);
        Engine.Run(5);
        Assert.Equal(0.4f, Scale("Information/PowerBar/power2").x, 3);
        Assert.Equal(1f, Scale("Information/PowerBar/power1").x);
        Assert.Equal(2, Cf.CurrentIndex);
        Pm.MinusPower(30);
        Engine.Step();
        Assert.Equal(1, Cf.CurrentIndex);
        Assert.Equal("Ssj Goku 1", Player.GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Same(Cf.MinusHealths1, Player.GetComponent<DamageManager>().MinusHealths);
        Assert.Equal(Characters.SsjGoku, Player.GetComponent<Attacks>().character);
        Engine.Run(6);
        Assert.Equal(0.8f, Scale("Information/PowerBar/power1").x, 3);
        Assert.Equal(0f, Scale("Information/PowerBar/power2").x);
        // Rising back, 99 still leaves form 1 and only 100 restores form 2, so form 2 returns only
        // at full power.
        Pm.PlusPower(59);
        Engine.Step();
        Assert.Equal(1, Cf.CurrentIndex);
        Pm.PlusPower(1);
        Engine.Step();
        Assert.Equal(2, Cf.CurrentIndex);
        Assert.Same(Cf.MinusHealths2, Player.GetComponent<DamageManager>().MinusHealths);
    }

    [Fact]
    public void L4_RedSenzuGivesThirtySecondsOfMaxPowerHeldWhileDead()
    {
        Level();
        // Moving to x -7 collects the red pick-up: the form-2 table grows by 1.5, material, sound
        // and animator flag switch, the sprite hides at once and the object goes after 1.1 s.
        Player.transform.position = new Vector3(-7, 0, 0);
        Engine.Step();
        Assert.True(Pm.IsMaxPower);
        Assert.Equal(new[] { 90, 105, 180, 225, 450 }, Cf.MinusHealths2);
        Assert.Equal(new[] { 3, 3, 13, 16, 40 }, Pm.MinusPowers);
        Assert.Equal("MaxPower", Player.transform.FindChild("Sprites").GetComponent<SpriteRenderer>().material.name);
        Assert.True(Player.transform.FindChild("Xet").GetComponent<AudioSource>().isPlaying);
        Assert.True(Player.GetComponent<Animator>().GetBool("MaxPower"));
        Assert.False(O("Senzu Red").GetComponent<SpriteRenderer>().enabled);
        Engine.Run(1.1f);
        Assert.False(GameObject.Find("Senzu Red"));
        // Timing: 1.1 + 28.3 = 29.4 s of max power, then the no-argument hit turns it off until
        // the revival checked 1.6 s later, when it is back on; it ends 1.2 s after that, at 30.6
        // s. Had the dead time counted, it would have run out before the revival.
        Engine.Run(28.3f);
        Hm.TakeDamage();
        Engine.Step();
        Assert.False(Pm.IsMaxPower);
        Assert.Equal(new[] { 60, 70, 120, 150, 300 }, Cf.MinusHealths2);
        Engine.Run(1.6f);
        Assert.False(Hm.IsDead);
        Assert.True(Pm.IsMaxPower);
        Engine.Run(1.2f);
        Assert.False(Pm.IsMaxPower);
        Assert.Equal("Default", Player.transform.FindChild("Sprites").GetComponent<SpriteRenderer>().material.name);
        Assert.Equal(new[] { 60, 70, 120, 150, 300 }, Cf.MinusHealths2);
    }

    [Fact]
    public void L5_HitsKnockAndTheBarEasesToTheHealth()
    {
        Level();
        Engine.Run(0.2f);
        // A 100-point hit flips the player to -1, starts the hit state and sets a horizontal
        // velocity of 3 on the next step; half a second later it is idle and still.
        Hm.TakeDamage(100, 3, 3);
        Assert.Equal(900, Health);
        Assert.Equal(-1, Player.transform.localScale.x);
        Assert.True(State(Player, "hit"));
        Assert.True(Hm.IsHit);
        Engine.Step();
        Assert.Equal(3, Player.GetComponent<Rigidbody2D>().velocity.x);
        Engine.Run(0.5f);
        Assert.Equal(0, Player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.False(Hm.IsHit);
        Assert.True(State(Player, "Idle"));
        // Bars then show the loss: life at 900 / 1000 = 0.9 and the heart mask at the missing
        // tenth, 0.1.
        Assert.Equal(0.9f, Scale("Information/HealthBar/Life").x, 4);
        Assert.Equal(0.1f, Scale("Information/Hearts/Sprites/Mask").y, 4);
        // The pick-up at x -4 restores 50, from 900 to 950.
        Player.transform.position = new Vector3(-4, 0, 0);
        Engine.Run(1);
        Assert.Equal(950, Health);
        Assert.False(GameObject.Find("Senzu"));
    }

    [Fact]
    public void L5_DefendTakesAThirdUnlessTheGuardBreaks()
    {
        Level();
        Engine.Press(KeyCode.U);
        Engine.Run(0.1f);
        int guarded = 0, broken = 0;
        // Each 90 hit on a guard costs a third (30) or breaks it and costs all 90, and the hit
        // state appears only on a break; health is refilled between rounds.
        for (int i = 0; i < 40; i++)
        {
            int before = Health;
            Hm.TakeDamage(90, 3, 3);
            if (before - Health == 30) guarded++;
            else if (before - Health == 90) broken++;
            Assert.Equal(State(Player, "hit"), before - Health == 90);
            Engine.Run(0.5f);
            Hm.PlusHealth(1000);
        }
        Assert.True(guarded > 20 && broken > 2);
        Assert.Equal(40, guarded + broken);
    }

    [Fact]
    public void L5_AHeartIsLostThenTheLastOpensTheLoseMenu()
    {
        Level();
        // The respawn point is set first; the 2000 hit costs a heart and the player returns there
        // with full health after 1.6 s.
        Library.Point = new Vector2(-20, 0);
        Hm.TakeDamage(2000, 3, 3);
        Engine.Step();
        Assert.True(Hm.IsDead);
        Assert.Equal("02", Text("Information/Hearts/Text"));
        Assert.True(Player.GetComponent<Animator>().GetBool("Dead"));
        Engine.Run(1.6f);
        Assert.False(Hm.IsDead);
        Assert.Equal(1000, Health);
        Assert.Equal(new Vector3(-20, 0, 0), Player.transform.position);
        // Running left from x -55 falls off, costing the second heart; after revival the player
        // stands at (-55, 0), not at the set point.
        Place(Player, -55, 0);
        Engine.Press(KeyCode.A);
        Engine.Run(2.5f);
        Assert.True(State(Player, "Jump down"));
        Engine.Run(0.7f);
        Engine.Release(KeyCode.A);
        Assert.True(Hm.IsDead);
        Assert.Equal("01", Text("Information/Hearts/Text"));
        Engine.Run(1.6f);
        Assert.False(Hm.IsDead);
        Engine.Run(1);
        Assert.Equal(new Vector3(-55, 0, 0), Player.transform.position);
        Assert.Equal("01", Text("Information/Hearts/Text"));
        // Losing the last heart opens the Lose Menu, hides Control Freak and leaves the player
        // dead.
        Hm.TakeDamage();
        Engine.Step();
        Assert.Equal("00", Text("Information/Hearts/Text"));
        Assert.True(O("Information/Lose Menu").activeSelf);
        Assert.False(O("Control Freak").activeSelf);
        Engine.Run(2);
        Assert.True(Hm.IsDead);
    }
}
