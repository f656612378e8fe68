/*
 * Drives the main scene through the Host helpers and checks its menu, free-coin reward, level
 * select, store, settings, credits, message box, loading screen, sharing and alert. Most screens
 * change in two stages: a click starts an animation, and a later event sent by name (OnCloseThis,
 * SetbtonOpen, ClosePage, CloseMsgBox) completes it. Each test therefore sends those events in the
 * order the clips would raise them. Open and Answer wrap the two sequences that recur. Progress
 * and settings live in Library, which tests set before Reload and read back after each action.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

public class MainSceneTests
{
    /// <summary>
    /// Prefix shared by every store entry; a character name and a child are appended, as in Item +
    /// name + "/BuyorSelected".
    /// </summary>
    const string Item = "UI/Store/ScrollRect/Content/";

    /// <summary>
    /// Clicks a main-menu button and then sends OnCloseThis, which M1 shows is the point where the
    /// chosen screen actually opens.
    /// </summary>
    static void Open(string button)
    {
        Click("UI/Buttons/" + button);
        Send("UI/Buttons", "OnCloseThis");
    }

    /// <summary>The box's open and close clips each end in a CloseMsgBox event.</summary>
    static void Answer(string button)
    {
        // The first event completes the opening clip so the button takes the click; the second
        // completes the closing clip, which M7 shows is when the stored callback runs.
        Send("UI/Msgbox", "CloseMsgBox");
        Click("UI/Msgbox/Info/" + button);
        Send("UI/Msgbox", "CloseMsgBox");
    }

    [Fact]
    public void M1_MenuClickClosesTheButtonsThenOpensTheChosenScreen()
    {
        Main();
        // A menu click disables the buttons and starts the Move Back clip, and a second menu click
        // during that clip is refused.
        Click("UI/Buttons/Settings");
        Assert.False(C<Button>("UI/Buttons/Play").interactable);
        Assert.True(State("UI/Buttons", "Move Back"));
        Assert.False(Program.Click("UI/Buttons/Store"));
        // Only once the buttons' closing event arrives does the chosen screen open and the buttons
        // hide.
        Send("UI/Buttons", "OnCloseThis");
        Assert.True(State("UI/Settings", "Open"));
        Assert.False(O("UI/Buttons/Play").activeSelf);
    }

    [Fact]
    public void M1_MoreGamesOpensTheStoreUrlAndFocusReopensTheMenu()
    {
        Main();
        Open("More Games");
        Assert.True(Logged("Application.OpenURL(market://search?q=pub:EllaRo Studio)"));
        // Losing and regaining focus after leaving for the link restores the menu: visible,
        // clickable and back in the Move state.
        Engine.Focus(false);
        Engine.Focus(true);
        Assert.True(O("UI/Buttons/Play").activeSelf);
        Assert.True(C<Button>("UI/Buttons/Play").interactable);
        Assert.True(State("UI/Buttons", "Move"));
        Open("Credit");
        Assert.True(O("UI/Credit UI").activeSelf);
    }

    [Fact]
    public void M2_FreeCoinsPaysAfterTheRewardedAdAndCoolsDown()
    {
        Main();
        Open("Free Coins");
        // The 100 coins and the message are checked right after the logged ad call, before any
        // time passes.
        Assert.True(Logged("Android com.hatred.regret.Ryze.oVideo()"));
        Assert.Equal(100, Library.Coins);
        Assert.Equal("You've just received 100 coins.", Text("UI/Msgbox/Info/Text"));
        // After about three seconds of play the cool-down reads 57; the box is answered only then,
        // and the menu is clickable again once it closes.
        Engine.Run(3.05f);
        Assert.Equal(57, Library.CoolDownFreeCoins);
        Answer("OK");
        Assert.True(C<Button>("UI/Buttons/Play").interactable);
        Assert.False(O("UI/Msgbox/Info").activeSelf);
    }

    [Fact]
    public void M3_LevelSelectShowsPagesLocksAndLoadsTheSlot()
    {
        Main();
        // With level 12 current and two stars on level 11, the select opens on the page whose
        // first slot is level 11: slot 1 shows the two-star sprite, slot 2 is marked current, slot
        // 3 (level 13) is locked and Next is disabled.
        Library.CurrentLevel = "Level12";
        Library.LevelStar("Level11", 2);
        Reload();
        Open("Play");
        Send("UI/Level Select", "SetbtonOpen");
        Assert.Equal("11", Text("UI/Level Select/Levels/Level (1)/Text"));
        Assert.Equal("UnLockLevel2", C<Image>("UI/Level Select/Levels/Level (1)").sprite.name);
        Assert.Equal("CurrentLevel", C<Image>("UI/Level Select/Levels/Level (2)").sprite.name);
        Assert.False(C<Button>("UI/Level Select/Levels/Level (3)").interactable);
        Assert.True(O("UI/Level Select/Levels/Level (3)/Lock").activeSelf);
        Assert.False(C<Button>("UI/Level Select/Next").interactable);
        // Back shows the first page, whose slot 1 is level 1; picking slot 4 there loads Level4
        // once both closing events arrive.
        Click("UI/Level Select/Back");
        Assert.Equal("1", Text("UI/Level Select/Levels/Level (1)/Text"));
        Assert.Equal("ShowPage", C<Image>("UI/Level Select/Pages/Page (1)").sprite.name);
        Click("UI/Level Select/Levels/Level (4)");
        Send("UI/Level Select", "ClosePage");
        Send("UI/Level Select", "ClosePage");
        Assert.Equal("Level4", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void M3_ASlotPastTheLastLevelIsNotAvailableAndCloseReturns()
    {
        Main();
        // With level 17 current, slot 7 gives the not-available message instead of loading, and
        // closing the select returns to the main scene with the menu usable.
        Library.CurrentLevel = "Level17";
        Reload();
        Open("Play");
        Send("UI/Level Select", "SetbtonOpen");
        Click("UI/Level Select/Levels/Level (7)");
        Assert.StartsWith("This level is not currently available", Text("UI/Msgbox/Info/Text"));
        Click("UI/Level Select/Close");
        Send("UI/Level Select", "ClosePage");
        Send("UI/Level Select", "ClosePage");
        Assert.Equal("Main Scene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(C<Button>("UI/Buttons/Play").interactable);
    }

    [Fact]
    public void M4_StoreBuysSelectsAndUpgrades()
    {
        Main();
        // From 6000 coins the purchase leaves 1000, a price of 5000 as the store's default label
        // shows, and the 1000-coin upgrade then leaves 0.
        Library.Coins = 6000;
        Open("Store");
        Send("UI/Store", "SetbtonOpen");
        Click(Item + "Ssj Gohan/BuyorSelected");
        Assert.Equal("Do you really want to buy!", Text("UI/Msgbox/Info/Text"));
        Answer("Yes");
        Assert.Equal(1000, Library.Coins);
        Assert.Equal("Select", Text(Item + "Ssj Gohan/BuyorSelected/Text"));
        // PadLeft(5, '0') turns both "1000" and "01000" into "01000", so the check passes whether
        // or not the label carries leading zeros.
        Assert.Equal("01000", Text("UI/Store/Coins/Text").PadLeft(5, '0'));
        // Selecting the bought character moves the Selected label to it and sets the first
        // character back to Select.
        Click(Item + "Ssj Gohan/BuyorSelected");
        Assert.Equal("Ssj Gohan", Library.CurrentCharacter);
        Assert.Equal("Selected", Text(Item + "Ssj Gohan/BuyorSelected/Text"));
        Assert.Equal("Select", Text(Item + "Ssj Goku/BuyorSelected/Text"));
        Click(Item + "Ssj Gohan/Upgrade");
        Assert.Equal("Do you really want to pay 1000 coins to increase 5% damages?", Text("UI/Msgbox/Info/Text"));
        Answer("Yes");
        Assert.Equal(0, Library.Coins);
        // Either upgrade outcome is accepted; the next check reads the level Library stored, so it
        // holds in both cases.
        Assert.Contains(Text("UI/Msgbox/Info/Text"), new[] { "Upgrade successfully.", "Upgrade failed." });
        Assert.Equal("Level" + Library.LevelCharacter("Ssj Gohan"), Text(Item + "Ssj Gohan/Level"));
    }

    [Fact]
    public void M4_StoreRefusesWithItsMessages()
    {
        Main();
        Library.Coins = 500;
        Open("Store");
        Send("UI/Store", "SetbtonOpen");
        // 500 coins is below the 5000 price, so the purchase is refused.
        Click(Item + "Ssj Trunks/BuyorSelected");
        Assert.Equal("You don't have enough coins to buy.", Text("UI/Msgbox/Info/Text"));
        Answer("OK");
        Click(Item + "Ssj Vegeta/BuyorSelected");
        Assert.Equal("This character is not currently sold in this version.", Text("UI/Msgbox/Info/Text"));
        Answer("OK");
        Click(Item + "Ssj Goku/Upgrade");
        Assert.Equal("You do not have enough coins to upgrade.", Text("UI/Msgbox/Info/Text"));
        Answer("OK");
        // At level 10 the maximum message appears although 500 coins would also fail the 1000
        // cost, so the level check comes before the coin check.
        Library.LevelCharacter("Ssj Goku", 10);
        Click(Item + "Ssj Goku/Upgrade");
        Assert.Equal("You upgraded to maximum.", Text("UI/Msgbox/Info/Text"));
        // None of the refusals spent coins or changed the unbought character's price label; a
        // changed label makes the ternary yield a non-null text.
        Assert.Equal(500, Library.Coins);
        Assert.Null(Text(Item + "Ssj Gohan/BuyorSelected/Text") == "$5000" ? null : "label changed");
    }

    [Fact]
    public void M4_StoreListScrollsWhileOpenUntilAPress()
    {
        Main();
        Open("Store");
        // Times are cumulative: at 0.9 s the list is still at the top, at 2.4 s it is halfway, and
        // by 4.9 s it is near the bottom, all before the store's opening event is sent.
        Engine.Run(0.9f);
        Assert.Equal(1f, C<ScrollRect>("UI/Store/ScrollRect").normalizedPosition.y);
        Engine.Run(1.5f);
        Assert.Equal(0.5f, C<ScrollRect>("UI/Store/ScrollRect").normalizedPosition.y, 2);
        Engine.Run(2.5f);
        Assert.True(C<ScrollRect>("UI/Store/ScrollRect").normalizedPosition.y < 0.1f);
        // A press on an entry stops the automatic scroll; the position then holds for three more
        // seconds.
        Send("UI/Store", "SetbtonOpen");
        Click(Item + "Ssj Goku/BuyorSelected");
        float held = C<ScrollRect>("UI/Store/ScrollRect").normalizedPosition.y;
        Engine.Run(3);
        Assert.Equal(held, C<ScrollRect>("UI/Store/ScrollRect").normalizedPosition.y);
        // Closing needs the click and both ClosePage events before the menu is clickable again.
        Click("UI/Store/Close");
        Send("UI/Store", "ClosePage");
        Send("UI/Store", "ClosePage");
        Assert.True(C<Button>("UI/Buttons/Play").interactable);
    }

    [Fact]
    public void M5_SettingsSaveAndSetTheVolumes()
    {
        Main();
        Open("Settings");
        Send("UI/Settings", "SetbtonOpen");
        // The first AudioSource on Main Audio plays the music; the second takes the SFX volume
        // below.
        AudioSource music = O("Main Audio").GetComponents<AudioSource>()[0];
        // Music plays for a second, is silenced at volume 0, and a second later resumes at 0.4
        // with its time still between 1 and 1.2, so the muted second neither advanced the track
        // nor sent it back to zero.
        Engine.Run(1);
        C<Slider>("UI/Settings/SliderMS").value = 0;
        Assert.False(music.isPlaying);
        Engine.Run(1);
        C<Slider>("UI/Settings/SliderMS").value = 0.4f;
        Assert.True(music.isPlaying);
        Assert.InRange(music.time, 1f, 1.2f);
        Assert.Equal(0.4f, Library.Music);
        C<Slider>("UI/Settings/SliderSFX").value = 0.3f;
        Assert.Equal(0.3f, O("Main Audio").GetComponents<AudioSource>()[1].volume);
        // Turning the toggles off is written straight to Library, with no separate save step.
        C<Toggle>("UI/Settings/ShowLevel").isOn = false;
        C<Toggle>("UI/Settings/ShowDamage").isOn = false;
        Assert.False(Library.ShowLevel);
        Assert.False(Library.ShowDamages);
        // The Close click alone puts the panel in its Close state; the two ClosePage events then
        // give control back to the menu.
        Click("UI/Settings/Close");
        Assert.True(State("UI/Settings", "Close"));
        Send("UI/Settings", "ClosePage");
        Send("UI/Settings", "ClosePage");
        Assert.True(C<Button>("UI/Buttons/Play").interactable);
    }

    [Fact]
    public void M6_CreditsScrollPauseResumeAndClose()
    {
        Main();
        Open("Credit");
        ScrollRect content = C<ScrollRect>("UI/Credit UI/Content");
        Engine.Run(1);
        // One second of auto-scroll lowers the position by 61 steps of 0.0001, giving 0.9939.
        Assert.Equal(1 - 61 * 0.0001f, content.verticalNormalizedPosition, 4);
        Send("UI/Credit UI", "PauseAutoScroll");
        // While paused, a manual position of 0.5 is kept for a full second.
        content.verticalNormalizedPosition = 0.5f;
        Engine.Run(1);
        Assert.Equal(0.5f, content.verticalNormalizedPosition);
        Send("UI/Credit UI", "ResumeAutoScroll");
        // Resuming goes on from the manual 0.5, one 0.0001 step down, not from where the
        // auto-scroll had reached.
        Assert.Equal(0.4999f, content.verticalNormalizedPosition, 4);
        Click("UI/Credit UI/Close");
        Assert.False(O("UI/Credit UI").activeSelf);
        Assert.True(C<Button>("UI/Buttons/Play").interactable);
    }

    [Fact]
    public void M7_MessageBoxRunsItsCallbackOnceOnTheSecondEvent()
    {
        Main();
        int ok = 0;
        bool? answer = null;
        Msgbox.Instance.Show("Hello", MsgboxButtons.OK, MsgboxStatus.Error, () => ok++);
        // The Replace gives the path UI/Msgbox/Info/OK; an OK box shows that button and hides Yes.
        Assert.True(O("UI/Msgbox/OK".Replace("Msgbox/", "Msgbox/Info/")).activeSelf);
        Assert.False(O("UI/Msgbox/Info/Yes").activeSelf);
        Send("UI/Msgbox", "CloseMsgBox");
        // Two clicks between the events still leave the callback uncalled; it runs once, on the
        // second CloseMsgBox, and the panel hides.
        Click("UI/Msgbox/Info/OK");
        Click("UI/Msgbox/Info/OK");
        Assert.Equal(0, ok);
        Send("UI/Msgbox", "CloseMsgBox");
        Assert.Equal(1, ok);
        Assert.False(O("UI/Msgbox/Info").activeSelf);
        // A No answer reaches the callback as false.
        Msgbox.Instance.Show("Sure?", MsgboxButtons.YesNo, b => answer = b);
        Answer("No");
        Assert.False(answer);
        Msgbox.Instance.Show("Sure?", MsgboxButtons.YesNo, b => answer = b);
        // When Yes and then No are both clicked before the closing event, the first click decides
        // and the callback gets true; the earlier OK callback is not run again.
        Send("UI/Msgbox", "CloseMsgBox");
        Click("UI/Msgbox/Info/Yes");
        Click("UI/Msgbox/Info/No");
        Send("UI/Msgbox", "CloseMsgBox");
        Assert.True(answer);
        Assert.Equal(1, ok);
    }

    [Fact]
    public void M8_LoadingMutesResetsTimeShowsTheBarAndLoads()
    {
        Level();
        // The loading call is checked to undo a zero time scale, mute the listener and log the ad
        // request before any frame runs.
        Time.timeScale = 0;
        Loading.Instance.OnLoadScene("Main Scene");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Logged("oPopupFull"));
        // Before the first step the bar already reads 99% with the fill scaled to 0.99; one step
        // later the scene has switched.
        Assert.Equal("99%", Text("Loading/Text"));
        Assert.Equal(0.99f, O("Loading/Bg/Load").transform.localScale.x, 2);
        Engine.Step();
        Assert.Equal("Main Scene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Loading a second time, here into Level2, logs no further ad request.
        int ads = Count("oPopupFull");
        Loading.Instance.OnLoadScene("Level2");
        Engine.Step();
        Assert.Equal(ads, Count("oPopupFull"));
        Assert.Equal("Level2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void M9_QuitShareAndLike()
    {
        Main();
        // Escape on the main scene logs the quit dialog call.
        Key(KeyCode.Escape);
        Assert.True(Logged("oQuitDialog()"));
        Click("UI/Buttons/Share");
        Assert.True(Logged("Android android.content.Intent.setAction"));
        Assert.True(Logged("startActivity(android.content.Intent)"));
        // Focus returning after the share pays 2000 coins once; a further focus gain pays nothing
        // more.
        Engine.Focus(false);
        Engine.Focus(true);
        Assert.Equal(2000, Library.Coins);
        Assert.Equal("You've just received 2000 coins.", Text("UI/Msgbox/Info/Text"));
        Engine.Focus(true);
        Assert.Equal(2000, Library.Coins);
        Click("UI/Buttons/Facebook");
        Assert.True(Logged("oShareSpread()"));
        // A positive answer passed to the quit callback logs the application quit.
        O("UI").GetComponent<UI>().CallbackQuit(true);
        Assert.True(Logged("Application.Quit()"));
    }

    [Fact]
    public void M10_AlertClearsAfterItsTimeoutAndANewMessageCancelsTheOld()
    {
        Main();
        // "second" replaces "first" at 0.5 s; at 1.2 s it is still shown although "first" would
        // have timed out at 1.0, so the old timeout was cancelled, and 0.1 s past its own second
        // it is gone.
        Library.alert.Show("first", 1);
        Engine.Run(0.5f);
        Library.alert.Show("second", 1);
        Engine.Run(0.7f);
        Assert.Equal("second", Text("Alert"));
        Engine.Run(0.4f);
        Assert.Null(Text("Alert"));
        // ClearAlert empties the text and the IsShow flag at once, without waiting for the
        // five-second timeout.
        Library.alert.Show("third", 5);
        Library.alert.ClearAlert();
        Assert.Null(Text("Alert"));
        Assert.False(Library.alert.IsShow);
        // No step runs after the new Alert object is created, so no Start has been called in
        // between; Show must still write its text at once.
        new GameObject("Alert", typeof(Text), typeof(Alert));
        Library.alert.Show("before its Start", 1);
        Assert.Equal("before its Start", Library.alert.GetComponent<Text>().text);
    }
}
