/*
 * Tests enemy health through knockback, death and its coin payout, and the level 1 hazards: the
 * bird, the camp fire, the water with its fire, and the moving rock and rock wall. Each test
 * places the player or a hazard with Place, runs time, and then reads health, animator states,
 * active flags or whether objects were destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

public class HazardTests
{

    [Fact]
    public void L8_EnemyTakesKnockThenDiesPayingCoinsOnce()
    {
        Level();
        GameObject raditz = GameObject.Find("Raditz");
        EnemyHealth eh = raditz.GetComponent<EnemyHealth>();
        // The bar reads 2/3 after 100 damage and 0.5 after 50 more, which fits a 300-point
        // maximum: 200/300, then 150/300. The second argument, 5, turns up as the x velocity one
        // step later.
        eh.TakeDamage(100, 5, 100);
        Assert.Equal(2 / 3f, raditz.transform.FindChild("HealthBar").FindChild("Bar").localScale.x, 4);
        Assert.True(raditz.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("hit"));
        Engine.Step();
        Assert.Equal(5, raditz.GetComponent<Rigidbody2D>().velocity.x);
        Engine.Run(0.7f);
        Assert.False(eh.IsHit);
        // With IsKnock false, the damage still lands but IsHit stays false.
        eh.IsKnock = false;
        eh.TakeDamage(50, 5, 100);
        Assert.False(eh.IsHit);
        Assert.Equal(0.5f, raditz.transform.FindChild("HealthBar").FindChild("Bar").localScale.x, 4);
        eh.IsKnock = true;
        // 400 against the 150 left is a kill: one kill is counted, 10 to 20 coins are added to
        // both coin totals, and the collider is turned off. Later hits, from the J attack or
        // TakeDamage, must add no kill and no coins.
        eh.TakeDamage(400, 5, 150);
        Assert.True(eh.IsDead);
        Assert.Equal(1, Library.Totalkill);
        Assert.InRange(Library.TotalCoins, 10, 20);
        Assert.Equal(Library.TotalCoins, Library.Coins);
        Assert.False(raditz.GetComponent<CapsuleCollider2D>().enabled);
        Player.transform.position = raditz.transform.position - new Vector3(1, 0, 0);
        Engine.Step();
        Key(KeyCode.J);
        Send(Player.name, "Damages");
        Assert.Equal(1, Library.Totalkill);
        Assert.True(raditz.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Dead"));
        Assert.StartsWith("  Critical", raditz.transform.FindChild("UI").GetChild(2).FindChild("Text").GetComponent<Text>().text);
        int coins = Library.Coins;
        eh.TakeDamage(50, 5, 100);
        Assert.Equal(1, Library.Totalkill);
        Assert.Equal(coins, Library.Coins);
        Engine.Run(0.5f);
        // The HUD shows coins with format "00", so 7 coins would read 07.
        Assert.Equal(Library.Coins.ToString("00"), Text("Information/Coins/Text"));
        raditz.SendMessage("OnDestroyThis");
        Engine.Step();
        Assert.False(GameObject.Find("Raditz"));
    }

    [Fact]
    public void L9_BirdHitsOnceAndCampFireBurnsWhileInside()
    {
        Level();
        Engine.Run(0.5f);
        GameObject bird = GameObject.Find("Bird");
        Place(bird, 1.5f, 0);
        Engine.Run(0.5f);
        // One bird hit costs 40 and removes the bird.
        Assert.Equal(960, Health);
        Assert.False(GameObject.Find("Bird"));
        Place(Player, -10, 0);
        Engine.Run(0.5f);
        // Standing at -10 in the camp fire for 0.5 s costs 4 or 5 ticks of 5, and moving to (-6,
        // 5) stops the loss.
        Assert.InRange(Health, 960 - 5 * 5, 960 - 5 * 4);
        Assert.True(Player.transform.childCount > 9);
        Place(Player, -6, 5);
        int h = Health;
        Engine.Run(0.5f);
        Assert.Equal(h, Health);
    }

    [Fact]
    public void L9_WaterTogglesItsFireAndFireHitsOnce()
    {
        Level();
        // Wave is checked at 2.05, 3.15, 4.25 and 5.35 s and reads off, on, on, off; at the first
        // check, CampFire is disabled as well.
        Engine.Run(2.05f);
        Assert.False(O("Water/Wave").activeSelf);
        Assert.False(O("Water").GetComponent<CampFire>().enabled);
        Engine.Run(1.1f);
        Assert.True(O("Water/Wave").activeSelf);
        Engine.Run(1.1f);
        Assert.True(O("Water/Wave").activeSelf);
        Engine.Run(1.1f);
        Assert.False(O("Water/Wave").activeSelf);
        GameObject fire = GameObject.Find("Fire");
        Place(Player, -18, 0.6f);
        Player.GetComponent<Controller>().LockRgb();
        // Three seconds at (-18, 0.6) remove Fire and cost a single 50-point hit.
        Engine.Run(3);
        Assert.False(GameObject.Find("Fire"));
        Assert.Equal(950, Health);
    }

    [Fact]
    public void L9_RockMoveCrushesOnceAndRocksOpen()
    {
        Level();
        Place(Player, -26, 0);
        Engine.Step();
        GameObject rock = GameObject.Find("Rock Move");
        Assert.True(rock);
        // Standing at -26, the player is dead by 16.5 s; 1.6 s later, the rock is inactive at x
        // -30.
        Engine.Run(16.5f);
        Assert.True(Hm.IsDead);
        Engine.Run(1.6f);
        Assert.False(rock.activeSelf);
        Assert.Equal(-30, rock.transform.position.x);
        Place(Player, -45, 0);
        Engine.Step();
        Assert.True(O("Rocks/Rock").activeSelf);
        Assert.Null(O("Rocks").GetComponent<BoxCollider2D>());
        // Destroying Raditz (1) removes Rocks within two steps.
        Object.Destroy(O("Raditz (1)"));
        Engine.Step();
        Engine.Step();
        Assert.False(GameObject.Find("Rocks"));
        rock.SetActive(true);
        Engine.Step();
        Assert.True(rock.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Dead"));
        Assert.False(rock.GetComponents<BoxCollider2D>()[1].enabled);
        rock.SendMessage("OnDestroyThis");
        Engine.Step();
        Assert.False(rock);
    }
}
