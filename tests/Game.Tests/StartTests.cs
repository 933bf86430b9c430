using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheSplashShowsThenTheTitleMenu()
    {
        Game game = Play.Start();
        Assert.Same(game.GameController, GameObject.Find("Game").GetComponent<Game_Controller>());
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
            Assert.Equal(100.0f, total);
        }
    }
}
