// The host's part, as Unity would play it: it builds the scene, steps frames of 1/60 s, and turns
// standard input into touches. Commands: "wait SECONDS", and "tap X Y" (screen pixels from the top-left).
// After each command it prints one line of the game's state.
using System;
using System.Globalization;
using UnityEngine;

public class Host
{
    const float m_FrameTime = 1.0f / 60.0f;

    static void Frame(params Touch[] _touches)
    {
        Input.touches = _touches;
        EngineLoop.Step(m_FrameTime);
        Input.touches = new Touch[0];
    }

    static Touch Finger(float _x, float _y, TouchPhase _phase)
    {
        // Unity counts a touch's y from the bottom
        Touch touch = new Touch();
        touch.phase = _phase;
        touch.position = new Vector2(_x, Screen.height - _y);
        touch.tapCount = 1;
        return touch;
    }

    static void Main()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Audio").AddComponent<AudioSource>();
        GameObject game = new GameObject("Game");
        game.AddComponent<Game_Controller>();
        game.AddComponent<Game>();
        Frame();

        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 2 && words[0] == "wait")
            {
                int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / m_FrameTime);
                for (int i = 0; i < frames && !Application.hasQuit; i++)
                    Frame();
            }
            else if (words.Length == 3 && words[0] == "tap")
            {
                float x = float.Parse(words[1], CultureInfo.InvariantCulture);
                float y = float.Parse(words[2], CultureInfo.InvariantCulture);
                Frame(Finger(x, y, TouchPhase.Began));
                Frame(Finger(x, y, TouchPhase.Ended));
            }
            else
            {
                Console.WriteLine("commands: wait SECONDS | tap X Y");
                continue;
            }

            Game_Details details = Game.m_pInstance.MainGame.GameDetails;
            Console.WriteLine("Game.State " + Game.m_pInstance.State + ", Title.State " + Game.m_pInstance.Title.State
                + ", MainGame.State " + Game.m_pInstance.MainGame.State + ", score " + details.Score
                + ", level " + (details.Level + 1) + ", lives " + details.Lives);
        }
        if (Application.hasQuit)
            Console.WriteLine("Application.Quit()");
    }
}
