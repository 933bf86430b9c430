// Plays the game as the host does: the scene Unity would load, frames of 1/60 s, and taps in the
// scripts' layout (pixels from the top-left). The game keeps singletons, so tests run one at a time.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>
    /// Every step advances the game by this much, so a second of play is 60 frames.
    /// </summary>
    public const float FrameTime = 1.0f / 60.0f;

    /// A new scene, with the settings an earlier run saved (none unless _prefs is given).
    public static Game Start(int _seed = 1, string _prefs = null)
    {
        // Clears the previous test's objects so the game's singletons come from this scene only.
        GameObject.ClearScene();
        Application.hasQuit = false;
        Random.InitState(_seed);
        // A new temp file per start, so no test sees another's scores or saved game unless it
        // passes that file in.
        PlayerPrefs.filePath = _prefs ?? Path.GetTempFileName();
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Audio").AddComponent<AudioSource>();
        GameObject game = new GameObject("Game");
        game.AddComponent<Game_Controller>();
        game.AddComponent<Game>();
        // One frame lets the components run once before the instance is returned.
        Frame();
        return Game.m_pInstance;
    }

    public static Game StartAtTitle(int _seed = 1, string _prefs = null)
    {
        Game game = Start(_seed, _prefs);
        // The splash is still up at 4.3 s and the title is shown by 4.6 s.
        Wait(4.6f);
        return game;
    }

    public static void Frame(params Touch[] _touches)
    {
        Input.touches = _touches;
        EngineLoop.Step(FrameTime);
        // The touches last only this frame, so a Began touch is not seen again in the next one.
        Input.touches = new Touch[0];
    }

    public static void Wait(float _seconds)
    {
        // Rounded up to whole frames, e.g. 0.25 s is 15 frames.
        for (int i = 0; i < Mathf.CeilToInt(_seconds / FrameTime); i++)
            Frame();
    }

    public static Touch Finger(float _x, float _y, TouchPhase _phase)
    {
        Touch touch = new Touch();
        touch.phase = _phase;
        // The scripts count y down from the top and Unity's touches count it up from the bottom,
        // so y is flipped against the screen height.
        touch.position = new Vector2(_x, Screen.height - _y);
        touch.tapCount = 1;
        return touch;
    }

    /// A touch that begins in one frame and ends in the next.
    public static void Tap(float _x, float _y)
    {
        Frame(Finger(_x, _y, TouchPhase.Began));
        Frame(Finger(_x, _y, TouchPhase.Ended));
    }

    /// The middle of a button's rect, as the scripts give it.
    public static void Tap(Rect _button)
    {
        Tap(_button.x + _button.width / 2, _button.y + _button.height / 2);
    }

    /// This frame's draw calls of one image of the contact sheet.
    public static List<DrawCall> Drawn(string _image)
    {
        // Calls are matched by texture coordinates alone, so every sprite using that image counts,
        // wherever it is drawn.
        Rect uv = Game.m_pInstance.ContactSheet.Image(_image).UV;
        return GUI.drawCalls.FindAll(delegate(DrawCall _call) { return _call.texCoords.Equals(uv); });
    }

    /// <summary>
    /// The scripts' rects: pixels from the top-left, as x, y, width, height.
    /// </summary>
    public static readonly Rect TitlePlay = new Rect(816, 301, 118, 118);
    public static readonly Rect TitleResume = new Rect(902, 476, 106, 50);
    public static readonly Rect SummaryPlay = new Rect(620, 549, 182, 63);
    public static readonly Rect SummaryQuit = new Rect(503, 549, 81, 63);

    /// Settings as a paused game's Quit leaves them.
    public static string SavedGame(int _level, int _score, int _lives)
    {
        // Moves PlayerPrefs to a new file and returns its path, so Start can open that same file
        // again.
        PlayerPrefs.filePath = Path.GetTempFileName();
        PlayerPrefs.SetInt("ResumeLevel", _level);
        PlayerPrefs.SetInt("ResumeScore", _score);
        PlayerPrefs.SetInt("ResumeLives", _lives);
        PlayerPrefs.Save();
        return PlayerPrefs.filePath;
    }

    /// The title's button, then the summary's Play once it answers, then the countdown.
    public static Game StartPlaying(Rect _titlebutton, int _seed = 1, string _prefs = null)
    {
        Game game = StartAtTitle(_seed, _prefs);
        Tap(_titlebutton);
        // The summary's Play only answers after 2 s.
        Wait(2.1f);
        Tap(SummaryPlay);
        // The countdown ends between 3.0 s and 3.4 s after the tap.
        Wait(3.4f);
        Assert.Equal(Game_MainGame._MAINGAME.Playing, game.MainGame.State);
        return game;
    }

    /// The hole of a mole of that kind that stands up now (in that hole only, if one is given), or -1.
    public static int UpMole(string _kind, int _only = -1)
    {
        List<Game_Data.LayoutItem> holes = Game.m_pInstance.GameData.LevelLayoutID(0).Items;
        foreach (DrawCall call in Drawn("moles/" + _kind + "_base.png"))
        {
            for (int hole = 0; hole < holes.Count; hole++)
            {
                float scale = (float)holes[hole].Scale;
                // A mole is up when it is centred on the hole within 1 px and its base's bottom
                // edge is at least 349 * scale above the hole. At scale 0.5 that is 174.5 px.
                if ((_only == -1 || hole == _only) && System.Math.Abs(call.position.x + call.position.width / 2 - holes[hole].Position.x) < 1
                    && call.position.y + call.position.height <= holes[hole].Position.y - 349 * scale)
                    return hole;
            }
        }
        return -1;
    }

    /// The middle of a hole's hit area, where its mole stands when it is up.
    public static Vector2 HoleTarget(int _hole)
    {
        Game_Data.LayoutItem item = Game.m_pInstance.GameData.LevelLayoutID(0).Items[_hole];
        // For example, at scale 0.5 this is 235 px above the hole's position.
        return new Vector2(item.Position.x, item.Position.y - 490 * (float)item.Scale + 10);
    }

    /// Waits for a mole of that kind to stand up and returns its hole, or -1 after the time given.
    public static int WaitForMole(string _kind, float _seconds)
    {
        // Checks before running a frame, so a mole already up is returned at once.
        for (float time = 0; time < _seconds; time += FrameTime)
        {
            int hole = UpMole(_kind);
            if (hole != -1)
                return hole;
            Frame();
        }
        return -1;
    }

    /// Hits the soldiers that stand up in the other holes, as a player does, until one of the level's
    /// kinds stands up in that hole; whether one did in the time given.
    public static bool WaitForHole(int _hole, float _seconds)
    {
        Game game = Game.m_pInstance;
        for (float time = 0; time < _seconds; time += FrameTime)
        {
            // If more than one kind stands elsewhere, the last one found is hit.
            int other = -1;
            foreach (Game_Data.LevelMoleData kind in game.GameData.LevelDataID(game.MainGame.GameDetails.Level).PercentageMoleData)
            {
                if (UpMole(kind.Name, _hole) != -1)
                    return true;
                int standing = UpMole(kind.Name);
                if (standing != -1)
                    other = standing;
            }
            // A tap runs two frames, but each pass adds only one FrameTime to the count.
            if (other != -1)
                Tap(HoleTarget(other).x, HoleTarget(other).y);
            else
                Frame();
        }
        return false;
    }

    public static int TapMole(string _kind, float _seconds = 30)
    {
        int hole = WaitForMole(_kind, _seconds);
        Assert.NotEqual(-1, hole);
        Tap(HoleTarget(hole).x, HoleTarget(hole).y);
        return hole;
    }

    /// Where a mole in that hole is drawn now.
    public static Rect MoleRect(string _kind, int _hole)
    {
        float x = Game.m_pInstance.GameData.LevelLayoutID(0).Items[_hole].Position.x;
        return Drawn("moles/" + _kind + "_base.png").Find(delegate(DrawCall _call)
        {
            // Matched on x only, so the mole is found at any height in its hole.
            return System.Math.Abs(_call.position.x + _call.position.width / 2 - x) < 1;
        }).position;
    }

    public static bool WaitFor(Game_MainGame._MAINGAME _state, float _seconds)
    {
        // Stops as soon as the state is reached, and reports whether it was reached in time.
        for (float time = 0; time < _seconds && Game.m_pInstance.MainGame.State != _state; time += FrameTime)
            Frame();
        return Game.m_pInstance.MainGame.State == _state;
    }

    /// Hits the soldiers for ten seconds, then lets the clock run out: the level is won, and its
    /// animation plays.
    public static void WinLevel()
    {
        for (float time = 0; time < 10; time += FrameTime)
        {
            int hole = UpMole("softhat");
            if (hole != -1)
            {
                Tap(HoleTarget(hole).x, HoleTarget(hole).y);
                // A tap runs two frames, so the count takes a second step.
                time += FrameTime;
            }
            else
                Frame();
        }
        // Allows up to 60 s for the clock to run out.
        Assert.True(WaitFor(Game_MainGame._MAINGAME.CompletedPassed, 60));
    }
}
