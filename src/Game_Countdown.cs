/*
 * Plays a four-image countdown in the centre of the screen, with each image fading in and growing
 * in turn, and signals when it ends. Initialise loads the images at alpha 0 and must run first.
 * Start pauses the level bar and queues the anims. Render draws the images, and once every anim
 * has deleted itself it sets HaveWeFinished and unpauses the level bar.
 */
using UnityEngine;

public class Game_Countdown
{
    //
    // Member variables
    //
    bool	m_HaveWeFinished;
    Sprite	m_sprNum1		= new Sprite();
    Sprite	m_sprNum2		= new Sprite();
    Sprite	m_sprNum3		= new Sprite();
    Sprite	m_sprGo			= new Sprite();

    //
    // Accessors
    //
    public bool	HaveWeFinished { get { return m_HaveWeFinished; } }

	
	public void Initialise()								// general setup
    {
        float centerx = (Game.m_pInstance.m_fDesignedWidth / 2);
        float centery = (Game.m_pInstance.m_fDesignedHeight / 2);

		m_sprNum1.Load("hud/n3.png", new Vector2(centerx, centery), enums._ORIGIN.Center);
		m_sprNum1.Alpha = 0;

		m_sprNum2.Load("hud/n2.png", new Vector2(centerx, centery), enums._ORIGIN.Center);
		m_sprNum2.Alpha = 0;

		m_sprNum3.Load("hud/n1.png", new Vector2(centerx, centery), enums._ORIGIN.Center);
		m_sprNum3.Alpha = 0;

		m_sprGo.Load("hud/go.png", new Vector2(centerx, centery), enums._ORIGIN.Center);
		m_sprGo.Alpha = 0;
	}

	public void Start()										// load anims
    {
		Game.m_pInstance.MainGame.GameDetails.LevelBar.Pause = true;
		// Offsets step by 600 while each image lasts 800, so neighbouring images overlap by 200.
		// m_sprNum1, which holds hud/n3.png, shows first.
		AddAnim(ref m_sprNum1,  600);
		AddAnim(ref m_sprNum2, 1200);
		AddAnim(ref m_sprNum3, 1800);
		AddAnim(ref m_sprGo,   2400);
		m_HaveWeFinished = false;
	}
	
	/// <summary>
	/// Fade is 0 until offset, is 0.5 from offset+150 to offset+500, and is back to 0 at
	/// offset+800. Scale grows from 0.65 to 1.0 over the same 800. With offset 600 the image is
	/// visible from 600 to 1400.
	/// </summary>
	void AddAnim(ref Sprite _sprite, float offset)
    {
		Graph.CLinear spriteAnim = new Graph.CLinear();
		spriteAnim.Add(new Vector4(0.00f, 0, 0, 0), 0);
		spriteAnim.Add(new Vector4(0.00f, 0, 0, 0), offset + 000);
		spriteAnim.Add(new Vector4(0.50f, 0, 0, 0), offset + 150);
		spriteAnim.Add(new Vector4(0.50f, 0, 0, 0), offset + 500);
		spriteAnim.Add(new Vector4(0.00f, 0, 0, 0), offset + 800);
		spriteAnim.DeleteWhenFinished = true;
		spriteAnim.Loopable = false;
		_sprite.Add(enums._TRANSFORM.Fade, spriteAnim);

		Graph.CLinear sizeAnim = new Graph.CLinear();
		sizeAnim.Add(new Vector4(0.65f, 0, 0, 0), 0);
		sizeAnim.Add(new Vector4(0.65f, 0, 0, 0), offset);
		sizeAnim.Add(new Vector4(1.00f, 0, 0, 0), offset + 800);
		sizeAnim.DeleteWhenFinished = true;
		sizeAnim.Loopable = false;
		_sprite.Add(enums._TRANSFORM.Scale, sizeAnim);
	}

	public void Render()
    {
        // render the graphics
        m_sprNum1.Render();
        m_sprNum2.Render();
        m_sprNum3.Render();
        m_sprGo.Render();
		
		// when anims have finished, set flag that things are finished and time to really start.
		if( m_sprNum1.AnimCount == 0 && 
			m_sprNum2.AnimCount == 0 &&
			m_sprNum3.AnimCount == 0 &&
			m_sprGo.AnimCount   == 0 )
        {
            m_HaveWeFinished = true;
			Game.m_pInstance.MainGame.GameDetails.LevelBar.Pause = false;
		}
	}
}
