/// <summary>
/// Time bar whose front sprite is m_LevelBarDiv units wide per unit of time left. Render also
/// drains the time and decides pass or fail when it runs out.
/// </summary>
public class Game_LevelBar {
	#region Member Variables

	private Sprite		m_sprFrontBar		=	new Sprite();
	private double		m_TimeSpeed			=	1;			/// How Fast Time Passes.
	private double		m_LevelBarDiv		=	1;
	private double		m_StartTime			=	0;	
	private double		m_TimeLeft			=	0;
	private double		m_MaxTime			=	0;
	/// <summary>
	/// Finished until Start or Restart clears it.
	/// </summary>
	private bool		m_IsFinished		=	true;
	private bool		m_LevelCompleted	=	false;			/// Its Game Over or Level Complete!
	private bool		m_IgnoreTimeCheck	=	false;
	private bool		m_AllowFlash		=	false;
	private bool		m_Pause				=	false;
	private	bool		m_Completed			=	false;

	private float		m_Width				=	0;
	
	private float		m_FlashValue		=	0;
	
	// Animation Frame List For Flashing Bar
	Graph.CLinear		flashBar			=	new Graph.CLinear();
	
	#endregion

	#region Game_LevelBar ();

	/// *****
	/// Game_LevelBar
	/// *****
	/// Default Constructor.

	public Game_LevelBar ()
	{
		/// Do Nothing...
	}

	#endregion
	#region Graphic

	/// *****
	/// Graphic
	/// *****
	/// Return Internal Sprite.

	public Sprite Graphic
	{
		get { return m_sprFrontBar; }
	}

	#endregion
	#region LevelCompleted

	/// *****
	/// LevelCompleted
	/// *****
	/// Return True If Game Is Over.

	public bool LevelCompleted
	{
		get { return m_LevelCompleted; }
	}

	#endregion
	#region IgnoreTimeCheck

	/// *****
	/// IgnoreTimeCheck
	/// *****
	/// Ignore Time Loss.

	public bool IgnoreTimeCheck
	{
		get { return m_IgnoreTimeCheck; }
		set { m_IgnoreTimeCheck = value; }
	}

	#endregion
	#region AllowFlash

	/// *****
	/// AllowFlash
	/// *****
	/// Time To Start Flashing The Level Bar. i.e; Time Going Off Plz..

	public bool AllowFlash
	{
		get { return m_AllowFlash; }
		set { m_AllowFlash = value; }
	}

	#endregion
	#region Pause

	/// *****
	/// Pause
	/// *****
	/// Pause The Game

	public bool Pause
	{
		set { m_Pause = value; }
	}

	#endregion
	#region IsFinished

	/// *****
	/// IsFinished
	/// *****
	/// Flag For Telling If Time Is Run Out

	public bool IsFinished
	{
		get { return m_IsFinished; }
	}

	#endregion
	#region Completed

	/// *****
	/// Completed
	/// *****
	/// Telling If Level Is Passed Or Failed.

	public bool Completed
	{
		get { return m_Completed; }
	}

	#endregion
	#region Width

	/// *****
	/// Width
	/// *****
	/// Containing the full width of the Level Bar.
		
	public float Width
	{
		get { return m_Width; }
	}

	#endregion
	#region Initialise (_position,_width,_resource);

	/// *****
	/// Initialise
	/// *****
	/// Initialise The Level Bar

	public void Initialise (	UnityEngine.Vector2 _position,
								float _width,
								string _resource)
	{
		// Load Resources;
		m_sprFrontBar.Load(_resource, _position, enums._ORIGIN.TopLeft);
		
		// PreStart divides by this width, so Initialise must run first.
		m_Width = _width;

		// Looping flash: alpha 0, 0.5 at key 25, back to 0 at 50. Render samples it by percentage,
		// hence CalculatePercentages.
		flashBar.Clear();
		flashBar.Add(new UnityEngine.Vector4(0,0,0,0),		0);
		flashBar.Add(new UnityEngine.Vector4(0.5f,0,0,0),	25);
		flashBar.Add(new UnityEngine.Vector4(0,0,0,0),		50);
		flashBar.DeleteWhenFinished		= false;
		flashBar.Loopable				= true;
		flashBar.CalculatePercentages();
	}

	#endregion
	#region PreStart (value);

	/// *****
	/// PreStart
	/// *****
	/// Called before start However the _starttime value is set. This was needed because we cant set the bar before the start due to
	///	the max time not being defined, so this fills that sauce boat :D

	public void PreStart (	double _maxtime,
							double _starttime)
	{
		m_MaxTime		= _maxtime; // For Percentage Calcs;
		m_StartTime		= _starttime;
		m_TimeLeft		= _starttime; // _starttime Defined When Pressing Play Again Button On Screen
		// Example: width 400 and max time 60 give 6.67 units per unit of time, so a start time of
		// 30 draws a bar 200 wide.
		m_LevelBarDiv	= m_Width / m_MaxTime;

		m_sprFrontBar.Size = new UnityEngine.Vector2((float)(m_LevelBarDiv*m_StartTime),23);
	}

	#endregion
	#region Start (value);

	/// *****
	/// Start
	/// *****
	/// Start The Level Bar

	public void Start ()
	{
		m_LevelCompleted	=	false;
		m_IsFinished		= 	false;
		m_Completed 		= false;
	}

	#endregion
	#region Restart ();

	/// *****
	/// Restart
	/// *****
	/// Reset The Level Bar Back To Its Start Time

	public void Restart ()
	{
		m_TimeLeft			=	m_StartTime;
		m_IsFinished		=	false;
		m_LevelCompleted	=	false;
		m_Completed			=	false;
	}

	#endregion
	#region ModifyValue ();

	/// *****
	/// ModifyValue
	/// *****
	/// Rocket Collected -ve value, Hit Funny Mole a value

	public void ModifyValue (double _time)
	{
		// Not clamped here; Render clamps the time to 0..m_MaxTime on its next frame.
		m_TimeLeft += _time;
	}

	#endregion
	#region SetValue()
	public void SetValue(double _value)
	{
		m_TimeLeft = _value;
	}
	#endregion
	#region BelowTime()
	/// <summary>
	/// Inclusive: exactly _time left counts as below.
	/// </summary>
	public bool BelowTime(float _time)
	{
		if(m_TimeLeft <= _time)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	#endregion
	#region Percentage ()

	/// *****
	/// Percentage
	/// *****
	/// Returns Total Percentage Bar Amount

	public float Percentage (float _max)
	{
		float returnvalue	=	0;
		// Current bar width divided by _max; a 200-wide bar with _max 400 gives 0.5.
		returnvalue			=	((float)1/_max)*m_sprFrontBar.Size.x;
		return returnvalue;
	}

	#endregion

	#region Render ()
	
	public void Render()
	{
		// The flash phase climbs from 0 to 1 at twice the frame tick, then snaps back to 0.
		m_FlashValue += Game.m_pInstance.FrameTick * 2;
		if( m_FlashValue >= 1 )
		{
			m_FlashValue = 0;
		}
		
		if (AllowFlash==true)
		{
		
			UnityEngine.Vector4 cl_vValue;
			cl_vValue = new UnityEngine.Vector4();
			flashBar.GetValueAtPercent(m_FlashValue, ref cl_vValue);
			m_sprFrontBar.Alpha	= cl_vValue.x;
		}
		else
		{
			m_sprFrontBar.Alpha = 0.5f;
		}
				
		// Time only drains while unpaused and outside the Completed, CompletedFailed and GameOver
		// states.
		if (!m_Pause &&
			Game.m_pInstance.MainGame.State!=Game_MainGame._MAINGAME.Completed &&
			Game.m_pInstance.MainGame.State!=Game_MainGame._MAINGAME.CompletedFailed &&
			Game.m_pInstance.MainGame.State!=Game_MainGame._MAINGAME.GameOver
			)
		{
			m_TimeLeft -= Game.m_pInstance.FrameTick * m_TimeSpeed;
		}
		
		if (IgnoreTimeCheck==false)
		{		
			// Time out sets both finish flags; Completed records whether the level was passed.
			if (m_TimeLeft<=0)
			{
				m_IsFinished = true;
				m_LevelCompleted = true;
				
				// Is Not A Negative Value So Its Good :)
				float fNeeded	= 0;
				int nLevel		= Game.m_pInstance.MainGame.GameDetails.Level;
	        	Game_Data.LevelData fData = Game.m_pInstance.MainGame.GameDetails.GameData.LevelDataID(nLevel);
				if (fData!=null)
				{
					fNeeded = fData.Timings.PercentageNeeded;
				}
				
				// PercentageComplete is on the 0..215 scale of ProcessMoles' target bar; this
				// converts it to 0..100, so 172 becomes 80. Without level data the needed value
				// stays 0 and any score passes.
				float fScoreMeter = ( 100.0f / 215.0f ) * Game.m_pInstance.MainGame.GameDetails.PercentageComplete;
				if (fScoreMeter >= fNeeded)
				{
					m_Completed 		=	true;
				}
				else
				{
					m_Completed 		= 	false;
				}

				// Held at zero, so while the time check is on, this block repeats every frame and
				// re-evaluates the result.
				m_TimeLeft		= 0;
			}
			
			if (m_TimeLeft>=m_MaxTime)
			{
				m_TimeLeft = m_MaxTime;
			}
			
			float fSize		= (float)(m_LevelBarDiv*m_TimeLeft);
			
			if (fSize<=0)
			{
				fSize = 0;
			}
			
			m_sprFrontBar.Size = new UnityEngine.Vector2 (	fSize,
															24);
			
			
			m_sprFrontBar.Render();
		}
		else
		{
			// With the time check off, the bar still clamps and draws, but running out sets no
			// flags.
			if (m_TimeLeft<=0)
			{
				m_TimeLeft	= 0;
			}

			if (m_TimeLeft>=m_MaxTime)
			{
				m_TimeLeft = m_MaxTime;
			}
			
			m_sprFrontBar.Size = new UnityEngine.Vector2(	(float)(m_LevelBarDiv*m_TimeLeft),
															24);
			m_sprFrontBar.Render();
		}
	}

	#endregion
}
