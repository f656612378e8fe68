/*
 * Walks the main menu into the store and into level one, sending the same animation-end events as
 * the menu tests, and checks the labels a fresh start shows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Host;

public class SceneTests
{
    [Fact]
    public void MainSceneOpensTheStoreWithItsLabels()
    {
        Main();
        Click("UI/Buttons/Store");
        Send("UI/Buttons", "OnCloseThis");
        Send("UI/Store", "SetbtonOpen");
        // A fresh start shows zero coins, the first character selected and the second priced at
        // 5000.
        Assert.Equal("00", Text("UI/Store/Coins/Text"));
        Assert.Equal("Selected", Text("UI/Store/ScrollRect/Content/Ssj Goku/BuyorSelected/Text"));
        Assert.Equal("$5000", Text("UI/Store/ScrollRect/Content/Ssj Gohan/BuyorSelected/Text"));
        Assert.Equal("Level1", Text("UI/Store/ScrollRect/Content/Ssj Gohan/Level"));
        NoErrors();
    }

    [Fact]
    public void ChoosingLevelOneLoadsItsHud()
    {
        Main();
        Click("UI/Buttons/Play");
        Send("UI/Buttons", "OnCloseThis");
        Send("UI/Level Select", "SetbtonOpen");
        Click("UI/Level Select/Levels/Level (1)");
        Send("UI/Level Select", "ClosePage");
        Send("UI/Level Select", "ClosePage");
        // One step after the last ClosePage lets the level load; its HUD starts with no coins,
        // three hearts, no balls and level 1.
        Engine.Step();
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal("00", Text("Information/Coins/Text"));
        Assert.Equal("03", Text("Information/Hearts/Text"));
        Assert.Equal("00", Text("Information/Balls/Text"));
        Assert.Equal("Lv.1", Player.transform.FindChild("Level").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text);
        NoErrors();
    }
}
