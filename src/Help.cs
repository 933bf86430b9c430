/// <summary>
/// Builds a horizontally swipeable help screen of mole info cards. Help.Initialise loads the
/// backdrop and calls InitialiseCards, which uses AddCard to create each Card: a card image and a
/// mole image go into the shared card scene, and Card.InitFonts adds seven text labels to that
/// scene, offset from the mole position. Help.Render clamps the scroll offset, moves the whole card
/// scene by it, draws the layers, then reads touches to swipe the offset or, on a fresh touch of
/// the back hotspot, return the title to its menu.
/// </summary>
public class Card
{
	/// <summary>
	/// Left null here; AddCard assigns both sprites before they are used.
	/// </summary>
	private Sprite m_sprCard				= null;
	private Sprite m_sprMole				= null;

	private UnityEngine.Vector2 m_Position	= new UnityEngine.Vector2();

	private string	m_Name					= string.Empty;
	private string	m_Rank					= string.Empty;
	private string	m_Points				= string.Empty;
	private string	m_Resistance			= string.Empty;
	private string	m_ReturnFire			= string.Empty;
	private string	m_Extra					= string.Empty;
	private string	m_Extra2				= string.Empty;

	/// <summary>
	/// One font object per text line, each added to the scene by InitFonts.
	/// </summary>
	private LargeBitmapFont	m_fntName		= new LargeBitmapFont();
	private LargeBitmapFont	m_fntRank		= new LargeBitmapFont();
	private LargeBitmapFont	m_fntPoints		= new LargeBitmapFont();
	private LargeBitmapFont	m_fntResistance	= new LargeBitmapFont();
	private LargeBitmapFont	m_fntReturnFire	= new LargeBitmapFont();
	private LargeBitmapFont	m_fntExtra		= new LargeBitmapFont();
	private LargeBitmapFont	m_fntExtra2		= new LargeBitmapFont();
	
	public Card()
	{
		// Default Constructor
	}

	#region CardGraphic

	public Sprite CardGraphic
	{
		get { return m_sprCard; }
		set { m_sprCard = value; }
	}

	#endregion
	#region MoleGraphic

	public Sprite MoleGraphic
	{
		get { return m_sprMole; }
		set { m_sprMole = value; }
	}

	#endregion

	#region Position

	public UnityEngine.Vector2 Position
	{
		get { return m_Position; }
		set { m_Position = value; }
	}

	#endregion

	#region Name

	public string Name
	{
		get { return m_Name; }
		set { m_Name = value; }
	}

	#endregion
	#region Rank

	public string Rank
	{
		get { return m_Rank; }
		set { m_Rank = value; }
	}

	#endregion
	#region Points

	public string Points
	{
		get { return m_Points; }
		set { m_Points = value; }
	}

	#endregion
	#region Resistance

	public string Resistance
	{
		get { return m_Resistance; }
		set { m_Resistance = value; }
	}

	#endregion
	#region ReturnFire

	public string ReturnFire
	{
		get { return m_ReturnFire; }
		set { m_ReturnFire = value; }
	}

	#endregion
	#region Extra

	public string Extra
	{
		get { return m_Extra; }
		set { m_Extra = value; }
	}

	#endregion
	#region Extra2

	public string Extra2
	{
		get { return m_Extra2; }
		set { m_Extra2 = value; }
	}

	#endregion

	#region FontName

	public LargeBitmapFont FontName
	{
		get { return m_fntName; }
		set { m_fntName = value; }
	}

	#endregion
	#region FontRank

	public LargeBitmapFont FontRank
	{
		get { return m_fntRank; }
		set { m_fntRank = value; }
	}

	#endregion
	#region FontPoints

	public LargeBitmapFont FontPoints
	{
		get { return m_fntPoints; }
		set { m_fntPoints = value; }
	}

	#endregion
	#region FontResistance

	public LargeBitmapFont FontResistance
	{
		get { return m_fntResistance; }
		set { m_fntResistance = value; }
	}

	#endregion
	#region FontReturnFire

	public LargeBitmapFont FontReturnFire
	{
		get { return m_fntReturnFire; }
		set { m_fntReturnFire = value; }
	}

	#endregion
	#region FontExtra

	public LargeBitmapFont FontExtra
	{
		get { return m_fntExtra; }
		set { m_fntExtra = value; }
	}

	#endregion
	#region FontExtra2

	public LargeBitmapFont FontExtra2
	{
		get { return m_fntExtra2; }
		set { m_fntExtra2 = value; }
	}

	#endregion

	#region InitFont

	/// <summary>
	/// Loads, styles and places one label, then adds it to _scene so it scrolls with the card
	/// scene.
	/// </summary>
	public void InitFont(LargeBitmapFont _font, Scene2D _scene, string _text, UnityEngine.Vector2 _offset)
	{
		_font.InitialiseFromXml("Textures/font_typewriter");
				
		_font.Position	= new UnityEngine.Vector2(80,31);

		_font.ScaleWidth	= 0.8f;
		_font.ScaleHeight	= 0.8f;

		_font.Padding = -16;
		
		_font.Position = _offset;
		_font.Text(_text);

		_scene.Add(_font);
	}

	#endregion
	#region InitFonts

	/// <summary>
	/// _offset is the mole image position; after shifting it left by 45, the seven labels stack
	/// from 180 above it to 175 below it. For example, a mole at (372, 470) puts the name at (572,
	/// 290).
	/// </summary>
	public void InitFonts(Scene2D _scene, UnityEngine.Vector2 _offset)
	{
		_offset.x -= 45;

		InitFont(FontName,_scene,Name,new UnityEngine.Vector2(_offset.x+245,_offset.y-180));
		InitFont(FontRank,_scene,Rank,new UnityEngine.Vector2(_offset.x+250,_offset.y-115));
		InitFont(FontPoints,_scene,Points,new UnityEngine.Vector2(_offset.x+360,_offset.y-57));
		InitFont(FontResistance,_scene,Resistance,new UnityEngine.Vector2(_offset.x+340,_offset.y));
		InitFont(FontReturnFire,_scene,ReturnFire,new UnityEngine.Vector2(_offset.x+320,_offset.y+61));
		InitFont(FontExtra,_scene,Extra,new UnityEngine.Vector2(_offset.x+275,_offset.y+122));
		InitFont(FontExtra2,_scene,Extra2,new UnityEngine.Vector2(_offset.x+240,_offset.y+175));
	}

	#endregion

	public void UpdatePosition()
	{
		m_fntName.UpdatePosition();
	}
}

// This Class Can Be Reused On Key Screens For Displaying Information Due To Always Loading The Whole Game Environment This Easier.
public class Help
{
	/// <summary>
	/// X of the touch that began the current gesture; swipes are measured from here.
	/// </summary>
	private float						m_MousePressStart		= 0f;
	private float						m_MousePressOffset		= 0f;
	
	private Sprite						m_sprBack				= new Sprite();
	private Sprite						m_sprText				= new Sprite();
	private Sprite						m_sprVignette			= new Sprite();
	private Sprite						m_sprBackButton			= new Sprite();
	private Scene2D						m_CardsScene			= new Scene2D();
	
	private HotSpot						m_hspBackBtn			= new HotSpot();
	
	private System.Collections.Generic.List<Card>	m_Cards		= new System.Collections.Generic.List<Card>();
	
	/// <summary>
	/// Scroll offset applied to the whole card scene; Render keeps x between -6080 and 0.
	/// </summary>
	private UnityEngine.Vector2			m_OffsetPosition		= new UnityEngine.Vector2( 0f, 0f );

	private void InitialiseCards()
	{
		// Card centres run from 512 to 6612 in x, roughly 600 to 630 apart; the -6080 scroll limit
		// brings the last card's centre to 532, near the middle of the 1024-wide backdrop.
		AddCard("help_softtop.png", 512, 420, "softtop", "private", "5", "1 hit", "no", "none", string.Empty);
		AddCard("help_hardtop.png", 1122, 390, "hardtop", "trooper", "10", "2 hits", "no", "none", string.Empty);
		AddCard("help_bullybeef.png", 1722, 460, "bully beef", "n/a", "n/a", "1 hit", "no", "awards", "extra points");
		AddCard("help_flyboy.png", 2325, 420, "flyboy", "aviator", "20", "1 hit", "no", "fast mover", string.Empty);
		AddCard("help_ham.png", 2952, 440, "ham", "radio op", "15", "1 hit", "no", "awards", "extra time");

		AddCard("help_medic.png", 3567, 400, "doc", "medic", "-25", "1 hit", "no", "lose 25 pts", string.Empty);
		AddCard("help_skinny.png", 4170, 420, "skinny", "sniper", "25", "1 hit", "no", "stealthy", "and fast");
		AddCard("help_gunner.png", 4782, 450, "treadhead a", "tank gunner", "50", "2 hits", "yes", "-1 life", string.Empty);
		AddCard("help_gunner_heavy.png", 5396, 380, "treadhead b", "tank gunner", "75", "3 hits", "yes", "-1 life", string.Empty);
		
		AddCard("help_general.png", 6002, 420, "general tash", "general", "100", "1 hit", "no", "hat awards", "finger frenzy");
		AddCard("help_parachute.png", 6612, 400, "supply drop", "n/a", "n/a", "1 hit", "no", "awards", "extra life");
	}

	/// <summary>
	/// _offset is the card centre x, and _heightoffset is its centre y before the +50 shift.
	/// </summary>
	private void AddCard(	string _resource,
							float _offset,
							float _heightoffset,
							string _name,
							string _rank,
							string _points,
							string _resistance,
							string _returnfire,
							string _extra,
							string _extra2)
	{
		// Every card sits 50 lower than the height given in the table.
		_heightoffset	+= 50;

		Card card				= new Card();
		card.Name 				= _name;
		card.Position 			= new UnityEngine.Vector2(_offset, _heightoffset);
		card.Rank				= _rank;
		card.Points				= _points;
		card.Resistance			= _resistance;
		card.ReturnFire			= _returnfire;
		card.Extra 				= _extra;
		card.Extra2				= _extra2;
		
		card.CardGraphic		= new Sprite();
		card.CardGraphic.Load("help_card.png", card.Position, enums._ORIGIN.Center);
		m_CardsScene.Add(card.CardGraphic);

		// The mole image is placed 140 left of the card centre, and the text labels are laid out
		// from that same point.
		UnityEngine.Vector2 mole_pos = card.Position;
		mole_pos.x			-= 140;
		card.MoleGraphic	= new Sprite();
		card.MoleGraphic.Load(_resource, mole_pos, enums._ORIGIN.Center);
		m_CardsScene.Add(card.MoleGraphic);
			
		card.InitFonts(m_CardsScene,mole_pos);
		
		m_Cards.Add(card);
	}

	#region Initialise ( void )

	/// <summary>
	/// Cards are created between the background and vignette loads; the draw order itself is set in
	/// Render.
	/// </summary>
	public void Initialise ()
	{
		m_sprBack.Load("help_background.png", new UnityEngine.Vector2(512, 386), enums._ORIGIN.Center);
        m_sprBack.Size = new UnityEngine.Vector2(1024, 768);
		InitialiseCards();
		m_sprVignette.Load("help_vignette.png", new UnityEngine.Vector2(512, 386), enums._ORIGIN.Center);
        m_sprVignette.Size = new UnityEngine.Vector2(1034, 778);
		m_sprText.Load("help_text.png", new UnityEngine.Vector2(512, 100), enums._ORIGIN.Center);
		m_sprBackButton.Load("help_back.png", new UnityEngine.Vector2(80, 680), enums._ORIGIN.Center);
		m_hspBackBtn.AddArea(new UnityEngine.Rect(20,615,130,130));
	}

	#endregion

	#region Render ( void )

	public void Render()
	{
		/// Stop The Ability To Out Scroll
		if(m_OffsetPosition.x >= 0 ){m_OffsetPosition.x = 0;}
		if(m_OffsetPosition.x <= -6080){m_OffsetPosition.x = -6080;}
		
		// Moving the scene moves every card, mole and label together, since all of them were added
		// to it.
		m_CardsScene.Position = m_OffsetPosition;

		m_sprBack.Render();
		m_CardsScene.Render();
		
		m_sprVignette.Render();		
		m_sprText.Render();
		m_sprBackButton.Render();
		
		// Check For Input
		Game_Controller.CTouch touch = null;
		
		// Swiping is enabled while this screen is drawn and disabled again when the back button is
		// used.
		Game.m_pInstance.GameController.AllowSwipe = true;
		for (int i = 0; i < Game.m_pInstance.GameController.HowManyTouches(); i++)
		{
			touch	= Game.m_pInstance.GameController.TouchData(i);
			
			// A new touch resets the reference x, so each gesture is measured from its own start.
			if(touch.m_State == Game_Controller._STATE.Started)
			{
				m_MousePressStart = touch.m_vPosition.x;
			}
			else if(touch.m_State == Game_Controller._STATE.Swiping)
			{
				// The offset is the distance from the gesture's start, not from the last call, so
				// a held swipe keeps adding on every call: dragging 200 to the right adds 10 to
				// the scroll offset each time while the touch stays in the swiping state.
				m_MousePressOffset = -(m_MousePressStart-touch.m_vPosition.x);
				m_OffsetPosition.x += m_MousePressOffset * 0.05f; // Slow Down Swipe Etc...

			}
			
			// Only a touch just started inside the back button area counts, so a swipe that passes
			// over it does not leave the screen.
			if(m_hspBackBtn.Check(touch.m_vPosition.x, touch.m_vPosition.y, true) && touch.m_State == Game_Controller._STATE.Started)
			{
				Game.m_pInstance.Title.State = Game_Title._TITLESTATE.Menu;
				Game.m_pInstance.GameController.AllowSwipe = false;
			}
		}
	}

	#endregion
}
