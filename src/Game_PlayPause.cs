/// <summary>
/// Shows a pause toggle and, while paused, a quit button, and reacts to touches on them. Process
/// checks every current touch: a touch in the circular hotspot flips IsPaused, and a touch in the
/// quit area while paused saves level, score and lives to PlayerPrefs, forces the moles off and
/// puts the main game in its quit state. Render draws the matching images.
/// </summary>
public class Game_PlayPause
{
	#region Member Variables

	private bool				m_Pause				= false;
	
	private Sprite				m_sprBackground		= new Sprite();
	private Sprite				m_sprPlay			= new Sprite();		/// Pause, Press To Play.
	private Sprite				m_sprPause			= new Sprite();		/// Play, Press To Pause.
	private Sprite				m_sprQuit			= new Sprite();
	private HotSpot 			m_Click				= new HotSpot();
	private HotSpot				m_Quit				= new HotSpot();

	#endregion

	#region IsPaused

    public bool IsPaused
    {
        get { return m_Pause; }
		set { m_Pause	=	value; }
    }

	#endregion

	#region Initialise ( void );

	public void Initialise ()
	{
		m_sprBackground.Load("hud/pauseplay_background.png", new UnityEngine.Vector2(70, 150), enums._ORIGIN.Center);
		

		// m_sprPause holds the play image and m_sprPlay the pause image, so each shows the action
		// a tap will take.
		m_sprPause.Load("hud/play.png", new UnityEngine.Vector2(65, 150), enums._ORIGIN.Center);
		
		m_sprPlay.Load("hud/pause.png", new UnityEngine.Vector2(65, 150), enums._ORIGIN.Center);
		
		m_sprQuit.Load("hud/pausequit.png", new UnityEngine.Vector2(65, 262), enums._ORIGIN.Center);
		
		// The toggle is a circle centred on the button at (65,150); quit is a rectangle spanning x
		// 24 to 105 and y 236 to 300, around the quit image at y 262.
		m_Click.AddCircle(65,150,50);
		m_Quit.AddArea(new UnityEngine.Rect(24,236,81,64));

	}

	#endregion
	#region Process ( void );

	
	public void Process ()
	{
		Game_Controller.CTouch cl_touch = null;

		for (int i=0; i<Game.m_pInstance.GameController.HowManyTouches(); i++)
		{
			cl_touch	= Game.m_pInstance.GameController.TouchData(i);

            if (m_Click.Check(cl_touch.m_vPosition.x, cl_touch.m_vPosition.y, true))
			{
				if (IsPaused == true)
				{
					IsPaused = false;
				}
				else
				{
					IsPaused = true;
				}
			}
			
			// Quit only counts while paused, and IsPaused is read after this touch's toggle has
			// been applied.
			if(m_Quit.Check(cl_touch.m_vPosition.x, cl_touch.m_vPosition.y, true)==true && IsPaused == true)
			{
				UnityEngine.PlayerPrefs.SetInt("ResumeLevel",Game.m_pInstance.MainGame.GameDetails.Level);
				UnityEngine.PlayerPrefs.SetInt("ResumeScore",Game.m_pInstance.MainGame.GameDetails.Score);
				UnityEngine.PlayerPrefs.SetInt("ResumeLives",Game.m_pInstance.MainGame.GameDetails.Lives);
				
				UnityEngine.PlayerPrefs.Save();
				
				Game.m_pInstance.MainGame.ForceMolesOff(true);
				Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.QuitGame;
			}
		}
		
	}

	#endregion
	#region Render ( void );
	
	public void Render()
	{
		m_sprBackground.Render();
		
		if (IsPaused==true)
	    {
		    m_sprPause.Render();
			m_sprQuit.Render();
		}
		else
		{
		    m_sprPlay.Render();
		}		
	}

	#endregion

}
