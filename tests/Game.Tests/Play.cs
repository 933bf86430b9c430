// Plays the game as the host does: the scene Unity would load, frames of 1/60 s, and taps in the
// scripts' layout (pixels from the top-left). The game keeps singletons, so tests run one at a time.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public const float FrameTime = 1.0f / 60.0f;

    /// A new scene, with the settings an earlier run saved (none unless _prefs is given).
    public static Game Start(int _seed = 1, string _prefs = null)
    {
        GameObject.ClearScene();
        Application.hasQuit = false;
        Random.InitState(_seed);
        PlayerPrefs.filePath = _prefs ?? Path.GetTempFileName();
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Audio").AddComponent<AudioSource>();
        GameObject game = new GameObject("Game");
        game.AddComponent<Game_Controller>();
        game.AddComponent<Game>();
        Frame();
        return Game.m_pInstance;
    }

    public static Game StartAtTitle(int _seed = 1, string _prefs = null)
    {
        Game game = Start(_seed, _prefs);
        Wait(4.6f);
        return game;
    }

    public static void Frame(params Touch[] _touches)
    {
        Input.touches = _touches;
        EngineLoop.Step(FrameTime);
        Input.touches = new Touch[0];
    }

    public static void Wait(float _seconds)
    {
        for (int i = 0; i < Mathf.CeilToInt(_seconds / FrameTime); i++)
            Frame();
    }

    public static Touch Finger(float _x, float _y, TouchPhase _phase)
    {
        Touch touch = new Touch();
        touch.phase = _phase;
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
        Rect uv = Game.m_pInstance.ContactSheet.Image(_image).UV;
        return GUI.drawCalls.FindAll(delegate(DrawCall _call) { return _call.texCoords.Equals(uv); });
    }
}
