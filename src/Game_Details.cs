/*
 * Holds the in-game HUD and the running state of one game: score, level, lives, per-level mole
 * counters, and the bonus, speed and hat values that other code reads and writes. Initialise loads
 * the top bar, the number fonts, the timer and target bars, the pause menu and the
 * level-completed, level-failed and game-over anims, and must run before anything else here.
 * SetStartGameVariables sets score, lives and level once per game. Per level, PreStart sets up the
 * bars from the level data and Start sets them running. Render draws everything each frame, and
 * AddFingerClick shows a brief coloured ring where the player touched.
 */
using UnityEngine;
using System.Diagnostics;

public class Game_Details
{
    Sprite				m_sprTopBar			= new Sprite();
    Sprite				m_sprLogo			= new Sprite();
    Sprite				m_sprHeart			= new Sprite();
    Sprite				m_sprLevelText		= new Sprite();
    Sprite				m_sprPointsText		= new Sprite();
    Sprite				m_sprPercentageBar  = new Sprite();
    Sprite				m_sprRedHit			= new Sprite();

    /// <summary>
    /// Ring of ten touch-feedback sprites. m_FingerClickCount is the slot the next click uses,
    /// wrapping from 9 back to 0.
    /// </summary>
    Sprite[]			m_sprFingerClick	= new Sprite[10];
    int                 m_FingerClickCount;

    LargeBitmapFont		m_fntScore			= new LargeBitmapFont();
    LargeBitmapFont		m_fntLevel			= new LargeBitmapFont();
    LargeBitmapFont		m_fntLives			= new LargeBitmapFont();

    //
    // Member variables
    //
    int					m_Score;            // how much you've knocked off the clock
    int					m_BonusScore;       // cumulative score from mole bonus hits
    int                 m_SpeedScore;       // cumulative score of how fast the player has hit the mole

    float				m_PercentageComplete;
    int					m_Level;
    int					m_Lives;
    float				m_TimerTillNextMole;
    int					m_MolesClicked;
    int					m_StartLevel;
    int					m_StartLives;
    int					m_StartScore;
    bool                m_WithinCountDown   = true;

    int					m_MolesMissed;
    int					m_LevelMoleCount;
    bool				m_LevelStarted;

    Game_LevelBar		m_LevelBar;
    Game_LevelBar		m_TargetBar;

    Game_LevelFailed	m_LevelFailed;
    Game_LevelCompleted	m_LevelCompleted;
    Game_GameOver		m_GameOver;
    Game_PlayPause		m_PlayPause;
    Game_Data			m_pGameData;

    // general hat handling
    float				m_GeneralHatPercentage  = 100.0f;
    int                 m_PreviousMoleID        = -1;

    //
    // Accessors
    //
    public int Score
    {
        get { return m_Score; }
        // Negative values clamp to 0, so setting -50 stores 0, and the score text is redrawn at
        // once. Level and Lives have no such hook and need UpdateLevel or UpdateLives called.
        set
        {
            m_Score = value;
            if (m_Score <= 0)
                m_Score = 0;
            UpdateScore();
        }
    }
    public int BonusScore
    {
        get { return m_BonusScore; }
        set { m_BonusScore = value; }
    }
    public int SpeedScore
    {
        get { return m_SpeedScore; }
        set { m_SpeedScore = value; }
    }
	public float PercentageComplete
    {
        get { return m_PercentageComplete; }
        set { m_PercentageComplete = value; }
    }
	public int Level
    {
        get { return m_Level; }
        set { m_Level=value; }
    }
	public int Lives
    {
        get { return m_Lives; }
        set { m_Lives = value; }
    }
	public float TimerTillNextMole
    {
        get { return m_TimerTillNextMole; }
        set { m_TimerTillNextMole = value; }
    }
	public int MolesClicked
    {
        get { return m_MolesClicked; }
        set { m_MolesClicked = value; }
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
		get { return m_StartScore; }
		set { m_StartScore = value; }
	}
	public int	MolesMissed
	{
		get { return m_MolesMissed; }
		set { m_MolesMissed = value; }
	}
	public int	LevelMoleCount
	{
		get { return m_LevelMoleCount; }
		set { m_LevelMoleCount = value; }
	}
	public bool	LevelStarted
	{
		get { return m_LevelStarted; }
		set { m_LevelStarted = value; }
	}
    public bool WithinCountDown
    {
        get { return m_WithinCountDown; }
        set { m_WithinCountDown = value; }
    }
    public float GeneralHatPercentage
    {
        get { return m_GeneralHatPercentage; }
        set { m_GeneralHatPercentage = value; }
    }
    public int PreviousMoleID
    {
		get { return m_PreviousMoleID; }
        set { m_PreviousMoleID = value; }
    }

	/// <summary>
	/// These read through m_LevelBar and the anim objects, so Initialise must have run first.
	/// </summary>
	public bool	IsLevelOver
	{
		get { return m_LevelBar.IsFinished; }
	}
	public bool	LevelCompleted
	{
		get { return m_LevelBar.Completed; }
	}
	public bool	LevelAnimCompleted
	{
		get { return m_LevelCompleted.AnimFinished; }
	}
	public bool	LevelFailedCompleted
	{
		get { return m_LevelFailed.AnimFinished; }
	}
    public bool GameOverAnimCompleted
    {
        get { return m_GameOver.AnimFinished; }
    }
    public Sprite RedHitGraphic
    {
        get { return m_sprRedHit; }
    }
    public Game_LevelBar LevelBar
    {
		get { return m_LevelBar; }
    }
    public Game_LevelBar TargetBar
    {
		get { return m_TargetBar; }
    }
    public Game_PlayPause PlayPauseMenu
    {
		get { return m_PlayPause; }
    }
    public Game_Data GameData   { get { return m_pGameData; } }


	public void Initialise(Game_Data _gamedata)
    {
		// red hit graphic
		m_sprRedHit.Load("hud/red_hit_hud.png", new Vector2(0, 0), enums._ORIGIN.TopLeft);
        // Stretched over the whole designed screen and left at alpha 0, so it stays invisible
        // until other code animates it through RedHitGraphic.
        m_sprRedHit.Size = new Vector2(Game.m_pInstance.m_fDesignedWidth,Game.m_pInstance.m_fDesignedHeight);
		m_sprRedHit.Alpha = 0;
		
		// top bar graphics
		m_sprTopBar.Load("game_hud.png", new Vector2(512, 32), enums._ORIGIN.Center);
		m_sprLogo.Load("logo.png", new Vector2(512, 140), enums._ORIGIN.Center);
		
		// heart icon
		m_sprHeart.Load("hud/heart.png", new Vector2(39, 32), enums._ORIGIN.Center);
		m_sprPercentageBar.Load("Textures/whitebar", new Vector2(0, 0), enums._ORIGIN.Center);
		// Old anims are cleared before the looping pulse is added, so calling Initialise again
		// does not stack a second scale track.
		m_sprHeart.DeleteAnims();

		// Heart scale goes from 1.1 to 0.75 by time 500 and to 1.2 by 1000, then repeats.
		Graph.CLinear spriteAnim = new Graph.CLinear();       // animation
        spriteAnim.Add(new Vector4(1.1f, 0, 0, 0), 0);
        spriteAnim.Add(new Vector4(0.75f, 0, 0, 0), 500);
        spriteAnim.Add(new Vector4(1.2f, 0, 0, 0), 1000);
        spriteAnim.Loopable = true;
		m_sprHeart.Add(enums._TRANSFORM.Scale, spriteAnim);
		
		// text prompt on top bar
		m_sprLevelText.Load("hud/leveltext.png", new Vector2(160, 32), enums._ORIGIN.Center);
		m_sprPointsText.Load("hud/pointstext.png", new Vector2(780, 32), enums._ORIGIN.Center);
		
		// score font
		m_fntScore.InitialiseFromXml("Textures/font_largenumbers");
		m_fntScore.Position = new Vector2(830, 31);
		m_fntScore.ScaleWidth = 0.9f;
		m_fntScore.ScaleHeight = 1.2f;
		m_fntScore.Padding = -10;
		// With the score at 0 this shows eight zeros. UpdateLevel below shows the level plus one,
		// so level 0 reads "01".
		UpdateScore();
		
		// level font
		m_fntLevel.InitialiseFromXml("Textures/font_largenumbers");
		m_fntLevel.Position = new Vector2(220, 31);
		m_fntLevel.ScaleWidth = 0.9f;
		m_fntLevel.ScaleHeight = 1.2f;
		m_fntLevel.Padding = -10;
		UpdateLevel();
		
		// lives font
		m_fntLives.InitialiseFromXml("Textures/font_largenumbers");
		m_fntLives.Position = new Vector2(72, 31);
		m_fntLives.ScaleWidth = 0.9f;
		m_fntLives.ScaleHeight = 1.2f;
		m_fntLives.Padding = -10;
		UpdateLives();
		
		// level bar
		float Div255 = 1.0f/255.0f;	
		m_LevelBar = new Game_LevelBar();
		m_LevelBar.Initialise(new Vector2(516, 8), 215, "Textures/level_bar");
		// Starts paused; the countdown's Render unpauses it when the countdown ends.
		m_LevelBar.Pause = true;
		m_LevelBar.Graphic.Colour = new Color(103*Div255,230*Div255,230*Div255,1.0f);
		
		// target bar
		m_TargetBar = new Game_LevelBar();
		// The target bar sits at x 293, and PreStart places the target marker along it using the
		// same 215 span.
		m_TargetBar.Initialise(new Vector2(293, 8), 215, "Textures/level_bar");
		m_TargetBar.Pause = true;
		m_TargetBar.IgnoreTimeCheck = true;
		m_TargetBar.Graphic.Colour = new Color(153*Div255,255*Div255,51*Div255,1.0f);
		
		// pause menu
		m_PlayPause = new Game_PlayPause();
		m_PlayPause.Initialise();
		
		// level completed anim
		m_LevelCompleted = new Game_LevelCompleted();
		m_LevelCompleted.Initialise();
		
		// level failed anim
		m_LevelFailed = new Game_LevelFailed();
		m_LevelFailed.Initialise();
		
		// game over anim
		m_GameOver = new Game_GameOver();
		m_GameOver.Initialise();
		
		// reference game data
		m_pGameData = _gamedata;
		

		//
		// finger clicks
		//
		for (int i = 0; i < 10; i++)
        {
			// All ten rings are made up front at alpha 0, so Render can draw every slot without a
			// null check and unused slots stay invisible.
			m_sprFingerClick[i] = new Sprite();
			m_sprFingerClick[i].Load("title/transmitcircle.png", new Vector2(0,0), enums._ORIGIN.Center);
			m_sprFingerClick[i].Colour = new Color(0.5f,0.0f,0.0f,0.5f);
			m_sprFingerClick[i].Alpha = 0;
		}
	}
	
	public void SetStartGameVariables()
    {
		// all animations affected by gamestate need to be deleted.
		Game.m_pInstance.MainGame.GameDetails.RedHitGraphic.DeleteAnims();

		// A new game starts with three lives, score 0 and level 0. Score goes through its setter,
		// so its text updates, while the level and lives text only change when UpdateLevel or
		// UpdateLives is called.
		Lives = 3;
		Score = 0;
		Level = 0;

        //
        // setup game values from saved game
        //

        if (StartLevel > 0)
        {
            // A saved game only applies when StartLevel is above 0, so a save made on level 0
            // starts fresh. With StartLevel 4 the run resumes at level 4 with the saved score and
            // lives.
            Level = StartLevel;
            Score = StartScore;
            Lives = StartLives;
        }

		LevelMoleCount = 0;
		MolesMissed = 0;
		MolesClicked = 0;
		PercentageComplete = 0;	
        Game.m_pInstance.MainGame.WhiteFlagsHits     = 0;
        Game.m_pInstance.MainGame.MedicsHit          = 0;
    }
	
	//
	// Render functions
	//
	public void UpdateLevel()
    {
		// Levels count from 0 internally but display from 1, padded to two digits: Level 5 shows
		// "06".
		int display = Level+1;
		m_fntLevel.Text(display.ToString("00"));

		// The cap is applied after the text is set, so the value drawn on this call is unclamped.
		// Level 120 still shows "121" before being cut to 98.
		if( Level >= 98 )
			Level = 98;
	}

	public void UpdateLives()
    {
		// Zero or fewer lives ends the game by setting the main game's state to Completed. A value
		// of -1 is stored and shown as 0.
		if( Lives <= 0 )
        {
			m_Lives = 0;
			Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.Completed;
		}

		m_fntLives.Text(Lives.ToString("0"));
	}
	
	//
	// Misc Functions
	//
	public void PreStart()
    {
        Game.m_pInstance.MainGame.WhiteFlagsHits     = 0;
        Game.m_pInstance.MainGame.MedicsHit          = 0;

        MolesClicked=0;
		MolesMissed=0;
		LevelMoleCount=0;
		TimerTillNextMole=0;
		// Swiping is switched off before each level, and nothing in this class turns it back on.
		Game.m_pInstance.GameController.AllowSwipe = false;
		
		float TargetPercentage = 0;		
		if( m_LevelBar != null && m_pGameData != null )
        {
			// If the level bar, the game data or the entry for this level is missing, the bars are
			// left untouched and the target percentage stays 0.
			Game_Data.LevelData data = m_pGameData.LevelDataID(Level);
			if( data != null )
            {
				m_LevelBar.PreStart(data.Timings.MaxStartTime, data.Timings.StartTime);
				m_TargetBar.PreStart(215.0f, 215.0f);
				TargetPercentage = data.Timings.PercentageNeeded;
			}
		}
	
		Vector2 SpritePos	= new Vector2(0,0);
		// The target marker's x is 293 plus 2.15 per percent along the 215-wide target bar. 60
		// percent gives 293 + 129 = 422; 0 percent puts it at the bar's left edge.
		SpritePos.x = 293 + ((215.0f/100.0f)*TargetPercentage);
		SpritePos.y = 20;
		m_sprPercentageBar.Position = SpritePos;
		m_sprPercentageBar.Size = new Vector2(4, 40);
		
		float Div255 = 1.0f/255.0f;	
		// The target bar is set back to its green colour on every level.
		TargetBar.Graphic.Colour = new Color(153*Div255,255*Div255,51*Div255,1.0f);	
	}

    public void Start()
    {
        // Score is not reset here, so it carries over from level to level. Only the completion
        // percentage and the per-level bonus and speed totals start again.
        LevelStarted = true;
        m_LevelBar.Start();
        m_TargetBar.Start();

        // set defaults
        PercentageComplete = 0.0f;
        BonusScore = 0;
        SpeedScore = 0;

	}

	public void StartCompletedAnim()
    {
		m_LevelCompleted.Start();
		// Both end-of-level anims pause the level bar so its timer stops while they play. The
		// game-over anim leaves the bar as it is.
		m_LevelBar.Pause = true;
	}

	public void StartFailedAnim()
    {
		m_LevelFailed.Start();
		m_LevelBar.Pause = true;
	}

    public void StartGameOverAnim()
    {
		// Game over stops the music, plays a voice clip at volume 0.9 and then starts the
		// game-over anim.
		Game.m_pInstance.MainGame.MusicStop(0);	

        Game.m_pInstance.MainGame.PlaySound("Audio/voice/thatAll01", 0.9f);

		m_GameOver.Start();
	}
	
    //
    // more misc functions
    //
	void UpdateScore()
    {
        // Pads the score to eight digits with leading zeros: 1234 gets four zeros and shows
        // "00001234".
        int zerocount = 8 - Score.ToString().Length;
        string PrependZeros = new string('0', zerocount);
		m_fntScore.Text(PrependZeros + Score.ToString());
	}
	
	public void ModifyTime(double _time)
    {
		// _time is passed unchanged to the level bar's ModifyValue.
		m_LevelBar.ModifyValue(_time);
	}

	public void ProcessClassInputs()
    {
		// play pause graphic
		if( m_PlayPause != null )
			m_PlayPause.Process();
	}
	
    //
    // Render Functions
    //
	public void Render()
    {
		//
		// render in this order:
		//  top bar
		//  menu on top
		//  logo on top

		// top bar
		m_sprTopBar.Render();
		
		// render score / level / lives
		if( m_fntScore != null ) m_fntScore.Render();
		if( m_fntLevel != null ) m_fntLevel.Render();
		if( m_fntLives != null ) m_fntLives.Render();
		
		// The bars, heart and label sprites are drawn only once Initialise has created the level
		// bar.
		if( m_LevelBar != null )
        {
			m_LevelBar.Render();
			m_TargetBar.Render();
			m_sprHeart.Render();
			m_sprLevelText.Render();
			m_sprPointsText.Render();
		}
		
		if (m_PlayPause != null)
			m_PlayPause.Render();
		
		if (m_sprLogo != null)
			m_sprLogo.Render();

		// Drawn after the logo and before the red hit overlay, touch rings and end-of-level anims,
		// so those cover the target marker.
		m_sprPercentageBar.Render();
		
		if( m_sprRedHit != null )
			m_sprRedHit.Render();
		
		for (int i = 0; i < 10; i++)
			m_sprFingerClick[i].Render();
		
		if( m_LevelCompleted != null )
			m_LevelCompleted.Render();
		if( m_LevelFailed != null )
			m_LevelFailed.Render();
		if( m_GameOver != null )
			m_GameOver.Render();
	}
	
	public void AddFingerClick(Vector2 _position, bool allowedhit)
    {
	    // Touch y counts up from the bottom of the screen, so it is flipped to count down from the
	    // top. On a 768-high screen, a touch at y 100 is placed at 668.
	    _position.y = Screen.height - _position.y;	
				
		// Each ring grows from scale 0.25 to 1.5 over 750, while its fade rises to 0.5 by 150 and
		// falls back to 0 at 750. Both tracks delete themselves afterwards.
		Graph.CLinear anim = new Graph.CLinear();
		anim.Add(new Vector4(0.25f,0, 0, 0), 0);
		anim.Add(new Vector4(1.5f, 0, 0, 0), 750);
		anim.DeleteWhenFinished = true;
		anim.Loopable = false;
		m_sprFingerClick[m_FingerClickCount].Add(enums._TRANSFORM.Scale, anim);

		Graph.CLinear anim2 = new Graph.CLinear();
		anim2.Add(new Vector4(0.0f, 0, 0, 0), 0);
		anim2.Add(new Vector4(0.5f, 0, 0, 0), 150);
		anim2.Add(new Vector4(0.0f, 0, 0, 0), 750);
		anim2.DeleteWhenFinished = true;
		anim2.Loopable = false;
		m_sprFingerClick[m_FingerClickCount].Add(enums._TRANSFORM.Fade, anim2);
	
		m_sprFingerClick[m_FingerClickCount].Position = _position;
		m_sprFingerClick[m_FingerClickCount].IgnoreScalingCalc = true;
        // Green marks a touch that counted as a hit; red marks one that did not.
        if (allowedhit)
			m_sprFingerClick[m_FingerClickCount].Colour = new Color(0.0f,0.5f,0.0f,0.5f);
		else
			m_sprFingerClick[m_FingerClickCount].Colour = new Color(0.5f,0.0f,0.0f,0.5f);
				
		// The eleventh click reuses slot 0.
		m_FingerClickCount++;
        if (m_FingerClickCount >= 10)
			m_FingerClickCount = 0;
	}
}
