/*
 * Tests the level flow: collecting dragon balls, the level clear screen with its stars, unlocking
 * and counting up, the lose menu, pausing and settings, and the helper whose touch plays an ad.
 * Collect moves the player onto balls one at a time. Tests then read HUD texts, Library fields,
 * active flags and the scene name, while ad and quit calls show up as log lines checked with
 * Logged and Count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Host;

public class LevelFlowTests
{

    static void Collect(int balls)
    {
        // The array is taken once, so balls created while collecting are not visited; when fewer
        // balls exist than asked for, the loop simply ends short.
        GameObject[] all = GameObject.FindGameObjectsWithTag("Untagged");
        int n = 0;
        foreach (GameObject g in all)
            if (g.name == "Dragon Ball" && n < balls && g.GetComponent<Dragonball>() != null)
            {
                // One step follows each move, so each pickup is seen before the player moves on.
                Player.transform.position = g.transform.position;
                Engine.Step();
                n++;
            }
    }

    [Fact]
    public void L10_BallsAreCountedAndFlyToTheHudAndTheSeventhClears()
    {
        Level();
        Collect(1);
        Assert.Equal("01", Text("Information/Balls/Text"));
        // The collected ball becomes the camera's first child and is gone within 1 s, after which
        // the Balls panel plays Changed.
        GameObject ball = Camera.main.transform.GetChild(0).gameObject;
        Player.transform.position = Vector3.zero;
        Engine.Run(1);
        Assert.False(ball);
        Assert.True(C<Animator>("Information/Balls").GetCurrentAnimatorStateInfo(0).IsName("Changed"));
        Assert.False(O("Information/Level Clear").activeSelf);
        // Six more make seven: the counter reads 07, Level Clear shows, Control Freak hides and
        // health is locked.
        Collect(6);
        Assert.Equal("07", Text("Information/Balls/Text"));
        Assert.True(O("Information/Level Clear").activeSelf);
        Assert.False(O("Control Freak").activeSelf);
        Assert.True(Hm.OnLockHealth);
    }

    [Fact]
    public void L10_AnEnemyTakesABallAndDropsItWhenItDies()
    {
        Level();
        GameObject raditz = GameObject.Find("Raditz"), ball = GameObject.Find("Dragon Ball");
        // Raditz, moved onto the ball, takes it within two steps; once killed and removed, it
        // leaves exactly one ball in Library.Dragonball.
        raditz.transform.position = ball.transform.position;
        Engine.Step();
        Engine.Step();
        Assert.NotNull(raditz.GetComponent<ThemNgoc>());
        Assert.False(ball);
        raditz.GetComponent<EnemyHealth>().TakeDamage(1000, 0, 100);
        Send("Raditz", "OnDestroyThis");
        Assert.False(raditz);
        Assert.Single(Library.Dragonball);
        Assert.True(Library.Dragonball[0].GetComponent<Dragonball>() != null);
    }

    [Fact]
    public void L11_LevelClearGivesStarsUnlocksAndCountsUp()
    {
        Level(3);
        // Level 3 is current and already holds 3 stars; Reload restarts it with these values
        // before one hit is taken.
        Library.CurrentLevel = "Level3";
        Library.LevelStar("Level3", 3);
        Reload();
        Hm.TakeDamage();
        Engine.Run(2);
        Library.Totalkill = 4;
        Library.TotalCoins = 40;
        Collect(7);
        Engine.Step();
        Assert.Equal("Level4", Library.CurrentLevel);
        // After this clear, Star2 is empty and Star3 shows Star_1_1, yet the stored 3 stars are
        // not lowered, and Level4 becomes current.
        Assert.Equal(3, Library.LevelStar("Level3"));
        Assert.Null(C<Image>("Information/Level Clear/Star2").sprite);
        Assert.Equal("Star_1_1", C<Image>("Information/Level Clear/Star3").sprite.name);
        Send("Information/Level Clear", "OpenStars");
        Assert.True(O("Information/Level Clear/Star1/Fx Star").activeSelf);
        Send("Information/Level Clear", "CloseStars");
        Assert.False(O("Information/Level Clear/Star1/Fx Star").activeSelf);
        // Handles sets the panel's Animator speed to 0; one second later, Total Kill reads 04 and
        // the speed is 1 again.
        Send("Information/Level Clear", "Handles");
        Assert.Equal(0, C<Animator>("Information/Level Clear").speed);
        Engine.Run(1);
        Assert.Equal("Total Kill : 04", Text("Information/Level Clear/TotalKill"));
        Assert.Equal(1, C<Animator>("Information/Level Clear").speed);
        Send("Information/Level Clear", "Handles");
        Engine.Run(2);
        Assert.Equal("Bonus : 40", Text("Information/Level Clear/Bonus"));
        int coins = Library.Coins;
        // Gift plays an ad, adds 300 to 499 coins, shows an alert and hides itself.
        Click("Information/Level Clear/Gift");
        Assert.True(Logged("oVideo()"));
        Assert.InRange(Library.Coins - coins, 300, 499);
        Assert.StartsWith("You've just received", Text("Alert"));
        Assert.False(O("Information/Level Clear/Gift").activeSelf);
        Click("Information/Level Clear/Next");
        Engine.Step();
        Assert.Equal("Level4", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void L11_ReplayingAnEarlierLevelUnlocksNothingAndMainReturns()
    {
        Level(2);
        // With Level5 current, clearing Level2 leaves Level5 current and gives Level2 3 stars;
        // Reload restarts Level2, and Main opens Main Scene.
        Library.CurrentLevel = "Level5";
        Collect(7);
        Engine.Step();
        Assert.Equal("Level5", Library.CurrentLevel);
        Assert.Equal(3, Library.LevelStar("Level2"));
        Click("Information/Level Clear/Reload");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Collect(7);
        Engine.Step();
        Click("Information/Level Clear/Main");
        Assert.Equal("Main Scene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void L12_LoseMenuContinuesAfterTheAdResumesAndExits()
    {
        Level();
        // Three hits, each followed by 2 s, bring up the lose menu. Continue plays an ad, hides
        // the menu and gives control back, with 01 on the hearts.
        for (int i = 0; i < 3; i++) { Hm.TakeDamage(); Engine.Run(2); }
        Assert.True(O("Information/Lose Menu").activeSelf);
        Click("Information/Lose Menu/Continue");
        Assert.True(Logged("oVideo()"));
        Assert.False(O("Information/Lose Menu").activeSelf);
        Assert.False(O("Information/Lose Menu/Continue").activeSelf);
        Assert.True(O("Control Freak").activeSelf);
        Assert.False(Hm.IsDead);
        Engine.Step();
        Assert.Equal("01", Text("Information/Hearts/Text"));
        Hm.TakeDamage();
        Engine.Run(2);
        // After the next loss, Exit logs the quit dialog, and Resume restores the hearts to 03 and
        // closes the menu.
        Click("Information/Lose Menu/Exit");
        Assert.True(Logged("oQuitDialog()"));
        Click("Information/Lose Menu/Resume");
        Engine.Step();
        Assert.Equal("03", Text("Information/Hearts/Text"));
        Assert.False(O("Information/Lose Menu").activeSelf);
    }

    [Fact]
    public void L13_EscapePausesExceptOverOtherScreensAndSettingsApply()
    {
        Level();
        Key(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(O("Information/Pause Menu").activeSelf);
        Assert.False(O("Control Freak").activeSelf);
        Click("Information/Pause Menu/Settings");
        Assert.True(O("Information/Settings").activeSelf);
        Assert.False(O("Information/Pause Menu").activeSelf);
        // Escape over the settings screen leaves time stopped. The stub Slider and Toggle fire
        // their events when set, and Apply then restarts time and writes 0.2 to Library and to the
        // sixth audio source.
        Key(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        C<Slider>("Information/Settings/SliderSFX").value = 0.2f;
        C<Toggle>("Information/Settings/ShowLevel").isOn = false;
        Click("Information/Settings/Apply");
        Assert.Equal(1, Time.timeScale);
        Assert.False(O("Information/Settings").activeSelf);
        Assert.Equal(0.2f, Library.SoundFxVolume);
        Assert.Equal(0.2f, O("Sound Manager").GetComponents<AudioSource>()[5].volume);
        Assert.Equal(string.Empty, Player.transform.FindChild("Level").FindChild("Text").GetComponent<Text>().text);
        Key(KeyCode.Escape);
        Click("Information/Pause Menu/Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(O("Control Freak").activeSelf);
        // Once the lose menu is up after three hits, Escape neither stops time nor opens the pause
        // menu.
        Hm.TakeDamage(); Engine.Run(2); Hm.TakeDamage(); Engine.Run(2); Hm.TakeDamage(); Engine.Run(2);
        Key(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(O("Information/Pause Menu").activeSelf);
    }

    [Fact]
    public void L14_TouchingTheHelperShowsTheAdAndRewards()
    {
        Level();
        Engine.Run(0.5f);
        // The first touch comes while D is held and the player is elsewhere, and it shows no ad.
        // From the origin, with 50 power spent, the same touch plays exactly one ad.
        Engine.Press(KeyCode.D);
        Engine.Step();
        Engine.Touch(ScreenOf(3, 0.5f));
        Engine.Step();
        Engine.Release(KeyCode.D);
        Engine.Run(0.2f);
        Assert.False(Logged("oVideo()"));
        Player.transform.position = Vector3.zero;
        Engine.Run(0.5f);
        int coins = Library.Coins;
        Pm.MinusPower(50);
        Engine.Touch(ScreenOf(3, 0.5f));
        Engine.Step();
        Assert.Equal(1, Count("oVideo()"));
        // The reward is either power refilled to 100 or 100 to 150 coins, and the alert text must
        // match the branch taken.
        bool power = Pm.CurrentPower == 100;
        Assert.True(power || Library.Coins - coins >= 100 && Library.Coins - coins <= 150);
        Assert.Equal(power ? "You get rewards with blood and KI." : "You receive " + (Library.Coins - coins) + " coins.", Text("Alert"));
        Assert.False(O("Launch/CloudSpeak").activeSelf);
        // Launch then moves right by more than 1 unit in 0.6 s and is gone after 1 s more.
        float x = O("Launch").transform.position.x;
        Engine.Run(0.6f);
        Assert.True(O("Launch").transform.position.x > x + 1);
        Engine.Run(1);
        Assert.False(GameObject.Find("Launch"));
    }
}
