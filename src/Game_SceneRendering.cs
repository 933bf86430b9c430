/*
 * Holds the scene's depth layers (back, mid and front stages) and an overlay of eight particle
 * emitters, one for each hole. Initialise must run before Render, because it loads the hole-cover
 * sprites from the first texture pack and places every emitter. Other code puts sprites on the
 * stages, and AddHoleFronts adds the covers. Render draws from back to front: the behind sprite,
 * then the three stages, then the overlay. InitFingerParticleSystem turns a hole id into an
 * emitter and restarts it with smoke or star settings.
 */
using UnityEngine;

public class Game_SceneRendering
{
	private Scene2D m_BackStage = new Scene2D();
	private Scene2D m_MidStage = new Scene2D();
	private Scene2D m_FrontStage = new Scene2D();
	private Scene2D m_OverlayScene = new Scene2D();
	
	private Sprite m_sprFrontHoleCover = new Sprite();
	private Sprite m_sprMidHoleCover = new Sprite();
	private Sprite m_sprBackHoleCover = new Sprite();
	/// <summary>
	/// Loaded from the "Hud" entry and never added to a scene, so Render draws it directly before
	/// the back stage.
	/// </summary>
	private Sprite m_sprBackHoleBehind = new Sprite();
	
	/// <summary>
	/// The constructor registers these emitters in the overlay scene; their positions are set
	/// later, in InitialiseSmokeParticles.
	/// </summary>
	private UIParticleSystem m_BackHole1 = new UIParticleSystem();
	private UIParticleSystem m_BackHole2 = new UIParticleSystem();
	private UIParticleSystem m_BackHole3 = new UIParticleSystem();
	
	
	private UIParticleSystem m_MidHole1 = new UIParticleSystem();
	private UIParticleSystem m_MidHole2 = new UIParticleSystem();
	
	private UIParticleSystem m_FrontHole1 = new UIParticleSystem();
	private UIParticleSystem m_FrontHole2 = new UIParticleSystem();
	private UIParticleSystem m_FrontHole3 = new UIParticleSystem();
	
	public Scene2D BackStage{get{return m_BackStage;}}
	public Scene2D MidStage{get {return m_MidStage;}}
	public Scene2D FrontStage{get {return m_FrontStage;}}
	
	public Game_SceneRendering()
	{
		m_OverlayScene.Add(m_BackHole1);
		m_OverlayScene.Add(m_BackHole2);
		m_OverlayScene.Add(m_BackHole3);
		m_OverlayScene.Add(m_MidHole1);
		m_OverlayScene.Add(m_MidHole2);
		m_OverlayScene.Add(m_FrontHole1);
		m_OverlayScene.Add(m_FrontHole2);
		m_OverlayScene.Add(m_FrontHole3);
	}


	public void Initialise(Game_Data _gamedata)
	{
		// Only the first texture pack is read; each call sets the sprite up from the scenery entry
		// with the given type name.
		LoadScenarySection(ref m_sprFrontHoleCover, _gamedata.TexturePackList[0].FindScenaryType("Front"));
		LoadScenarySection(ref m_sprMidHoleCover, _gamedata.TexturePackList[0].FindScenaryType("Mid"));
		LoadScenarySection(ref m_sprBackHoleCover, _gamedata.TexturePackList[0].FindScenaryType("Back"));
		LoadScenarySection(ref m_sprBackHoleBehind, _gamedata.TexturePackList[0].FindScenaryType("Hud"));
		
		InitialiseSmokeParticles();
	}
	
	private void LoadScenarySection(ref Sprite _sprite, Game_Data.TexturePackData _scenary)
	{
		// The sprite is centred on the entry's position. A Size.x of -1 means no explicit size, so
		// the size from Load is kept.
		_sprite.Load(_scenary.Filename, _scenary.Position, enums._ORIGIN.Center);
		
		if(_scenary.Size.x != -1.0f)
		{
			_sprite.Size = _scenary.Size;
		}
	}
	
	public void AddToBackStage(Sprite _sprite)
	{
		// Compares by reference against this stage only, so adding the same sprite twice is a
		// no-op. The same sprite could still end up on two different stages.
		for(int i=0;i<m_BackStage.Children.Count;i++)
		{
			if(m_BackStage.Children[i] == _sprite)
				return;
		}
		
		m_BackStage.Add(_sprite);
	}
	
	public void AddToMidStage(Sprite _sprite)
	{
		for(int i=0;i<m_MidStage.Children.Count;i++)
		{
			if(m_MidStage.Children[i] == _sprite)
				return;
		}
		
		m_MidStage.Add(_sprite);
	}

	
	public void AddToFrontStage(Sprite _sprite)
	{
		for(int i=0;i<m_FrontStage.Children.Count;i++)
		{
			if(m_FrontStage.Children[i] == _sprite)
				return;
		}
		
		m_FrontStage.Add(_sprite);
	}
	
	// null takes every sprite off
	public void RemoveFromStage(Sprite _sprite)
	{
		// One predicate runs over all three stages, so the caller need not know which stage holds
		// the sprite, and every matching item is removed, duplicates included. A null call also
		// removes the hole covers, so AddHoleFronts has to run again afterwards.
		System.Predicate<Scene2D.Item> match = delegate(Scene2D.Item _item) { return _sprite == null || _item.Data == _sprite; };
		m_BackStage.Items.RemoveAll(match);
		m_MidStage.Items.RemoveAll(match);
		m_FrontStage.Items.RemoveAll(match);
	}
	
	public void AddHoleFronts()
	{
		// Unlike the AddTo methods there is no duplicate check, so a second call adds each cover
		// to its stage again.
		m_BackStage.Add(m_sprBackHoleCover);
		m_MidStage.Add(m_sprMidHoleCover);
		m_FrontStage.Add(m_sprFrontHoleCover);
	}

	public void Render()
	{
		m_sprBackHoleBehind.Render();	// have to render this because its behind the hole
		m_BackStage.Render();
		m_MidStage.Render();
		
		m_FrontStage.Render();
		
		// The overlay is drawn last so smoke and stars appear above the front covers.
		m_OverlayScene.Render ();
	}
	
	public void InitialiseSmokeParticles()
	{
		// Layout is three back holes at y 389, two mid holes at y 490 and three front holes at y
		// 638, each row listed left to right by x.
		InitialiseSystem(m_BackHole1, 	new Vector2(226,389));
		InitialiseSystem(m_BackHole2, 	new Vector2(514,389));
		InitialiseSystem(m_BackHole3, 	new Vector2(808,389));
		
		InitialiseSystem(m_MidHole1, 	new Vector2(362,490));
		InitialiseSystem(m_MidHole2, 	new Vector2(670,490));
		
		InitialiseSystem(m_FrontHole1, new Vector2(178,638));
		InitialiseSystem(m_FrontHole2, 	new Vector2(512,638));
		InitialiseSystem(m_FrontHole3, 	new Vector2(850, 638));
	}
	
	
	private void InitialiseSystem(UIParticleSystem _system, Vector2 _position)
	{		
		_system.Position = _position;
		// Every emitter starts with the smoke settings, whatever it shows later.
		SetGunSystemData(_system);
	}

	public void SetGunSystemData(UIParticleSystem _system)
	{
		// Ten particles, one burst with no loop, each living 0.5 to 0.8.
		_system.Count = 10;
		_system.Loop = false;
		
		_system.SetTexture("Textures/lightsmoke");
		
		_system.Life.Set(0.5f,0.8f);
		
		// The y range of -100 to 25 leans strongly toward negative y, while x spreads evenly from
		// -75 to 75.
		_system.Direction = new minmaxVector2(new minmaxFloat(-75,75),new minmaxFloat(-100,25));
		
		// Alpha and scale use only the x component of each key. Alpha rises from 0 to 0.3 at key
		// 0.16, holds until 0.6 and goes back to 0 at 1.
		Graph.CLinear AlphaT = new Graph.CLinear();
		AlphaT.Add(new Vector4(0,0,0,0),0.0d);
		AlphaT.Add(new Vector4(0.3f,0,0,0),0.16f);
		AlphaT.Add(new Vector4(0.3f,0,0,0),0.6f);
		AlphaT.Add(new Vector4(0,0,0,0),1.0d);
		AlphaT.Loopable = false;
		AlphaT.DeleteWhenFinished = true;
		_system.AddAlphaTable(AlphaT);

		// Scale grows from 0.5 to 2 at key 0.4, then shrinks to 0 at 1.
		Graph.CLinear ScaleT = new Graph.CLinear();
		ScaleT.Add(new Vector4(0.5f,0,0,0),0.0d);
		ScaleT.Add(new Vector4(2,0,0,0),0.4f);
		ScaleT.Add(new Vector4(0,0,0,0),1.0d);
		ScaleT.Loopable = false;
		ScaleT.DeleteWhenFinished = true;
		_system.AddScaleTable(ScaleT);

		Graph.CLinear ColourT = new Graph.CLinear();
		// Colour moves from (0.5, 0.5, 0.4) toward (0.5, 0.2, 0) by key 0.4 and ends at a grey
		// 0.3.
		ColourT.Add(new Vector4(0.5f,0.5f,0.4f,0),0.0d);
		ColourT.Add(new Vector4(0.5f,0.3f,0,0),0.1f);
		ColourT.Add(new Vector4(0.5f,0.2f,0,0),0.4f);
		ColourT.Add(new Vector4(0.3f,0.3f,0.3f,0),1.0d);
		ColourT.Loopable = false;
		ColourT.DeleteWhenFinished = true;
		_system.AddColourTable(ColourT);
	}
	
	/// <summary>
	/// Uses the same count, life and alpha curve as the smoke. The differences are the star
	/// texture, a full -180 to 180 direction on both axes, scale growing from 0.5 to 1, and a fixed
	/// colour of (0.5, 0.5, 0).
	/// </summary>
	public void SetBonusSystemData(UIParticleSystem _system)
	{
		_system.Count = 10;
		_system.Loop = false;
		
		_system.SetTexture("Textures/particle_star");
		
		_system.Life.Set(0.5f,0.8f);
		
		_system.Direction = new minmaxVector2(new minmaxFloat(-180,180), new minmaxFloat(-180, 180));
		
		Graph.CLinear AlphaT = new Graph.CLinear();
		AlphaT.Add(new Vector4(0,0,0,0),0.0d);
		AlphaT.Add(new Vector4(0.3f,0,0,0),0.16f);
		AlphaT.Add(new Vector4(0.3f,0,0,0),0.6f);
		AlphaT.Add(new Vector4(0,0,0,0),1.0d);
		AlphaT.Loopable = false;
		AlphaT.DeleteWhenFinished = true;
		_system.AddAlphaTable(AlphaT);

		Graph.CLinear ScaleT = new Graph.CLinear();
		ScaleT.Add(new Vector4(0.5f, 0, 0, 0), 0.0d);
		ScaleT.Add(new Vector4(1, 0, 0, 0), 1.0d);
		ScaleT.Loopable = false;
		ScaleT.DeleteWhenFinished = true;
		
		_system.AddScaleTable(ScaleT);

		Graph.CLinear ColourT = new Graph.CLinear();
		ColourT.Add(new Vector4(0.5f,0.5f,0.0f,0),0.0d);
		ColourT.Add(new Vector4(0.5f,0.5f,0.0f,0),1.0d);
		ColourT.Loopable = false;
		ColourT.DeleteWhenFinished = true;
		_system.AddColourTable(ColourT);
	}
	
	/// <summary>
	/// Ids 0 to 2 pick the front holes left to right, 3 and 4 the mid holes, and 5 to 7 the back
	/// holes; any other id does nothing. Type 0 gives smoke and types 1 and 2 give stars. Any other
	/// type keeps the emitter's current settings but still restarts it.
	/// </summary>
	public void InitFingerParticleSystem(int _id, int _type)
	{
		switch(_id)
		{
		case 0:
			{
				if(_type == 0)
					SetGunSystemData(m_FrontHole1);
				else if(_type == 1 || _type == 2)
					SetBonusSystemData(m_FrontHole1);
				m_FrontHole1.Reset();
			}
		break;
		
		case 1:
			{
				if(_type == 0)
					SetGunSystemData(m_FrontHole2);
				else if(_type == 1 || _type == 2)
					SetBonusSystemData(m_FrontHole2);
				m_FrontHole2.Reset();
			}
		break;
		
		case 2:
			{
				if(_type == 0)
					SetGunSystemData(m_FrontHole3);
				else if(_type == 1 || _type == 2)
					SetBonusSystemData(m_FrontHole3);
				m_FrontHole3.Reset();
			}
		break;
		
		case 3:
			{
				if(_type == 0)
					SetGunSystemData(m_MidHole1);
				else if(_type == 1 || _type == 2)
					SetBonusSystemData(m_MidHole1);
				m_MidHole1.Reset();
			}
		break;
		
		case 4:
			{
				if(_type == 0)
					SetGunSystemData(m_MidHole2);
				else if(_type == 1 || _type == 2)
					SetBonusSystemData(m_MidHole2);
				m_MidHole2.Reset();
			}
		break;
		
		case 5:
			{
				if(_type == 0)
					SetGunSystemData(m_BackHole1);
				else if(_type == 1 || _type == 2)
					SetBonusSystemData(m_BackHole1);
				m_BackHole1.Reset();
			}
		break;
		
		case 6:
			{
				if(_type == 0)
					SetGunSystemData(m_BackHole2);
				else if(_type == 1 || _type == 2)
					SetBonusSystemData(m_BackHole2);
				m_BackHole2.Reset();
			}
		break;
		
		case 7:
			{
				if(_type == 0)
					SetGunSystemData(m_BackHole3);
				else if(_type == 1 || _type == 2)
					SetBonusSystemData(m_BackHole3);
				m_BackHole3.Reset();
			}
		break;
		}
	}
}
