/*
 * Shows seven full-screen help pages laid side by side 1024 apart in one scene and slides between
 * them with previous and next buttons. Render both draws and handles input: it offsets the scene
 * by the current page plus an animated scroll offset, reads touches, and advances a slide using
 * one of two keyframe curves built in Initialise.
 */
using UnityEngine;

public class Helpv2
{
	/// <summary>
	/// Must match the number of page sprites; the next button stops at page m_PageCount - 1.
	/// </summary>
	private int m_PageCount=7;
	
	private int m_PageViewID = 0;
	private float m_OffsetPercentage = 0.0f;
	/// <summary>
	/// 0 when idle, 1 while sliding to the previous page and 2 while sliding to the next. New next
	/// or back presses are only accepted at 0.
	/// </summary>
	private int m_Animating = 0;
	private float m_ScrollOffset = 0.0f;
	
	private Sprite m_sprNextButton = new Sprite();
	private Sprite m_sprPrevButton = new Sprite();
	private Sprite m_sprExitButton = new Sprite();
	
	private Sprite m_sprPage1 = new Sprite();
	private Sprite m_sprPage2 = new Sprite();
	private Sprite m_sprPage3 = new Sprite();
	private Sprite m_sprPage4 = new Sprite();
	private Sprite m_sprPage5 = new Sprite();
	private Sprite m_sprPage6 = new Sprite();
	private Sprite m_sprPage7 = new Sprite();
	
	private Sprite m_sprBottomBar = new Sprite();
	
	private HotSpot m_hspBackBtn = new HotSpot();
	private HotSpot m_hspNextBtn = new HotSpot();
	private HotSpot m_hspMenuBtn = new HotSpot();
	
	private Graph.CLinear m_ScrollOffsetNext = new Graph.CLinear();
	private Graph.CLinear m_ScrollOffsetPrev = new Graph.CLinear();
	private Scene2D m_HelpScene = new Scene2D();
	
	private Vector2 m_OffsetPos = new Vector2(0,0);
	
	public Helpv2()
	{

	}
	
	public void Initialise()
	{
		m_sprPage1.Load("Textures/helpbackground1", new Vector2(512, 386), enums._ORIGIN.Center);
		m_sprPage2.Load("Textures/helpbackground2", new Vector2(512+(1*1024), 386), enums._ORIGIN.Center);
		m_sprPage3.Load("Textures/helpbackground3", new Vector2(512+(2*1024), 386), enums._ORIGIN.Center);
		m_sprPage4.Load("Textures/helpbackground4", new Vector2(512+(3*1024), 386), enums._ORIGIN.Center);
		m_sprPage5.Load("Textures/helpbackground5", new Vector2(512+(4*1024), 386), enums._ORIGIN.Center);
		m_sprPage6.Load("Textures/helpbackground6", new Vector2(512+(5*1024), 386), enums._ORIGIN.Center);
		m_sprPage7.Load("Textures/helpbackground7", new Vector2(512+(6*1024), 386), enums._ORIGIN.Center);
		
		m_sprPrevButton.Load("summary/help_back.png", new Vector2(130, 768-53), enums._ORIGIN.Center);
		m_sprExitButton.Load("summary/Help_menu.png", new Vector2(308, 768-53), enums._ORIGIN.Center);
		m_sprNextButton.Load("summary/help_next.png", new Vector2(904, 768-53), enums._ORIGIN.Center);
		
		m_sprBottomBar.Load("summary/help_bar.png", new Vector2(1024/2, 768-21), enums._ORIGIN.Center);

		// Keyframe times run from 0 to 1000 and percentages are calculated from them. The curve
		// covers 875 of the 1024 distance in the first 82.5% of the time and then eases over the
		// last stretch. The previous curve mirrors it with positive offsets.
		m_ScrollOffsetNext.Add(new Vector4(0.0f,0,0,0), 0.00f * 1000.0f);
		m_ScrollOffsetNext.Add(new Vector4(-875.0f,0,0,0), 0.825f * 1000.0f);
		
		m_ScrollOffsetNext.Add(new Vector4(-925.0f,0,0,0), 0.85f * 1000.0f);
		m_ScrollOffsetNext.Add(new Vector4(-974.0f,0,0,0), 0.9f * 1000.0f);
		m_ScrollOffsetNext.Add(new Vector4(-1024.0f,0,0,0), 1.0f * 1000.0f);
		
		m_ScrollOffsetNext.CalculatePercentages();
		m_ScrollOffsetNext.DeleteWhenFinished = false;
		m_ScrollOffsetNext.Loopable = false;
		
		m_ScrollOffsetPrev.Add(new Vector4(0.0f,0,0,0), 0.00f * 1000.0f);
		m_ScrollOffsetPrev.Add(new Vector4(875.0f,0,0,0), 0.825f * 1000.0f);
		
		m_ScrollOffsetPrev.Add(new Vector4(925.0f,0,0,0), 0.85f * 1000.0f);
		m_ScrollOffsetPrev.Add(new Vector4(974.0f,0,0,0), 0.9f * 1000.0f);
		m_ScrollOffsetPrev.Add(new Vector4(1024.0f,0,0,0), 1.0f * 1000.0f);
		
		m_ScrollOffsetPrev.CalculatePercentages();
		m_ScrollOffsetPrev.DeleteWhenFinished = false;
		m_ScrollOffsetPrev.Loopable = false;
		
		m_hspBackBtn.AddArea(new Rect(29, 682, 180, 63));
		m_hspMenuBtn.AddArea(new Rect(248, 682, 110, 63));
		m_hspNextBtn.AddArea(new Rect(813, 682, 180, 63));
		
		m_HelpScene.Add(m_sprPage1);
		m_HelpScene.Add(m_sprPage2);
		m_HelpScene.Add(m_sprPage3);
		m_HelpScene.Add(m_sprPage4);
		m_HelpScene.Add(m_sprPage5);
		m_HelpScene.Add(m_sprPage6);
		m_HelpScene.Add(m_sprPage7);
	}
	
	///< Used to reset the help systemr, call this when re-entering the help system
	public void Start()
	{
		m_PageViewID = 0;
		m_OffsetPercentage = 0.0f;
		m_Animating = 0;
		m_ScrollOffset = 0.0f;
	}
	
	public void Render()
	{
		// During a slide, the scroll offset approaches -1024 or 1024 while the page index stays
		// the same. At the end the offset returns to 0 as the index moves by one, so -(page*1024)
		// + offset gives the same position and the switch shows no jump.
		m_OffsetPos.x = -(m_PageViewID*1024)+m_ScrollOffset;
		m_HelpScene.Position = m_OffsetPos;
		m_HelpScene.Render();

		m_sprBottomBar.Render();
		
		if(m_PageViewID<m_PageCount-1)
			m_sprNextButton.Render();
		if(m_PageViewID>0)
			m_sprPrevButton.Render();
		m_sprExitButton.Render();
		
		Game_Controller.CTouch pTouch = null;
		
		for(int i=0;i<Game.m_pInstance.GameController.HowManyTouches();i++)
		{
			pTouch = Game.m_pInstance.GameController.TouchData(i);
			
			// The menu button is checked even while a slide runs. Next and back are only taken
			// when idle, and all three only respond to a touch whose state is Swiping.
			if(m_hspMenuBtn.Check(pTouch.m_vPosition.x,pTouch.m_vPosition.y,true)==true)
			{
				if(pTouch.m_State == Game_Controller._STATE.Swiping)
				{
					Game.m_pInstance.Title.State = Game_Title._TITLESTATE.Menu;
				}
			}
			
			if(m_Animating==0)
			{
				if(m_hspNextBtn.Check(pTouch.m_vPosition.x,pTouch.m_vPosition.y,true)==true)
				{
					if(pTouch.m_State == Game_Controller._STATE.Swiping)
					{
						if(m_PageViewID < m_PageCount-1)
							m_Animating = 2;
					}
				}
				
				if(m_hspBackBtn.Check(pTouch.m_vPosition.x,pTouch.m_vPosition.y,true)==true)
				{
					if(pTouch.m_State == Game_Controller._STATE.Swiping)
					{
						if(m_PageViewID>0)
							m_Animating = 1;
					}
				}
			}
		}
		
		if(m_Animating > 0)
		{
			// The percentage grows by 2.5 times FrameTick, so a slide finishes once FrameTick has
			// summed to 0.4. This step runs after the scene is drawn, so the new offset shows on
			// the next frame.
			m_OffsetPercentage += Game.m_pInstance.FrameTick * 2.5f;
			if(m_Animating == 1)
			{
				Vector4 vOffset = new Vector4();
				m_ScrollOffsetPrev.GetValueAtPercent(m_OffsetPercentage, ref vOffset);
				m_ScrollOffset = vOffset.x;

				if(m_OffsetPercentage >= 1.0f)
				{
					m_OffsetPercentage = 0.0f;
					m_ScrollOffset = 0.0f;
					m_Animating = 0;
					m_PageViewID--;
				}
			}
			if(m_Animating == 2)
			{
				Vector4 vOffset = new Vector4();
				m_ScrollOffsetNext.GetValueAtPercent(m_OffsetPercentage, ref vOffset);
				m_ScrollOffset = vOffset.x;

				if(m_OffsetPercentage >= 1.0f)
				{
					m_OffsetPercentage = 0.0f;
					m_Animating = 0;
					m_ScrollOffset = 0.0f;
					m_PageViewID++;
				}
			}
		}
	}
}
