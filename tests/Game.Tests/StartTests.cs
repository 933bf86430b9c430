/*
 * Checks start-up and the data the game reads: the splash's length, each level's mole shares, a
 * level file that gives no timings, and numbers read under a culture whose decimal mark is a
 * comma.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheSplashShowsThenTheTitleMenu()
    {
        Game game = Play.Start();
        Assert.Same(game.GameController, GameObject.Find("Game").GetComponent<Game_Controller>());
        // The splash still shows at 4.3 s and the title menu is up by 4.6 s, the wait StartAtTitle
        // uses.
        Play.Wait(4.3f);
        Assert.Equal(Game._STATE.Splash, game.State);
        Play.Wait(0.3f);
        Assert.Equal(Game._STATE.TitleScreen, game.State);
        Assert.Equal(Game_Title._TITLESTATE.Menu, game.Title.State);
    }

    [Fact]
    public void EveryLevelsMolesAddUpToAHundredPercent()
    {
        Game game = Play.Start();
        for (int level = 0; level <= 20; level++)
        {
            float total = 0;
            foreach (Game_Data.LevelMoleData mole in game.GameData.LevelDataID(level).PercentageMoleData)
                total += mole.Percentage;
            // Each of levels 0 to 20 must sum to exactly 100, compared as floats.
            Assert.Equal(100.0f, total);
        }

        // a level with no timings of its own still gets its moles
        string folder = Resources.folder;
        Resources.folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        File.WriteAllText(Path.Combine(Resources.folder, "leveldata0.xml"),
            "<Root><Levels><Level Name=\"22\"><Moles><softhat PercentageAppear=\"100\"/></Moles></Level></Levels></Root>");
        game.GameData.ScanForLevelData();
        // The folder is put back before the assertion, so a failure leaves later tests reading the
        // usual data.
        Resources.folder = folder;
        // The level named 22 is found under ID 21.
        Assert.Equal("softhat", game.GameData.LevelDataID(21).PercentageMoleData[0].Name);
    }

    [Fact]
    public void TheDataReadsAlikeWhereTheDecimalMarkIsAComma()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Game game = Play.Start();
            Assert.Equal(0.5, game.GameData.LevelLayoutID(0).Items[0].Scale);
            Assert.Equal(1.5f, game.GameData.LevelDataID(0).Timings.StartTimeBetweenMoles.Value);
            Assert.Equal(0.0625f, game.ContactSheet.Image("largenumbers/1.png").UV.width, 4);
        }
        finally
        {
            // Restoring the culture keeps the comma mark out of later tests.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
