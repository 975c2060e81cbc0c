/*
 * Drives the game the way a player would. Each test loads a scene through Host and sets GameData
 * fields directly to skip play. It then runs commands through Run and checks the returned screen
 * text or the state behind it. A closing test checks BigDouble arithmetic past double's range.
 */
using BreakInfinity;
using UnityEngine;
using Xunit;

// The game's managers are statics, so one test runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's host, as the start does.
/// </summary>
public class GameTests {
    /// <summary>
    /// xUnit builds a new instance per test, so each test loads its own scene.
    /// </summary>
    readonly Host host = new Host();

    GameData Data => host.game.gameData;

    Upgrades Row (int tab, int row) => host.upgrades.UpgradeHandlers[tab].Upgrades[row];

    [Fact]
    public void ClickAddsTheClickPower () {
        // With these levels the test expects a click power of 6, so one click from no humans shows
        // 6.
        Data.clickUpgradeLevel[0] = 2;
        Data.clickUpgradeLevel[1] = 1;

        Assert.StartsWith("[Home] 6 HUMANS | + 6 Humans", host.Run("click"));
    }

    [Fact]
    public void BuyingAClickUpgradeTakesItsCostAndRaisesClickPower () {
        // 60 humans pay the first click upgrade's cost of 50, leaving the 10 checked below.
        Data.humans = 60;

        string screen = host.Run("buy 0");
        Assert.Equal("10", Data.humans.ToString());
        Assert.Equal("2", host.game.ClickPower().ToString());
        Assert.Contains($"0: level 1 | Each click spawns +1 human | Cost: {50 * 1.15:F0} Humans", screen);

        // 10 humans cannot pay the next 57.5.
        host.Run("buy 0");
        Assert.Equal("10", Data.humans.ToString());
        Assert.Equal(1, Data.clickUpgradeLevel[0]);
    }

    [Fact]
    public void ProductionUpgradesAccrueHumansOverFrames () {
        // 500 humans buy the first production row exactly, leaving 0; the 500 frames of wait 10
        // then add 10 humans at 1 per second.
        Data.humans = 500;
        host.Run("tab Production");
        Assert.StartsWith("[Home] 0 HUMANS", host.Run("buy 0"));

        Assert.Contains("10 HUMANS | + 1 Humans | 1 Humans/second", host.Run("wait 10"));

        // Energy multiplies production by energy + 1.
        Data.energy = 2;
        // 1 human per second times 2 + 1 gives 3.
        Assert.Equal("3", host.game.HumansPerSecond().ToString());
    }

    [Fact]
    public void GeneratorsAddProductionLevelsThatRaiseHumansPerSecond () {
        // The production row costs 500, so the generator row takes the other 5000, leaving 0.
        Data.humans = 5500;
        host.Run("tab Production");
        host.Run("buy 0");
        host.Run("tab Generator");
        Assert.StartsWith("[Home] 0 HUMANS", host.Run("buy 0"));

        // The 10 generated levels plus the one bought give 11 humans per second.
        Assert.Contains("11 Humans/second", host.Run("wait 10"));
        Assert.Equal("10", Data.prodUpgrdsGenerated[0].ToString("F0"));
        // The production row shows bought plus generated levels.
        Assert.Contains("0: level 11 | +1 Human/sec", host.Run("tab Production"));
    }

    [Fact]
    public void RowsAppearWhenHumansReachTheirThresholds () {
        // With no humans only the first Click row is shown.
        Assert.Equal("No row 1 is shown.", host.Run("buy 1"));

        Data.humans = 40;
        // The tab command is used here only to run a frame, so rows can appear for 40 humans.
        host.Run("tab Click");
        Assert.True(Row(0, 1).gameObject.activeSelf);
        Assert.False(Row(0, 2).gameObject.activeSelf);
        Assert.False(Row(1, 1).gameObject.activeSelf);

        // A shown row stays shown when humans fall again.
        Data.humans = 0;
        Assert.Contains("1: level 0 | Each click spawns +3 human | Cost: 100 Humans", host.Run("tab Click"));
    }

    [Fact]
    public void SwitchingTabsShowsOneScrollAndWhitensOneTitle () {
        // With energy 2 the first production row's +1 and 500 become +3 and 1500.
        Data.energy = 2;
        string screen = host.Run("tab Production");

        var navigation = host.navigation;
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(host.upgrades.UpgradeHandlers, h => h.UpgradesScroll.gameObject.activeSelf));
        Assert.Equal(new[] { false, true, false }, new[] { navigation.clickUpgrdsSelected.activeSelf, navigation.prodUpgrdsSelcted.activeSelf, navigation.gemUpgrdSelec.activeSelf });
        Assert.Equal(new[] { Color.gray, Color.white, Color.gray }, new[] { navigation.clickUpgrdsTiteTxt.color, navigation.prodUpgrdsTiteTxt.color, navigation.genUpgrdTitleText.color });
        // The open Production tab scales names and costs by the prestige effect.
        Assert.Contains("0: level 0 | +3 Human/sec | Cost: 1500 Humans", screen);

        // An unknown tab name closes every scroll, so no tab is open and buy has no rows.
        screen = host.Run("tab Nothing");
        Assert.All(host.upgrades.UpgradeHandlers, h => Assert.False(h.UpgradesScroll.gameObject.activeSelf));
        Assert.Contains("tab none", screen);
        Assert.Equal("No row 0 is shown.", host.Run("buy 0"));
    }

    [Fact]
    public void NavigateShowsHomeOrSettings () {
        host.Run("screen Settings");
        Assert.False(host.navigation.homeScreen.activeSelf);
        Assert.True(host.navigation.settingScreen.activeSelf);

        Assert.StartsWith("[Home]", host.Run("screen Home"));
        Assert.False(host.navigation.settingScreen.activeSelf);
    }

    [Fact]
    public void PrestigeTurnsHumansIntoEnergyAndResetsLevels () {
        Data.humans = 1000000;
        Data.clickUpgradeLevel[0] = 3;
        Data.productionUpgradeLevel[0] = 2;
        Data.prodUpgrdsGenerated[0] = 4;
        Data.genUpgrdsLvls[0] = 1;

        // The prestige command toggles the dialog: open, closed, then open again for confirm.
        Assert.Equal("The prestige dialog is not shown.", host.Run("confirm"));
        Assert.Contains("Prestige: 31.62 Energy | 0 Spaceships | dialog open", host.Run("prestige"));
        Assert.Contains("dialog closed", host.Run("prestige"));
        host.Run("prestige");

        string screen = host.Run("confirm");
        // Confirm sets energy to the offered gain and clears humans and every level.
        Assert.Equal("31.62", Data.energy.ToString("F2"));
        Assert.Contains("0 HUMANS", screen);
        Assert.Contains("32 Spaceships | dialog closed", screen);
        Assert.Contains("0: level 0 | Each click spawns +1 human | Cost: 50 Humans", screen);
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Data.genUpgrdsLvls);
        Assert.Equal("0", host.game.HumansPerSecond().ToString());
        Assert.Equal("0", Row(2, 0).levelTxt.text);
    }

    [Fact]
    public void QuitGameQuits () {
        host.Run("quit");
        Assert.True(host.quit);
    }

    [Fact]
    public void BigDoubleHoldsValuesPastDoublesRange () {
        // 10^400 overflows double, so Pow's log path gives mantissa 1 and exponent 400.
        BigDouble big = BigDouble.Pow(10, 400);
        Assert.Equal("1E+400", big.ToString());
        // big / 2 is 5E+399; adding it to 1E+400 gives 1 + 0.5 at the larger exponent.
        Assert.Equal("1.5E+400", (big + big / 2).ToString());
        // Sqrt halves the even exponent; 1E+200 fits in double and prints as double's own text.
        Assert.Equal("1E+200", BigDouble.Sqrt(big).ToString());
        Assert.Equal("1E+800", (big * big).ToString());
        Assert.True(big >= big - 1 && big * 2 >= big && !(big >= big * 2));
        // The mantissas cancel, and Of keeps a zero with exponent 0.
        Assert.Equal("0", (big - big).ToString());
        Assert.Equal("1", BigDouble.Pow(0, 0).ToString());
        Assert.Equal("0", BigDouble.Sqrt(0).ToString());
    }
}
