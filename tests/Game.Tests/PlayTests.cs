/*
 * Drives the game through Play from the title: it taps the menus, waits out the summary and the
 * countdown, and hits or misses moles. It then checks the game's states, its details and the HUD's
 * draw calls. Each test begins from a new scene, with fresh settings or with a saved game for a
 * chosen level.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void PlayOpensGetReadyThenTheCountdownThenTheLevel()
    {
        Game game = Play.StartAtTitle();
        Play.Tap(Play.TitlePlay);
        Assert.Equal(Game._STATE.MainGame, game.State);
        Assert.Equal(Game_MainGame._MAINGAME.SummaryScreen, game.MainGame.State);
        Play.Tap(Play.SummaryPlay);   // the summary's Play answers after 2 s
        Assert.Equal(Game_MainGame._MAINGAME.SummaryScreen, game.MainGame.State);
        Play.Wait(2.1f);
        Play.Tap(Play.SummaryPlay);
        // The countdown still runs 3 s after the second tap and has given way to play by 3.4 s,
        // the wait StartPlaying uses.
        Play.Wait(3.0f);
        Assert.Equal(Game_MainGame._MAINGAME.CountDownTimer, game.MainGame.State);
        Play.Wait(0.4f);
        Assert.Equal(Game_MainGame._MAINGAME.Playing, game.MainGame.State);

        Game_Details details = game.MainGame.GameDetails;
        Assert.Equal(new int[] { 3, 0, 0 }, new int[] { details.Lives, details.Level, details.Score });
        // the HUD: score 00000000, level 01, lives 3
        Assert.Equal(9, Play.Drawn("largenumbers/0.png").Count);
        Assert.Single(Play.Drawn("largenumbers/1.png"));
        Assert.Single(Play.Drawn("largenumbers/3.png"));
    }

    [Fact]
    public void AHitScoresAndAMissCosts()
    {
        Game game = Play.StartPlaying(Play.TitlePlay);
        Game_Details details = game.MainGame.GameDetails;
        Scene2D front = game.MainGame.GameSceneRendering.FrontStage;
        int items = front.Children.Count;
        // The level bar's width is read before each action: a hit widens it, and a miss narrows
        // it.
        float clock = details.LevelBar.Graphic.Size.x;

        Play.TapMole("softhat");
        Assert.Equal(5, details.Score);
        Assert.Equal(1, details.MolesClicked);
        Assert.True(details.LevelBar.Graphic.Size.x > clock);   // its HitTime, a second
        Assert.Equal(items + 1, front.Children.Count);          // the +5 popup
        Play.Wait(1.0f);
        Assert.Equal(items, front.Children.Count);

        int missed = details.MolesMissed;
        clock = details.LevelBar.Graphic.Size.x;
        // No soldier is hit here, so the tap is a miss and takes back the 5 the hit earned.
        Play.Tap(50, 700);
        Assert.Equal(0, details.Score);
        Assert.Equal(missed + 1, details.MolesMissed);
        Assert.True(details.LevelBar.Graphic.Size.x < clock - 215.0f / 30 * 0.2f);
    }

    [Fact]
    public void ATwoHitMoleNeedsTwoTaps()
    {
        Game game = Play.StartPlaying(Play.TitleResume, 1, Play.SavedGame(3, 100, 3));
        Game_Details details = game.MainGame.GameDetails;
        Assert.Equal(3, details.Level);
        // The first tap on the double-hit mole scores nothing; only the second adds its 10.
        int hole = Play.TapMole("doublehit");
        Assert.Equal(100, details.Score);
        Play.Tap(Play.HoleTarget(hole).x, Play.HoleTarget(hole).y);
        Assert.Equal(110, details.Score);
    }
}
