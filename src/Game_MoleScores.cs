/// <summary>
/// Spawns floating score popups and culls them once their animations end. AddScore picks an image
/// for the score value, attaches a fade track and a rising position track, records the popup in
/// m_Score and hands its sprite to one of three scene layers, remembering that scene. Render draws
/// nothing itself; it walks the list and removes each popup whose sprite has no animations left
/// from both its scene and the list.
/// </summary>
public class Game_MoleScores
{
	#region Score Class

	/// <summary>
	/// Pairs a popup sprite with the scene it was added to, so Render can later remove it from that
	/// same scene.
	/// </summary>
	public class Score
	{
		public Scene2D	m_Scene				= null;
		public Sprite	m_Graphic			= new Sprite(); // Use Sprites Because It Allows For Anims..
	}

	#endregion

	private System.Collections.Generic.List<Score>	m_Score			= new System.Collections.Generic.List<Score>();

	#region Game_MoleScores ( void )

    public Game_MoleScores()
    {
        // Do Default Constructor
    }

	#endregion

	#region Initialise ( void )

    public void Initialise()
    {

    }

	#endregion

	/// Used To Get Resource From Score
	#region ResourceFromScore ( int )

	private string ResourceFromScore ( int _score )
	{
		// Only the exact values plus or minus 5, 10, 15, 20, 25, 50, 75 and 100 have images; for
		// example 30 or 0 falls through to the plus-five image.
		if( _score == 5 )
        {
            return "hud/plus5.png";
        }
		else if( _score == 10 )
		{
			return "hud/plus10.png";
		}
		else if( _score == 15 )
		{
			return "hud/plus15.png";
		}
		else if( _score == 20 )
		{
			return "hud/plus20.png";
		}
		else if( _score == 25 )
		{
			return "hud/plus25.png";
		}
		else if( _score == 50 )
		{
			return "hud/plus50.png";
		}
		else if( _score == 75 )
		{
			return "hud/plus75.png";
		}
		else if( _score == 100 )
		{
			return "hud/plus100.png";
		}
		else if( _score == -5 )
		{
			return "hud/negative5.png";
		}
		else if( _score == -10 )
		{
			return "hud/negative10.png";
		}
		else if( _score == -15 )
		{
			return "hud/negative15.png";
		}
		else if( _score == -20 )
		{
			return "hud/negative20.png";
		}
		else if( _score == -25 )
		{
			return "hud/negative25.png";
		}
		else if( _score == -50 )
		{
			return "hud/negative50.png";
		}
		else if( _score == -75 )
		{
			return "hud/negative75.png";
		}
		else if( _score == -100 )
		{
			return "hud/negative100.png";
		}

        // Return Default Value To Prevent Crashes
		return "hud/plus5.png";
	}

	#endregion

	#region AddScore ( int _layer, int _score, Vector2 _position, float _scale )
    public void AddScore(int _layer, int _score, UnityEngine.Vector2 _position, float _scale)
    {
		// Offset Position ( Font Size / 2 )
		_position.y		-= 415 * _scale;
		
		// Fade goes from 0 to 0.5 by 250, holds until 550 and is out by 800; the move track rises
		// from -40 to -140 over the same 800, so both tracks finish together.
		Graph.CLinear tmrAlpha = new Graph.CLinear();
		Graph.CLinear tmrMove  = new Graph.CLinear();
		
		// Set Transform Animation 
		tmrAlpha.Add( new UnityEngine.Vector4(0,0,0,0),		0);
		tmrAlpha.Add( new UnityEngine.Vector4(0.5f,0,0,0),	(250));
		tmrAlpha.Add( new UnityEngine.Vector4(0.5f,0,0,0),	(250+300));
		tmrAlpha.Add( new UnityEngine.Vector4(0,0,0,0),		(800));
		tmrAlpha.DeleteWhenFinished	=	true;
		tmrAlpha.Loopable			=	false;

		tmrMove.Add( new UnityEngine.Vector4(0,-40,0,0),		0);
		tmrMove.Add( new UnityEngine.Vector4(0,-140,0,0),	(800));
		tmrMove.DeleteWhenFinished	=	true;
		tmrMove.Loopable			=	false;

		// Load Score
		Score clScore 		= new Score();
		// -999 selects the extra-life image instead of a points value.
		if(_score!=-999)
		{
        	clScore.m_Graphic.Load(ResourceFromScore(_score), _position, enums._ORIGIN.Center);
		}
		else
		{
			clScore.m_Graphic.Load("hud/extralife.png", _position, enums._ORIGIN.Center);
		}
		
        clScore.m_Graphic.Scale = 1.25f;

		// Add Animations
		clScore.m_Graphic.DeleteAnims();
		clScore.m_Graphic.Add(enums._TRANSFORM.Fade,	tmrAlpha);
		clScore.m_Graphic.Add(enums._TRANSFORM.Position,		tmrMove);

		// Add To Game List
		m_Score.Add( clScore );


		// Add To Sprite System
		switch( _layer )
		{
			// Layer 0 is the front stage, 1 the mid stage and 2 the back stage.
			case 0:
			Game.m_pInstance.MainGame.GameSceneRendering.AddToFrontStage( clScore.m_Graphic );
			clScore.m_Scene = Game.m_pInstance.MainGame.GameSceneRendering.FrontStage;
			break;

			case 1:
			Game.m_pInstance.MainGame.GameSceneRendering.AddToMidStage( clScore.m_Graphic );
			clScore.m_Scene = Game.m_pInstance.MainGame.GameSceneRendering.MidStage;
			break;

			case 2:
			Game.m_pInstance.MainGame.GameSceneRendering.AddToBackStage( clScore.m_Graphic );
			clScore.m_Scene = Game.m_pInstance.MainGame.GameSceneRendering.BackStage;
			break;
		}

    }
	#endregion

	#region Render ( void )
    public void Render ()
    {
		// Render Scores
		Scene2D.Item lookup = null;
		// Walks backwards so removing entry nScore does not shift the indices still to be visited.
		for( int nScore = m_Score.Count-1; nScore > -1; nScore-- )
		{
			// Render & See Anim Count
			if( m_Score[nScore].m_Graphic.AnimCount == 0 )
			{
                // The sprite is looked up and removed in the scene it was added to before the
                // popup is dropped from m_Score.
                lookup = m_Score[nScore].m_Scene.Find(m_Score[nScore].m_Graphic);
                m_Score[nScore].m_Scene.Items.Remove(lookup);
				
                m_Score.Remove(m_Score[nScore]); // Memory Clear
			}
		}
    }
	#endregion
}
