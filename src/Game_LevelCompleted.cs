/// <summary>
/// Plays the centred level-completed banner once as a fade and grow effect. Initialise loads the
/// image, Start raises Enabled and clears AnimFinished while attaching new fade and scale tracks,
/// and Render, on each call, draws until the sprite holds no animations, then lowers Enabled and
/// raises AnimFinished.
/// </summary>
public class Game_LevelCompleted
{
	#region Member Variables

	private bool		m_Enabled				=	false;
	private bool		m_AnimFinished			=	false;

	private Sprite      m_sprCompleted          = new Sprite();

	#endregion

	#region Game_LevelCompleted ()

    public Game_LevelCompleted()
    {
        // Default Contruction
    }

	#endregion
	#region Enabled

	public bool Enabled
	{
		get { return m_Enabled; }
		set { m_Enabled = value; }
	}

	#endregion
	#region AnimFinished

	public bool AnimFinished
	{
		get { return m_AnimFinished; }
		set { m_AnimFinished = value; }
	}

	#endregion
	#region CompleteAnimStarted

	public bool CompleteAnimStarted
	{
		get { return m_Enabled; }
	}

	#endregion

	#region Initialise ()

    public void Initialise()
    {
        m_sprCompleted.Load("hud/levelcompleted.png", new UnityEngine.Vector2(Game.m_pInstance.m_fDesignedWidth / 2, Game.m_pInstance.m_fDesignedHeight / 2), enums._ORIGIN.Center);            
	}

	#endregion
	#region Start ()

	public void Start ()
	{
		m_Enabled		= true;
		m_AnimFinished  = false;

		// Position Animation Setting Up
		float				fTiming		=	0.001f;
		// Alpha reaches 0.5 at 100, sooner than the game-over banner's 250, holds until 500, and
		// is back to 0 at 1000.
		Graph.CLinear		fAlphaAnim	=	new Graph.CLinear();
		fAlphaAnim.Add(new UnityEngine.Vector4(0,0,0,0),		0);
		fAlphaAnim.Add(new UnityEngine.Vector4(0,0,0,0),		(fTiming));
		fAlphaAnim.Add(new UnityEngine.Vector4(0.5f,0,0,0),		(100+fTiming));
		fAlphaAnim.Add(new UnityEngine.Vector4(0.5f,0,0,0),		(500+fTiming));
		fAlphaAnim.Add(new UnityEngine.Vector4(0,0,0,0),		(1000+fTiming));
		fAlphaAnim.DeleteWhenFinished	=	true;
		fAlphaAnim.Loopable				=	false;
		m_sprCompleted.Add(enums._TRANSFORM.Fade,fAlphaAnim);

		// Scale grows from 1 to 1.5 and finishes at the same key time as the fade.
		Graph.CLinear		fScaleAnim	=	new Graph.CLinear();
		fScaleAnim.Add(new UnityEngine.Vector4(1,0,0,0),		0);
		fScaleAnim.Add(new UnityEngine.Vector4(1,0,0,0),		(fTiming));
		fScaleAnim.Add(new UnityEngine.Vector4(1.5f,0,0,0),		(1000+fTiming));
		fScaleAnim.DeleteWhenFinished	=	true;
		fScaleAnim.Loopable				=	false;
		m_sprCompleted.Add(enums._TRANSFORM.Scale,fScaleAnim);
	}

	#endregion
	#region Render ()

    public void Render()
    {
		// Render Graphic
		if(m_Enabled == true)
		{
	    	m_sprCompleted.Render();

			// Check Anim
			if(m_sprCompleted.AnimCount == 0)
			{
				// Both tracks are set to delete when finished, which is what lets AnimCount reach
				// zero here.
				Enabled 		= false;
				AnimFinished	= true;
			}
		}
    }

	#endregion
}
