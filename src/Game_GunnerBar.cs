/*
 * Draws a horizontal timer bar: a centred underlay with a second sprite anchored at its left edge.
 * Initialise loads both sprites and must run before Render.
 */
using UnityEngine;

public class Game_GunnerBar
{
private float m_MaxTimer = 3.0f;	

Sprite 			m_Underlay = new Sprite(); // the underlay / 'empty bar'
Sprite			m_Bar = new Sprite(); // the 'loaded' bar
	
		public Game_GunnerBar()
	{
			
	}

	public float Maxtime
	{
		get { return m_MaxTimer; }
		set { m_MaxTimer = value; }
	}
	
	public Sprite Underlay { get{return m_Underlay;} }
	public Sprite Bar { get{return m_Bar;} }
		
	public void Initialise()
	{		
		m_Underlay.Load("Textures/moles/tankCommander_bar",new Vector2(200,200),enums._ORIGIN.Center);
		m_Bar.Load("Textures/moles/tankCommander_timerbar",new Vector2(200,200),enums._ORIGIN.LeftCenter);
	}
	
	/// <summary>
	/// Bar width is 184 divided by _maxpercentage and multiplied by _percentage, clamped to 0..184.
	/// The drawn width is 184 minus that, so the bar shrinks as the value rises: 25 of 100 gives
	/// 46, which draws as 138.
	/// </summary>
	public void Render(float _percentage, float _maxpercentage, Vector2 _position)
	{		
			float maxwidth = 184.0f;
			float barwidth = maxwidth / _maxpercentage * _percentage;
			
			if (barwidth <= 0.0f)
				barwidth = 0.0f;
			
			if (barwidth >= maxwidth)
				barwidth = maxwidth;
			
			m_Underlay.Position = _position;
			
			// 92 is half of 184, so this puts the left-anchored bar at the underlay's left edge,
			// with one more unit of offset.
			_position.x -= 92.0f+1.0f;
			
			m_Bar.Position = _position;
		
			// shrink bar to correct value!
			m_Bar.Size = new Vector2(maxwidth-barwidth, 8.0f);
			
			m_Underlay.Render();
			m_Bar.Render();
	}
}
