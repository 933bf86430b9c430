/*
 * Works the title screen's menus through taps: the high score table, naming a new high score on
 * the on-screen keyboard, the help pages and the exit button. It also calls the table's
 * InsertScore directly. Rows run from the lowest score at row 0 to the highest at row 9, and one
 * run's settings are read back by the next through the same prefs file.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TitleTests
{
    static readonly Rect Scores = new Rect(840, 583, 115, 60);
    static readonly Rect Back = new Rect(521, 663, 113, 66);
    static readonly Rect PlayAgain = new Rect(656, 663, 182, 66);

    // the keyboard's keys (keyboard.xml): letters, numbers and symbols pages
    static void Key(float _x, float _y)
    {
        Play.Tap(_x, _y);
        // A quarter second passes after each key before the next tap.
        Play.Wait(0.25f);
    }

    [Fact]
    public void ScoresShowsTheTableAndBackTheMenu()
    {
        Game game = Play.StartAtTitle();
        Play.Tap(Scores);
        Assert.Equal(1, game.Title.State);
        List<Game_HighScore.HighScoreData> rows = game.Title.HighScore.HighScoreDataPtr;
        Assert.Equal(10, rows.Count);
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal("BelvaZo", rows[i].Name);
            // With no saved table, the rows hold one name and scores rising by 250, from 1000 at
            // row 0 to 3250 at row 9.
            Assert.Equal(1000 + 250 * i, rows[i].Score);
            Assert.True(rows[i].Rank.Visible);
        }
        Play.Frame();
        // One frame on, the table draws ten capital B's, one at the start of each row's name.
        Assert.Equal(10, Play.Drawn("typewriter/cap_b.png").Count);
        Play.Tap(Back);
        Assert.Equal(Game_Title._TITLESTATE.Menu, game.Title.State);
    }

    [Fact]
    public void ANewHighScoreIsNamedOnTheKeyboardAndKept()
    {
        // an earlier run's table of low scores
        PlayerPrefs.filePath = System.IO.Path.GetTempFileName();
        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.SetString("Name" + i, "Low" + i);
            // Row 0's score of 1 means the run needs more than 1 to enter the table; the other
            // rows hold 1000 to 9000.
            PlayerPrefs.SetInt("Score" + i, i == 0 ? 1 : 1000 * i);
        }
        PlayerPrefs.Save();
        string prefs = PlayerPrefs.filePath;

        Game game = Play.StartPlaying(Play.TitlePlay, 1, prefs);
        Play.TapMole("softhat");
        // Each pass waits for a lost life to bring back the summary, then taps its Play once it
        // answers; the third pass leads to the keyboard.
        for (int life = 0; life < 3; life++)
        {
            Assert.True(Play.WaitFor(Game_MainGame._MAINGAME.SummaryScreen, 60));
            Play.Wait(2.1f);
            Play.Tap(Play.SummaryPlay);
        }
        int score = game.MainGame.GameDetails.Score;
        Play.Frame();
        Assert.Equal(Game._STATE.KeyboardEntry, game.State);
        Assert.Equal("letters", game.KeyboardEntry.ActivePage.Name);
        List<Game_HighScore.HighScoreData> rows = game.Title.HighScore.HighScoreDataPtr;
        Assert.Equal(score, rows[0].Score);   // the bottom row
        Play.Wait(3.5f);
        Assert.Equal(-395, game.Title.HighScore.MovementOffset);   // scrolled to it

        Key(204, 430);   // B
        Key(468, 495);   // O
        Key(204, 430);   // B
        Key(136, 625);   // the numbers
        Assert.Equal("numbers", game.KeyboardEntry.ActivePage.Name);
        Key(116, 430);   // 1
        Key(204, 495);   // the symbols
        Assert.Equal("symbols", game.KeyboardEntry.ActivePage.Name);
        Key(116, 430);   // AND
        Key(136, 625);   // the letters
        Key(400, 625);   // SPACE
        Key(116, 430);   // A
        Key(644, 560);   // DELETE
        Assert.Equal("BOB1& ", rows[0].Name);
        Assert.Equal("BOB1& ", game.KeyboardEntry.UserName);
        // Twenty more A's on the six characters of "BOB1& " stop at 20 characters.
        for (int i = 0; i < 20; i++)
            Key(116, 430);
        Assert.Equal(20, rows[0].Name.Length);
        // Twenty-one deletes clear all 20, and one more on an empty name leaves it empty.
        for (int i = 0; i < 21; i++)
            Key(644, 560);
        Assert.Equal(string.Empty, rows[0].Name);
        // B, with a second finger held on no key after the first lifts: only the finger that is down counts
        Touch held = Play.Finger(800, 300, TouchPhase.Began);
        // fingerId 1 tells the held finger from the keying one, which keeps the default id.
        held.fingerId = 1;
        Play.Frame(Play.Finger(204, 430, TouchPhase.Began));
        Play.Frame(Play.Finger(204, 430, TouchPhase.Stationary), held);
        held.phase = TouchPhase.Stationary;
        Play.Frame(Play.Finger(204, 430, TouchPhase.Ended), held);
        Play.Wait(0.5f);
        Assert.Equal("B", rows[0].Name);
        held.phase = TouchPhase.Ended;
        Play.Frame(held);
        Key(468, 560);   // Y
        Key(468, 430);   // E

        // RETURN saves the name as Name0 and goes back to the title with the table shown.
        Key(660, 625);   // RETURN
        Assert.Equal(Game._STATE.TitleScreen, game.State);
        Assert.Equal(1, game.Title.State);
        Assert.Equal("BYE", PlayerPrefs.GetString("Name0"));
        Play.Tap(PlayAgain);
        Play.Frame();
        Assert.Equal(Game._STATE.MainGame, game.State);

        // run the game again: the table keeps them
        game = Play.StartAtTitle(1, prefs);
        Assert.Equal("BYE", game.Title.HighScore.HighScoreDataPtr[0].Name);
        Assert.Equal(score, game.Title.HighScore.HighScoreDataPtr[0].Score);
    }

    /// <summary>
    /// The number of the help page drawn at x 0, read from the texture name after its 14-letter
    /// prefix, or 0 when none sits there, as while pages scroll.
    /// </summary>
    static int HelpPage()
    {
        DrawCall page = GUI.drawCalls.Find(delegate(DrawCall _call)
        {
            return _call.texture != null && _call.texture.name.StartsWith("helpbackground") && _call.position.x == 0;
        });
        return page == null ? 0 : int.Parse(page.texture.name.Substring(14));
    }

    [Fact]
    public void HelpTurnsItsSevenPages()
    {
        Game game = Play.StartAtTitle();
        // The Help button's middle puts the title in state 2.
        Play.Tap(930 + 70, 674 + 25);
        Assert.Equal(2, game.Title.State);
        Play.Frame();
        Assert.Equal(1, HelpPage());
        Play.Tap(29 + 90, 682 + 31);   // no Back on page 1
        Play.Wait(0.5f);
        Assert.Equal(1, HelpPage());
        for (int page = 2; page <= 7; page++)
        {
            Play.Tap(813 + 90, 682 + 31);
            Play.Wait(0.3f);
            // A page turn is still under way after 0.3 s and is done by 0.5 s.
            Assert.Equal(0, HelpPage());   // scrolling
            Play.Wait(0.2f);
            Assert.Equal(page, HelpPage());
        }
        Play.Tap(813 + 90, 682 + 31);   // no Next on page 7
        Play.Wait(0.5f);
        Assert.Equal(7, HelpPage());
        Play.Tap(29 + 90, 682 + 31);
        Play.Wait(0.5f);
        Assert.Equal(6, HelpPage());
        Play.Tap(248 + 55, 682 + 31);
        Assert.Equal(Game_Title._TITLESTATE.Menu, game.Title.State);
    }

    [Fact]
    public void ExitQuitsTheApplication()
    {
        Play.StartAtTitle();
        Assert.False(Application.hasQuit);
        // The exit button's middle sets Application.hasQuit, which Start clears.
        Play.Tap(947 + 31, 17 + 32);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void InsertScorePutsAScoreInItsRowAndMovesTheLowerOnesDown()
    {
        Game game = Play.StartAtTitle();
        Game_HighScore table = game.Title.HighScore;
        List<Game_HighScore.HighScoreData> rows = table.HighScoreDataPtr;   // 1000 at 0 .. 3250 at 9
        // A score that only ties the bottom row goes in nowhere, and InsertScore gives -1.
        Assert.Equal(-1, table.InsertScore("low", 1000, 0));
        Assert.False(table.IsScoreWithinList(1000));   // a tie with the bottom row stays off the table
        // InsertScore gives the rank from the top: 5000 goes in at row 9 as rank 0, and every row
        // moves down one, dropping the 1000 from row 0.
        Assert.Equal(0, table.InsertScore("top", 5000, 3));
        Assert.Equal(new int[] { 1250, 3250, 5000 }, new int[] { rows[0].Score, rows[8].Score, rows[9].Score });
        Assert.Equal("top", rows[9].Name);
        Assert.Equal(5, table.InsertScore("mid", 2400, 1));   // between 2250 and 2500
        // Rank 5 is row 4: rows 0 to 4 move down, so 1250 drops off and 1500 is now at row 0.
        Assert.Equal(new int[] { 1500, 2250, 2400, 2500 }, new int[] { rows[0].Score, rows[3].Score, rows[4].Score, rows[5].Score });
        Assert.Equal("mid", rows[4].Name);
        // Rank 9 is row 0, where 1600 replaces the 1500, and the change is saved to the prefs as
        // Score0.
        Assert.Equal(9, table.InsertScore("bottom", 1600, 2));
        Assert.Equal(new int[] { 1600, 1750 }, new int[] { rows[0].Score, rows[1].Score });
        Assert.Equal(1600, PlayerPrefs.GetInt("Score0"));
    }
}
