/*
 * Draws a spinning-stars image in two layers, back and front, and each layer has its own list of
 * frames. A frame takes its image from the contact sheet when the sheet has it, and otherwise
 * loads a separate texture from Resources. Initialise must run before Render, because Render reads
 * the lists by index. Render gives the one shared sprite the chosen layer's current frame and then
 * moves on a frame counter that both layers share.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game_SpinningStars
{
	public enum _Stage
	{
		Back,
		Front
	}
	
	private class StarFrame
	{
		private Texture2D m_TexturePtr;
		private ContactSheet_Image m_SheetImageData;
		
		public StarFrame(){}
		
		public Texture2D TexturePtr
		{
			get{
				return m_TexturePtr;
			}
			
			set
			{
				m_TexturePtr = value;
			}
		}
			
		public ContactSheet_Image SheetImageData
		{
			get
			{
				return m_SheetImageData;
			}
			
			set
			{
				m_SheetImageData = value;
			}
		}
		
		public void CreateFrame(string _filename)
		{
			// The sheet lookup adds ".png", while Resources.Load takes the path without an
			// extension. If both lookups fail, both fields stay null and Render keeps the sprite's
			// previous texture.
			m_SheetImageData = Game.m_pInstance.ContactSheet.Image(_filename+".png");
			
			if(m_SheetImageData == null)
				m_TexturePtr = Resources.Load(_filename) as Texture2D;
		}
	}
	
	private int m_FrameID;
	private Sprite m_Stars = new Sprite();
	
	private List<StarFrame> m_FrameBack = new List<StarFrame>(); 
	private List<StarFrame> m_FrameFront = new List<StarFrame>(); 
	
	public Game_SpinningStars(){}
	
	public Sprite Stars{get{return m_Stars;}}
	
	public void Initialise()
	{
		CreateFrame(_Stage.Back, "Textures/spinngstars/bottom_0");
		CreateFrame(_Stage.Front, "Textures/spinngstars/top_0");
		
		m_Stars.Load("Textures/spinngstars/bottom_0", new Vector2(200.0f,200.0f), enums._ORIGIN.Center);
	}
	
	private void CreateFrame(_Stage _type, string _filename)
	{
		StarFrame frame = new StarFrame();
		frame.CreateFrame(_filename);
		
		if(_type == _Stage.Back)
			m_FrameBack.Add(frame);
		else
			m_FrameFront.Add(frame);
	}
	
	public void Render(_Stage _type, float _scale, Vector2 _position)
	{
		Vector2 vPos = _position;

		if(_type == _Stage.Back)
		{
			// Only the back layer moves, by -32 on y; the front layer uses the given position as
			// it is.
			vPos.y = _position.y - 32.0f;
			if(m_FrameBack[m_FrameID].TexturePtr != null)
				Stars.TextureReference(m_FrameBack[m_FrameID].TexturePtr);

			if(m_FrameBack[m_FrameID].SheetImageData != null)
			{
				Stars.TextureReference(m_FrameBack[m_FrameID].SheetImageData.Sheet.Texture);
				// A sheet frame also needs its UV rectangle, because the sheet texture holds many
				// images.
				Stars.UV = m_FrameBack[m_FrameID].SheetImageData.UV;
			}
		}
		else
		{
			if(m_FrameFront[m_FrameID].TexturePtr != null)
				Stars.TextureReference(m_FrameFront[m_FrameID].TexturePtr);
			
			if(m_FrameFront[m_FrameID].SheetImageData != null)
			{
				Stars.TextureReference(m_FrameFront[m_FrameID].SheetImageData.Sheet.Texture);
				Stars.UV = m_FrameFront[m_FrameID].SheetImageData.UV;
			}
		}
		
		m_Stars.Scale = _scale;
		// The size is reset to 128 by 32 on every call, which replaces the size set by Load.
		m_Stars.Size = new Vector2(128.0f,32.0f);
		
		m_Stars.Position = vPos;
		m_Stars.Render();
		
		// Both layers share the counter, so drawing back then front in one frame moves it on
		// twice. It wraps on the back list's count, so the front list must be at least that long;
		// with the single frame per list that Initialise makes, it stays at 0.
		m_FrameID++;
		if(m_FrameID >= m_FrameBack.Count)
			m_FrameID = 0;
	}
}
