/*
 * Runs the title screen. Drawing, music and touch handling all happen in Render, which is called
 * each frame after a single Initialise. Initialise loads the menu sprites, button hotspots, high
 * score table, help pages, looping title music and a smoke particle effect. Each Render picks up
 * any saved game from PlayerPrefs, sends a pending high score to keyboard entry, restarts stopped
 * music and draws the screen chosen by State. On the menu only, it also turns touches into
 * starting, resuming, viewing scores, getting help or quitting. StartLevel, StartLives and
 * StartScore carry a saved game over to the main game's details when resuming.
 */
using UnityEngine;

public class Game_Title
{
	GameObject			audioSrc;	
    AudioClip			musicClip;	

    //
    // Member variables
    //
    int					m_State;
    int					m_StartLevel;
    int					m_StartLives;
    int					m_StartScore;
    Game_HighScore		m_HighScore = new Game_HighScore();
    UIParticleSystem	m_System    = new UIParticleSystem();
    
    // the title's screens: State's values
    public static class _TITLESTATE
    {
        /// <summary>
        /// Only the menu has a named constant. The code uses 1 for the high score table, 2 for help
        /// and 3 while a high score name is being entered.
        /// </summary>
        public const int Menu = 0;
    }

    // store the highscore to be displayed in this class
    public class StoreHighScore
    {
        /// <summary>
        /// Set from outside this class. Render reads these values only while EnableHighScoreDisplay
        /// is true, and clears the flag once the score has a place in the table.
        /// </summary>
        bool	m_EnableHighScoreDisplay;
        int		m_Score;
        int		m_Level;

        public StoreHighScore() { }

        public bool EnableHighScoreDisplay { get { return m_EnableHighScoreDisplay; } set { m_EnableHighScoreDisplay = value; } }
        public int Score { get { return m_Score; } set { m_Score = value; } }
        public int Level { get { return m_Level; } set { m_Level = value; } }
    }

    // all variable within this class
    StoreHighScore		m_StoreHighscoreData = new StoreHighScore();

    Sprite				m_sprTank	    = new Sprite();
    Sprite				m_sprButtons    = new Sprite();
    Sprite				m_sprPlayText   = new Sprite();
    Sprite				m_sprResumeText = new Sprite();
    Sprite				m_sprScoresText = new Sprite();
    Sprite				m_sprHelpText   = new Sprite();
    Sprite				m_sprExit	    = new Sprite();
    Sprite				m_sprBack	    = new Sprite();
    Sprite				m_sprLogo	    = new Sprite();
    HotSpot				m_hspPlay	    = new HotSpot();
    HotSpot				m_hspHighScore  = new HotSpot();
    HotSpot				m_hspHelpBtn    = new HotSpot();
    HotSpot				m_hspResumeBtn  = new HotSpot();
    HotSpot				m_hspExitBtn    = new HotSpot();
    HotSpot				m_hspClearHighscores = new HotSpot();
    Helpv2				m_pHelp		    = new Helpv2();

    //
    // Accessors
    //
    public Game_HighScore HighScore { get { return m_HighScore; } }
    public GameObject AudioSrc
    {
		get { return audioSrc; }
		set { audioSrc = value; }
    }
    public AudioClip MusicClip
    {
		get { return musicClip; }
		set { musicClip = value; }
    }
    public int State
    {
		get { return m_State;     }
		set { m_State = value; }
    }
    public int StartLevel
    {
		get { return m_StartLevel;     }
		set { m_StartLevel = value; }
    }
    public int StartLives
    {
		get { return m_StartLives;     }
		set { m_StartLives = value; }
    }
    public int StartScore
    {
		get { return m_StartScore;     }
		set { m_StartScore = value; }
    }
    public StoreHighScore StoreHighscoreData { get { return m_StoreHighscoreData; } }

    //
    // Initialisation function
    //
	public void Initialise()
    {
		// background image, with tank ontop
		m_sprBack.Load("menu/background.png", new Vector2(512, 384), enums._ORIGIN.Center);
		m_sprLogo.Load("logo.png", new Vector2(512, 90), enums._ORIGIN.Center);
		m_sprTank.Load("menu/tank.png", new Vector2(420, 448), enums._ORIGIN.Center);

		// buttons, menu panel and its text prompt
		m_hspPlay.AddArea(new Rect(816, 301, 118, 118));				// play button
		m_hspHighScore.AddArea(new Rect(840, 583, 115, 60));			// highscore button
		m_hspHelpBtn.AddArea(new Rect(930, 674, 140, 50));				// help button
		m_hspResumeBtn.AddArea(new Rect(902, 476, 106, 50));			// resume button
		m_hspExitBtn.AddArea(new Rect(947, 17, 62, 64));				// orange exit button

		// load highscore data and graphics.
		m_HighScore.Initialise();
		m_HighScore.Create(9, 1000, 250);
		m_HighScore.Position(new Vector2(60, 106), new Vector2(523, 107));
		m_HighScore.Load();			

		m_sprButtons.Load("menu/panel.png", new Vector2(916, 384), enums._ORIGIN.Center);
		m_sprPlayText.Load("title_play_on.png", new Vector2(894, 358), enums._ORIGIN.Center);
		m_sprResumeText.Load("title_resume_on.png", new Vector2(972, 498), enums._ORIGIN.Center);
		m_sprScoresText.Load("title_scores_on.png", new Vector2(874, 612), enums._ORIGIN.Center);
		m_sprHelpText.Load("title_help_on.png", new Vector2(976, 696), enums._ORIGIN.Center);

		m_sprExit.Load("mainexit.png", new Vector2(978, 53), enums._ORIGIN.Center);

		// One fade track, from 0 to 0.5 over 2000, is added to all four menu labels.
		Graph.CLinear titleAnim	= new Graph.CLinear();							// animation
		titleAnim.Add(new Vector4(0, 0, 0, 0), 0);
		titleAnim.Add(new Vector4(0.5f, 0, 0, 0), 2000);
		titleAnim.Loopable = false;
		titleAnim.DeleteWhenFinished = true;

		m_sprPlayText.Add(enums._TRANSFORM.Fade, titleAnim);
		m_sprResumeText.Add(enums._TRANSFORM.Fade, titleAnim);
		m_sprScoresText.Add(enums._TRANSFORM.Fade, titleAnim);
		m_sprHelpText.Add(enums._TRANSFORM.Fade, titleAnim);

        // help
        m_pHelp.Initialise();
		
		// music and audio clip
		musicClip = Resources.Load("Audio/themes/titleScore", typeof(AudioClip)) as AudioClip;
		// Music plays through the GameObject named "Audio", which must exist in the scene.
		audioSrc = GameObject.Find("Audio");
		audioSrc.audio.clip = musicClip;
		audioSrc.audio.Play();
		audioSrc.audio.loop = true;

        m_hspClearHighscores.AddArea(new Rect(0, 0, 64, 64));

        // Ten smoke particles each live between 1.6 and 3.2, drifting with x between -2 and 2 and
        // y between -50 and -70, starting from (190, 197).
        m_System.Count = 10;
        m_System.Life.Set(1.6f, 3.2f);
        m_System.SetTexture("Textures/smoke");
        m_System.Position = new Vector2(190,197);
        m_System.Direction = new minmaxVector2(new minmaxFloat(-2, 2), new minmaxFloat(-50, -70));
        Graph.CLinear Alpha = new Graph.CLinear();
        // The alpha and scale tables use keys from 0 to 1. Alpha rises to 0.3 by 0.16, holds until
        // 0.6 and falls to 0 at 1.0, while scale grows from 0.8 to 4.
        Alpha.Add(new Vector4(0, 0, 0, 0), 0);
        Alpha.Add(new Vector4(0.3f, 0, 0, 0), 0.16f);
        Alpha.Add(new Vector4(0.3f, 0, 0, 0), 0.6f);
        Alpha.Add(new Vector4(0, 0, 0, 0), 1.0f);
        Alpha.Loopable = false;
        Alpha.DeleteWhenFinished = true;
        m_System.AddAlphaTable(Alpha);

        Graph.CLinear Size = new Graph.CLinear();
        Size.Add(new Vector4(0.8f, 0, 0, 0), 0);
        Size.Add(new Vector4(4, 0, 0, 0), 1.0f);
        Size.Loopable = false;
        Size.DeleteWhenFinished = true;
        m_System.AddScaleTable(Size);
	}

    //
    // Rendering
    //
	public void Render()
    {
        // should be able to resume?
        if (PlayerPrefs.HasKey("ResumeLevel"))
        {
            // The resume keys are read on every frame, not just once. After Play or Resume they
            // are set to 0 rather than removed, so StartLevel drops to 0 and both the resume label
            // and the resume button stop working.
            StartLevel = PlayerPrefs.GetInt("ResumeLevel");
            StartScore = PlayerPrefs.GetInt("ResumeScore");
            StartLives = PlayerPrefs.GetInt("ResumeLives");
        }

        //
        // has the game passed over the last known highscore? if so, show the publish highscore dialog
        //
        if (StoreHighscoreData.EnableHighScoreDisplay)
        {
            // InsertScore returns -1 when the score does not make the table. In that case the flag
            // stays set and the insert is tried again on the next frame.
            int highscorepos = Game.m_pInstance.Title.HighScore.InsertScore("", StoreHighscoreData.Score, StoreHighscoreData.Level);
            if (highscorepos > -1)
            {
                // A placed score switches to the drum march loop, opens the letters keyboard for
                // that table position and moves to state 3, where this class draws nothing.
                audioSrc.audio.Stop();
                musicClip = Resources.Load("Audio/themes/drumMarch_loop", typeof(AudioClip)) as AudioClip;
                audioSrc = GameObject.Find("Audio");
                audioSrc.audio.clip = musicClip;
                audioSrc.audio.Play();
                audioSrc.audio.loop = true;

				Game.m_pInstance.KeyboardEntry.ShowPage("letters", highscorepos, true);
                StoreHighscoreData.EnableHighScoreDisplay = false;
                State = 3;
            }
        }

        // music haulting, play again if its ended.
        if (audioSrc.audio.isPlaying == false)
        {
            // If the clip has stopped for any reason, it is started again and set to loop.
            audioSrc.audio.Play();
            audioSrc.audio.loop = true;
        }


        //
        // switch the type of render
        //
        switch (m_State)
        {
            case _TITLESTATE.Menu:	// main title menu
                    m_sprBack.Render();
                    m_sprLogo.Render();
                    m_sprTank.Render();
                    m_sprButtons.Render();

                    m_sprPlayText.Render();
                    // The resume label appears only when a saved level above 0 was read.
                    if( StartLevel > 0 )
                        m_sprResumeText.Render();
                    m_sprScoresText.Render();
                    m_sprHelpText.Render();
                        
                    m_sprExit.Render();
                    m_System.Render();
                    break;

            case 1:	if (m_HighScore != null)
                    {
                        // The table's back button is enabled on every frame that the table is
                        // shown.
                        m_HighScore.DisableBackButton = false;
                        m_HighScore.Render();
                    }
                    break;
            case 2: if( m_pHelp != null )
                        m_pHelp.Render();
                    break;
            case 3:
                    break;
        }

        Game_Controller.CTouch cTouch = null;

        // Touches are acted on only in the menu state. Every hotspot is tested against each touch,
        // and a handled touch is cleared.
        for (int i = 0; i < Game.m_pInstance.GameController.HowManyTouches(); i++)
        {
            cTouch = Game.m_pInstance.GameController.TouchData(i);

            if (m_State == _TITLESTATE.Menu)
            {

                if (m_hspClearHighscores.Check(cTouch.m_vPosition.x, cTouch.m_vPosition.y, true))
                {
                }

                // play the game
                if (m_hspPlay.Check(cTouch.m_vPosition.x, cTouch.m_vPosition.y, true))
                {
                    // A new game writes all three resume keys as 0 and saves them, then sets the
                    // game details' StartLevel to 0, so SetStartGameVariables begins at level 0
                    // with three lives.
                    Game.m_pInstance.MainGame.FirstLevelPlayed = true;
                    Game.m_pInstance.State = Game._STATE.LoadMainGame;
                    audioSrc.audio.Stop();
					PlayerPrefs.SetInt("ResumeLevel", 0);
					PlayerPrefs.SetInt("ResumeScore", 0);
					PlayerPrefs.SetInt("ResumeLives", 0);
					PlayerPrefs.Save();
					Game.m_pInstance.MainGame.GameDetails.StartLevel = 0;
					cTouch.Clear();
                }

                // resume the saved game
                if (m_hspResumeBtn.Check(cTouch.m_vPosition.x, cTouch.m_vPosition.y, true) && StartLevel > 0)
                {
                    // Resuming needs both a hit and a saved level above 0. It hands the saved
                    // level, lives and score to the game details and then zeroes the saved keys,
                    // so a save can be resumed only once.
                    Game.m_pInstance.MainGame.FirstLevelPlayed = true;
                    Game.m_pInstance.State = Game._STATE.LoadMainGame;
                    audioSrc.audio.Stop();
                    Game.m_pInstance.MainGame.GameDetails.StartLevel = StartLevel;
                    Game.m_pInstance.MainGame.GameDetails.StartLives = StartLives;
                    Game.m_pInstance.MainGame.GameDetails.StartScore = StartScore;

                    PlayerPrefs.SetInt("ResumeLevel", 0);
                    PlayerPrefs.SetInt("ResumeLives", 0);
                    PlayerPrefs.SetInt("ResumeScore", 0);
                    PlayerPrefs.Save();
                    cTouch.Clear();
                }

                //
                // flick through the highscore screen
                //
                if (m_hspHighScore.Check(cTouch.m_vPosition.x, cTouch.m_vPosition.y, true))
                {
                    cTouch.Clear();
                    HighScore.EnabledPlayAgainButton = false; // change the action of the back button, make it not load a new game
                    m_State = 1;
                }

                //
                // show help screen
                //
                if (m_hspHelpBtn.Check(cTouch.m_vPosition.x, cTouch.m_vPosition.y, true))
                {
                    cTouch.Clear();
                    // Help is started before the switch to state 2, where Render then draws it
                    // each frame.
                    m_pHelp.Start();
                    m_State = 2;
                }

                //
                // kill the app?
                //
                if (m_hspExitBtn.Check(cTouch.m_vPosition.x, cTouch.m_vPosition.y, true))
                {
                    Application.Quit();
                }
            }
        }
    }
}
