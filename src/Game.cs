/*
 * A single Game component runs the screens in turn: on each Repaint it draws only the part its
 * state names. Start must run before any OnGUI, because it sets the static instance that other
 * scripts reach the game through and the screen-to-design scale factors. It also loads the contact
 * sheet and game data before the parts initialise. Only the move from Splash to TitleScreen and
 * the return to TitleScreen are set in this class; the other states are entered through the public
 * State setter.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
    public enum _STATE
    {
        Splash,
        TitleScreen,
        KeyboardEntry,
        LoadMainGame,
        MainGame
    }

    /// <summary>
    /// Set in Start, so it is null until the first frame's Start has run; other scripts reach the
    /// game through it.
    /// </summary>
    public static Game m_pInstance = null;

    // the layout every script uses, and the screen's size over it
    public float m_fDesignedWidth = 1024.0f;
    public float m_fDesignedHeight = 768.0f;
    /// <summary>
    /// Screen size over the designed size, set once in Start: a 2048 by 1536 screen gives 2.0 and
    /// 2.0. They stay 1.0 until Start runs.
    /// </summary>
    public float m_fCalcWidth = 1.0f;
    public float m_fCalcHeight = 1.0f;

    _STATE              m_State         = _STATE.Splash;
    float               m_FrameTick;
    float               m_SplashTime;
    Game_Controller     m_GameController;
    Game_Title          m_Title         = new Game_Title();
    Game_Keyboard       m_KeyboardEntry = new Game_Keyboard();
    Game_MainGame       m_MainGame      = new Game_MainGame();
    Game_Data           m_GameData      = new Game_Data();
    Util_ContactSheet   m_ContactSheet  = new Util_ContactSheet();
    Logging             m_Log;
    BelvaZoSplash       m_Splash        = new BelvaZoSplash();

    public _STATE State
    {
        get { return m_State; }
        set { m_State = value; }
    }
    public float FrameTick
    {
        get { return m_FrameTick; }
        set { m_FrameTick = value; }
    }
    public Game_Controller GameController { get { return m_GameController; } }
    public Game_Title Title { get { return m_Title; } }
    public Game_Keyboard KeyboardEntry { get { return m_KeyboardEntry; } }
    public Game_MainGame MainGame { get { return m_MainGame; } }
    public Game_Data GameData { get { return m_GameData; } }
    public Util_ContactSheet ContactSheet { get { return m_ContactSheet; } }
    public Logging Log { get { return m_Log; } }

    void Start()
    {
        m_pInstance = this;
        m_fCalcWidth = Screen.width / m_fDesignedWidth;
        m_fCalcHeight = Screen.height / m_fDesignedHeight;
        m_GameController = gameObject.GetComponent<Game_Controller>();
        m_Log = new Logging();

        // The contact sheet loads first, since Sprite.Load looks images up in it before it falls
        // back to Resources.
        m_ContactSheet.Load("contactsheet", "Textures");
        m_GameData.Scan("gamedata");
        m_MainGame.Initialise();
        m_Title.Initialise();
        // Keyboard entry is given the title's high-score table, so the title must initialise
        // before it.
        m_KeyboardEntry.Initialise(m_Title.HighScore);
        m_Splash.Initialise();
    }

    void OnGUI()
    {
        // Only the Repaint event draws and advances the game, so frame timers step once per frame
        // whatever other events reach OnGUI.
        if (Event.current.type != EventType.Repaint)
            return;

        // Taken once per Repaint, so everything drawn this frame, the particle systems included,
        // advances by the same seconds.
        FrameTick = Time.deltaTime;
        switch (m_State)
        {
            case _STATE.Splash:
                m_Splash.Render();
                // the splash's fade ends at 4.5 seconds
                m_SplashTime += FrameTick;
                // At 60 frames a second this is 270 frames.
                if (m_SplashTime >= 4.5f)
                    m_State = _STATE.TitleScreen;
                break;

            case _STATE.TitleScreen:
                m_Title.Render();
                break;

            case _STATE.KeyboardEntry:
                m_KeyboardEntry.Render();
                break;

            case _STATE.LoadMainGame:
                // the lives and score first: the level's details show them
                m_MainGame.StartNewGame();
                m_MainGame.LoadLevel();
                break;

            case _STATE.MainGame:
                m_MainGame.Render();
                if (m_MainGame.State == Game_MainGame._MAINGAME.GameOver)
                {
                    // the title puts the score in the table and opens the keyboard at its row
                    m_Title.StoreHighscoreData.EnableHighScoreDisplay = true;
                    m_Title.StoreHighscoreData.Score = m_MainGame.GameDetails.Score;
                    m_Title.StoreHighscoreData.Level = m_MainGame.GameDetails.Level;
                    BackToTitle();
                }
                if (m_MainGame.State == Game_MainGame._MAINGAME.QuitGame)
                    BackToTitle();
                break;
        }
    }

    /// <summary>
    /// Clears the level's moles, stops the music and puts the title at its menu. On game over, the
    /// score and level handed over stay in StoreHighscoreData for the title to use.
    /// </summary>
    void BackToTitle()
    {
        m_MainGame.RemoveMolesFromLevel();
        m_MainGame.MusicStop(0);
        m_Title.State = Game_Title._TITLESTATE.Menu;
        m_State = _STATE.TitleScreen;
    }
}
