/*
 * Plays whole levels through the shared Play helpers and checks the game's states at a level's
 * end. It covers the bonus count on a win, a lost life on a loss, game over on the last life, and
 * pausing. It also covers quitting to the title with a saved game to resume. Waits are in seconds
 * of game time.
 */
using UnityEngine;
using Xunit;

public class LevelEndTests
{
    [Fact]
    public void ALevelWonCountsItsBonusesThenGoesOn()
    {
        Game game = Play.StartPlaying(Play.TitlePlay);
        Game_Details details = game.MainGame.GameDetails;
        Play.WinLevel();
        int score = details.Score;
        // The sum uses the summary's rule: speed score, plus 200 less 10 for each miss, medic hit
        // or white flag hit (not below 0), plus the bonus score. With 3 misses and 1 medic hit,
        // that middle part is 160.
        Assert.True(Play.WaitFor(Game_MainGame._MAINGAME.SummaryScreen, 5));
        int bonuses = details.SpeedScore + System.Math.Max(0, 200 - 10 * (details.MolesMissed + game.MainGame.MedicsHit + game.MainGame.WhiteFlagsHits)) + details.BonusScore;
        Assert.True(bonuses > 0);
        // 2.1 seconds lets the summary finish adding the bonuses before the score is compared.
        Play.Wait(2.1f);
        Assert.Equal(score + bonuses, details.Score);

        Play.Tap(Play.SummaryPlay);
        // After Play the next level takes 3.4 seconds to reach Playing. Level counts from 0, so 1
        // is the second level.
        Play.Wait(3.4f);
        Assert.Equal(Game_MainGame._MAINGAME.Playing, game.MainGame.State);
        Assert.Equal(1, details.Level);
        // level 02 on the HUD, left of the score
        Assert.Single(Play.Drawn("largenumbers/2.png").FindAll(delegate(DrawCall _call) { return _call.position.x < 400; }));
    }

    [Fact]
    public void ALevelLostCostsALifeAndTheLastLifeEndsTheGame()
    {
        Game game = Play.StartPlaying(Play.TitlePlay);
        Game_Details details = game.MainGame.GameDetails;
        // Doing nothing for up to 60 seconds lets the level's time run out, a loss that takes the
        // lives from 3 to 2.
        Assert.True(Play.WaitFor(Game_MainGame._MAINGAME.CompletedFailedMessage, 60));
        Assert.Equal(2, details.Lives);
        Assert.True(details.LevelBar.LevelCompleted);   // its time ran out
        Assert.True(Play.WaitFor(Game_MainGame._MAINGAME.SummaryScreen, 5));
        Play.Wait(2.1f);
        Play.Tap(Play.SummaryPlay);
        Play.Wait(3.4f);
        Assert.Equal(Game_MainGame._MAINGAME.Playing, game.MainGame.State);
        // A loss replays the same level, so Level stays 0.
        Assert.Equal(0, details.Level);

        // The second loss leaves 1 life; the third, below, leaves 0 and ends the game.
        Assert.True(Play.WaitFor(Game_MainGame._MAINGAME.SummaryScreen, 60));
        Play.Wait(2.1f);
        Play.Tap(Play.SummaryPlay);
        Assert.True(Play.WaitFor(Game_MainGame._MAINGAME.CompletedFailed, 60));   // game over
        Assert.Equal(0, details.Lives);
        Assert.True(Play.WaitFor(Game_MainGame._MAINGAME.SummaryScreen, 5));
        Play.Wait(2.1f);
        Play.Tap(Play.SummaryPlay);   // no high score: a new game
        Play.Wait(3.4f);
        Assert.Equal(Game_MainGame._MAINGAME.Playing, game.MainGame.State);
        // A new game starts with 3 lives, at level 0, with no score.
        Assert.Equal(new int[] { 3, 0, 0 }, new int[] { details.Lives, details.Level, details.Score });
    }

    [Fact]
    public void PauseStopsTheLevelAndQuitKeepsItForResume()
    {
        Game game = Play.StartPlaying(Play.TitlePlay);
        Game_Details details = game.MainGame.GameDetails;
        Play.WinLevel();
        Assert.True(Play.WaitFor(Game_MainGame._MAINGAME.SummaryScreen, 5));
        Play.Wait(2.1f);
        Play.Tap(Play.SummaryPlay);
        Play.Wait(4.0f);
        int score = details.Score;
        int lives = details.Lives;

        // Tapping (65, 150) toggles the pause, as the asserts after each tap show.
        Play.Tap(65, 150);
        Assert.True(details.PlayPauseMenu.IsPaused);
        Assert.Equal(score, details.Score);
        // The level bar's width stands for the level's clock and the draw positions for the moles,
        // so both staying the same after a second shows the pause froze them.
        float clock = details.LevelBar.Graphic.Size.x;
        string moles = Moles();
        Play.Wait(1.0f);
        Assert.Equal(clock, details.LevelBar.Graphic.Size.x);
        Assert.Equal(moles, Moles());
        Play.Tap(65, 150);
        Assert.False(details.PlayPauseMenu.IsPaused);
        Play.Wait(0.5f);
        // Half a second after resuming, the bar has shrunk, so the clock runs again.
        Assert.True(details.LevelBar.Graphic.Size.x < clock);

        score = details.Score;
        Play.Tap(65, 150);
        // Quitting from the pause menu saves the level, score and lives under the Resume keys in
        // PlayerPrefs.
        Play.Tap(new Rect(24, 236, 81, 64));
        Assert.Equal(Game._STATE.TitleScreen, game.State);
        Assert.Equal(Game_Title._TITLESTATE.Menu, game.Title.State);
        Assert.Equal(new int[] { 1, score, lives }, new int[] { PlayerPrefs.GetInt("ResumeLevel"), PlayerPrefs.GetInt("ResumeScore"), PlayerPrefs.GetInt("ResumeLives") });

        Play.Wait(0.1f);
        Assert.Equal(1, game.Title.StartLevel);   // Resume shows
        // Resume passes through the summary screen before playing the saved level with its saved
        // score and lives.
        Play.Tap(Play.TitleResume);
        Play.Wait(2.1f);
        Play.Tap(Play.SummaryPlay);
        Play.Wait(3.4f);
        Assert.Equal(Game_MainGame._MAINGAME.Playing, game.MainGame.State);
        Assert.Equal(new int[] { 1, score, lives }, new int[] { details.Level, details.Score, details.Lives });

        // A second quit and resume; this time the summary's Quit is used, which goes straight back
        // to the title.
        Play.Tap(65, 150);
        Play.Tap(new Rect(24, 236, 81, 64));
        Play.Wait(0.1f);
        Play.Tap(Play.TitleResume);
        Play.Wait(2.1f);
        Play.Tap(Play.SummaryQuit);   // the summary's Quit
        Assert.Equal(Game._STATE.TitleScreen, game.State);
    }

    [Fact]
    public void ANewGameAfterAResumedOneStartsAtTheFirstLevel()
    {
        // Starts from a saved game at level 4, with 1700 points and 2 lives.
        Game game = Play.StartPlaying(Play.TitleResume, 1, Play.SavedGame(4, 1700, 2));
        Game_Details details = game.MainGame.GameDetails;
        Assert.Equal(new int[] { 4, 1700, 2 }, new int[] { details.Level, details.Score, details.Lives });
        Play.Tap(65, 150);
        Play.Tap(new Rect(24, 236, 81, 64));   // the pause menu's Quit
        Play.Wait(0.1f);
        Play.Tap(Play.TitlePlay);
        // Play after a resume must start afresh, without the resumed level, score or lives.
        Assert.Equal(new int[] { 0, 0, 3 }, new int[] { details.Level, details.Score, details.Lives });
    }

    /// <summary>
    /// Joins the positions of every draw call this frame into one string, so two frames can be
    /// compared. It covers all draws, not only moles.
    /// </summary>
    static string Moles()
    {
        string drawn = string.Empty;
        foreach (DrawCall call in GUI.drawCalls)
            drawn += call.position.x + "," + call.position.y + ";";
        return drawn;
    }
}
