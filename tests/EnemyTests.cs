/*
 * Tests enemy behaviour in level 1: patrolling and pausing, chasing and choosing attacks, going
 * after dragon balls, and the damage each attack and skill deals to the player. Enemies are found
 * by the names of the Enemys values. Player health comes from Host.Health, and the expected drops
 * are exact amounts (40, 60, 80, 100, 30).
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class EnemyTests
{
    /// <summary>
    /// Each Enemys value's ToString must match an object in the scene; a missing one returns null,
    /// and the following GetComponent throws.
    /// </summary>
    static GameObject E(Enemys e) { return GameObject.Find(e.ToString()); }
    static EnemyDamage Ed(Enemys e) { return E(e).GetComponent<EnemyDamage>(); }
    /// <summary>Stands the player dx ahead of the enemy and sends its attack's InstanceAttacks event.</summary>
    static EnemyDamage Attack(Enemys kind, float dx, int attack)
    {
        Place(Player, E(kind).transform.position.x + dx, 0);
        Engine.Step();
        Ed(kind).StartAttacks(attack);
        Send(kind.ToString(), "InstanceAttacks");
        return Ed(kind);
    }

    static float Bar(GameObject e) { return e.transform.FindChild("HealthBar").FindChild("Bar").localScale.x; }

    [Fact]
    public void L6_PatrolsAndTurnsAtItsMarkers()
    {
        Level();
        GameObject cell = E(Enemys.Cell);
        // After 1 s, Cell has walked right past 41.5; after 4 s more, it faces left (x scale -1)
        // and still lies between 41 and 47.5.
        Engine.Run(1);
        Assert.True(cell.transform.position.x > 41.5f);
        Engine.Run(4);
        Assert.Equal(-1, cell.transform.localScale.x);
        Assert.InRange(cell.transform.position.x, 41, 47.5f);
        // Escape toggles Library.IsPause. While paused, Cell neither moves nor animates
        // (Animator.speed 0), and a second Escape restores both.
        Key(KeyCode.Escape);
        Assert.True(Library.IsPause);
        float x = cell.transform.position.x;
        Engine.Run(1);
        Assert.Equal(x, cell.transform.position.x);
        Assert.Equal(0, cell.GetComponent<Animator>().speed);
        Key(KeyCode.Escape);
        Assert.False(Library.IsPause);
        Engine.Run(0.2f);
        Assert.Equal(1, cell.GetComponent<Animator>().speed);
        Assert.NotEqual(x, cell.transform.position.x);
    }

    [Fact]
    public void L6_ChasesInsideItsBoxThenAttacksOneTwoAndSkills()
    {
        Level();
        GameObject cell = E(Enemys.Cell);
        EnemyDamage ed = cell.GetComponent<EnemyDamage>();
        // With the player at (38, 1.5), Cell must face left, close to within 38.5 to 39.3 in x and
        // 0.9 to 2.1 in y, and open with attack 1; each EndAttacks lets it choose again, giving 1,
        // 2, 1.
        Place(Player, 38, 1.5f);
        Player.GetComponent<Controller>().LockRgb();
        Engine.Run(1);
        Assert.Equal(-1, cell.transform.localScale.x);
        Assert.InRange(cell.transform.position.x, 38.5f, 39.3f);
        Assert.InRange(cell.transform.position.y, 0.9f, 2.1f);
        Assert.Equal(1, ed.CurrentAttack);
        ed.EndAttacks();
        Engine.Run(0.7f);
        Assert.Equal(2, ed.CurrentAttack);
        ed.EndAttacks();
        Engine.Run(0.7f);
        Assert.Equal(1, ed.CurrentAttack);
        ed.EndAttacks();
        // From (47, 2), within 2.1 s, Cell must use attack 3 or 4.
        Place(Player, 47, 2);
        Engine.Run(2.1f);
        Assert.Contains(ed.CurrentAttack, new[] { 3, 4 });
        ed.EndAttacks();
        // With the player far off at -20, the three listed enemies reach attack 5 within 1.1 s,
        // while Gokua stays at 0.
        Place(Player, -20, 0);
        Engine.Run(1.1f);
        foreach (Enemys e in new[] { Enemys.Janemba, Enemys.FriezaGolden, Enemys.Beerus }) Assert.Equal(5, Ed(e).CurrentAttack);
        Assert.Equal(0, Ed(Enemys.Gokua).CurrentAttack);
    }

    [Fact]
    public void L6_GoesAfterADroppedBall()
    {
        Level();
        GameObject broly = E(Enemys.Broly);
        Vector3 at = broly.transform.position;
        // The first ball is registered in Library.Dragonball, then moved 30 units off and
        // destroyed once a second ball lies 2 units left of and above Broly. Within 2 s that
        // second ball is gone and Broly carries ThemNgoc.
        GameObject first = Object.Instantiate(Effects.Instance.GetEffectByName("Dragon Ball"), at + new Vector3(-2, 2, 0), Quaternion.identity);
        Library.Dragonball.Add(first);
        Engine.Step();
        Place(first, at.x + 30, at.y);
        GameObject ball = Object.Instantiate(Effects.Instance.GetEffectByName("Dragon Ball"), at + new Vector3(-2, 2, 0), Quaternion.identity);
        Library.Dragonball.Add(ball);
        Engine.Step();
        Object.Destroy(first);
        Engine.Run(2);
        Assert.False(ball);
        Assert.NotNull(broly.GetComponent<ThemNgoc>());
    }

    [Fact]
    public void L7_HandledDamageHurtsThePlayerAheadWithinReach()
    {
        Level();
        GameObject bido = E(Enemys.Bido);
        // Attack 2 from 1 unit costs 40 and sets IsPlayer. From 3 units it misses and clears
        // IsPlayer, while attack 5 from that spot costs 60 more, 960 to 900.
        Place(Player, bido.transform.position.x + 1, 0);
        Engine.Step();
        Ed(Enemys.Bido).StartAttacks(2);
        Send("Bido", "HandledDamage");
        Assert.Equal(960, Health);
        Assert.True(Ed(Enemys.Bido).IsPlayer);
        Place(Player, bido.transform.position.x + 3, 0);
        Engine.Step();
        Send("Bido", "HandledDamage");
        Assert.Equal(960, Health);
        Assert.False(Ed(Enemys.Bido).IsPlayer);
        Ed(Enemys.Bido).StartAttacks(5);
        Send("Bido", "HandledDamage");
        Assert.Equal(900, Health);
    }

    /// <summary>
    /// Each entry holds an enemy, an attack number, how many InstanceAttacks calls to send, and the
    /// effect names whose clones must each appear at least once.
    /// </summary>
    static readonly (Enemys, int, int, string[])[] Skills = {
        (Enemys.Cell, 3, 1, new[] { "Tia xanh kill 3" }), (Enemys.Cell, 4, 1, new[] { "Cell Skill" }),
        (Enemys.Janemba, 3, 1, new[] { "Tia xanh kill 3" }), (Enemys.Janemba, 4, 1, new[] { "Janemba Skill" }), (Enemys.Janemba, 5, 1, new[] { "Dan tim" }),
        (Enemys.Android_18, 3, 1, new[] { "Tia tim skill" }), (Enemys.Android_18, 4, 1, new[] { "Vang xoay 1", "Vang xoay 2" }),
        (Enemys.Buu, 3, 2, new[] { "Tron tim 2", "Dan tim" }), (Enemys.Buu, 4, 1, new[] { "Leg Buu" }),
        (Enemys.FriezaGolden, 3, 1, new[] { "Tia vang nho" }), (Enemys.FriezaGolden, 4, 2, new[] { "Tron tim 3_1", "Tron tim 3_2" }), (Enemys.FriezaGolden, 5, 1, new[] { "Dan tim" }),
        (Enemys.Broly, 3, 1, new[] { "Vang skill" }), (Enemys.Broly, 4, 1, new[] { "Broly skill" }), (Enemys.Raditz, 3, 1, new[] { "Vang xoay 2" }),
        (Enemys.Beerus, 3, 1, new[] { "Dan_enemy" }), (Enemys.Beerus, 4, 1, new[] { "Tron skill 1", "Tron skill 2" }), (Enemys.Beerus, 5, 3, new[] { "Dan tim" }),
        (Enemys.Bido, 3, 1, new[] { "Vang dai skill" }), (Enemys.Bojack, 3, 1, new[] { "Green Skill Fx", "Green Skill" }),
        (Enemys.Gokua, 3, 1, new[] { "Green Skill 2" }), (Enemys.Dodoria, 3, 1, new[] { "Vang xoay 2" }) };

    [Fact]
    public void L7_EveryEnemysSkillsSpawnTheirEffects()
    {
        Level();
        // The Enemy component is turned off on every enemy, so attacks run only when the loop
        // starts them.
        foreach (Enemys k in System.Enum.GetValues(typeof(Enemys))) E(k).GetComponent<Enemy>().enabled = false;
        foreach (var (kind, attack, calls, effects) in Skills)
        {
            EnemyDamage ed = Ed(kind);
            ed.StartAttacks(attack);
            HashSet<string> seen = new HashSet<string>();
            for (int c = 0; c < calls; c++)
            {
                E(kind).SendMessage("InstanceAttacks");
                // Clones are looked for on each of 75 frames, because an effect may appear and be
                // destroyed inside that window.
                for (int f = 0; f < 75; f++)
                {
                    foreach (string n in effects) if (GameObject.Find(n + "(Clone)")) seen.Add(n);
                    Engine.Step();
                }
                // Clones carrying Other are sent OnDestroy, so the effects of one call do not
                // linger into the next.
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("Untagged"))
                    if (g.name.EndsWith("(Clone)") && g.GetComponent<Other>() != null) g.SendMessage("OnDestroy");
                Engine.Step();
            }
            Assert.True(effects.All(seen.Contains), kind + " " + attack);
            Engine.Run(0.2f);
            ed.EndAttacks();
        }
        NoErrors();
    }

    [Fact]
    public void L7_BeamsProjectilesAndPlayerSkillsHurtThePlayer()
    {
        Level();
        GameObject cell = E(Enemys.Cell);
        // With Cell at 40 and the player 3.5 to its right, attack 4 hurts within 0.6 s, and its
        // Cell Skill clone holds more than 3 children.
        Place(Player, 43.5f, 0);
        Place(cell, 40, 0);
        Engine.Step();
        Ed(Enemys.Cell).StartAttacks(4);
        Send("Cell", "InstanceAttacks");
        Engine.Run(0.6f);
        Assert.True(Health < 1000);
        Assert.True(GameObject.Find("Cell Skill(Clone)").transform.childCount > 3);
        int h = Health;
        // Broly's attack 3 from 4 units costs exactly 80, and its Vang skill clone is gone by 0.7
        // s.
        Attack(Enemys.Broly, 4, 3);
        Engine.Run(0.7f);
        Assert.Equal(h - 80, Health);
        Assert.False(GameObject.Find("Vang skill(Clone)"));
        h = Health;
        Ed(Enemys.Buu).StartAttacks(4);
        Send("Buu", "InstanceAttacks");
        // Leg Buu is spawned as a child of the player; sending UsedTrigger costs 100 health.
        GameObject leg = GameObject.Find("Leg Buu(Clone)");
        Assert.Same(Player.transform, leg.transform.parent);
        leg.SendMessage("UsedTrigger");
        Engine.Run(0.2f);
        Assert.Equal(h - 100, Health);
    }

    [Fact]
    public void L7_PiccoloPullsAndHoldsAndBioMenLatches()
    {
        Level();
        GameObject pic = E(Enemys.Piccolo);
        // At 7 units, Piccolo does not take attack 3 (CurrentAttack stays 0); at 4 units it does.
        // The next InstanceAttacks sets IsLockHit, costs 80 and zeroes the player's x velocity.
        // Within 0.5 s the player is pulled to 0.8 right of Piccolo and the lock is released.
        EnemyDamage ed = Attack(Enemys.Piccolo, 7, 3);
        Assert.Equal(0, ed.CurrentAttack);
        Attack(Enemys.Piccolo, 4, 3);
        Assert.Equal(3, ed.CurrentAttack);
        Send("Piccolo", "InstanceAttacks");
        Assert.True(Hm.IsLockHit);
        Assert.Equal(920, Health);
        Assert.Equal(0, Player.GetComponent<Rigidbody2D>().velocity.x);
        Engine.Run(0.5f);
        Assert.Equal(pic.transform.position.x + 0.8f, Player.transform.position.x, 3);
        Assert.False(Hm.IsLockHit);
        GameObject bio = E(Enemys.BioMen);
        // From 2 units, BioMen latches on and becomes a child of the player at local zero. Its
        // next InstanceAttacks destroys it and costs 30.
        Attack(Enemys.BioMen, 2, 1);
        Engine.Run(0.2f);
        Assert.Same(Player.transform, bio.transform.parent);
        Assert.Equal(Vector3.zero, bio.transform.localPosition);
        int h = Health;
        bio.SendMessage("InstanceAttacks");
        Engine.Step();
        Assert.False(bio);
        Assert.Equal(h - 30, Health);
    }
}
