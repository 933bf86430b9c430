/*
 * Keeps a high score table as a list ordered from the lowest score at index 0 to the highest at
 * the last index. Each entry carries bitmap-font text for its name, score and level, plus a rank
 * icon, and all of them are drawn through one Scene2D. Create fills the list and adds its
 * drawables to the scene, Initialise adds the background and buttons, and Position lays the rows
 * out with the highest entry on top. Load and Save mirror the list to PlayerPrefs under keys
 * numbered by list index, and InsertScore shifts lower entries down and saves. Render draws the
 * scene, handles button touches and advances the vertical scroll started by ScrollScoresUp.
 */
using UnityEngine;
using System.Collections.Generic;


public class Game_HighScore
{
	///////////////////////////////////////////////////////////////////////////////////
	
	public class HighScoreData
	{
		
		private int m_Score;
		private int m_Level;
		private string m_Name = string.Empty;
		private Sprite m_Rank = new Sprite();
		
		private LargeBitmapFont m_fntName     = new LargeBitmapFont();
		private LargeBitmapFont m_fntScore    = new LargeBitmapFont();		
		private LargeBitmapFont m_fntLevel    = new LargeBitmapFont();		

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}
		public int Score
		{
			get { return m_Score; }
			set { m_Score = value; }
		}
		public int Level
		{
			get { return m_Level; }
			set { m_Level = value; }
		}
		
		public Sprite Rank
		{
			get { return m_Rank; }
			set { m_Rank = value; }
		}
		
		public LargeBitmapFont FontName
		{
			get { return m_fntName;  }
		}		
		public LargeBitmapFont FontScore
		{
			get { return m_fntScore; }
		}
		public LargeBitmapFont FontLevel
		{
			get { return m_fntLevel; }
		}
	};
	
	/// <summary>
	/// Ordered ascending by score: index 0 is the lowest entry. InsertScore reads index 9 as the
	/// top, so it needs at least ten entries.
	/// </summary>
	private List<HighScoreData> m_Data = new List<HighScoreData>();
	
	private Sprite m_sprBackground     = new Sprite();
	private Sprite m_sprBackButton     = new Sprite();
	private Sprite m_sprPlayAgainButton  = new Sprite();

	private HotSpot m_hspBackBtn = new HotSpot();
	private HotSpot m_hspPlayAgainBtn = new HotSpot();
	
	/// <summary>
	/// While Moving is set, MovementOffset runs from 0 down to -MoveToOffset at ScrollSpeed per
	/// unit of FrameTick, and it becomes the scene's vertical position.
	/// </summary>
	private float m_MovementOffset = 0.0f;
	private float m_MoveToOffset   = 0.0f;
	private float m_ScrollSpeed    = 0.0f;
	private bool  m_Moving         = false;

	private bool m_DisableBackButton = false;
	private bool m_EnabledPlayAgainButton  = false;
	
	private int   m_CharacterValueLength = 8;
	private float m_GapBetweenLines      = 15;
	private float m_CharacterHeight      = 36;
	private float m_CharacterWidth       = 36;

	private Scene2D m_Scene = new Scene2D();
	
	public List<HighScoreData> HighScoreDataPtr
	{
		get { return m_Data; }
	}
	
	public int CharacterValueLength
	{
		get { return m_CharacterValueLength; }
		set { m_CharacterValueLength = value; }
	}
	
	public float GapBetweenLines
	{
		get { return m_GapBetweenLines; }
		set { m_GapBetweenLines = value;}
	}
	
	/// <summary>
	/// The setter only updates score fonts already in the list. Position reads this value for row
	/// spacing, so call Position again after changing it.
	/// </summary>
	public float CharacterHeight
	{
		get 
		{
			return m_CharacterHeight;
		}
		set { 
			m_CharacterHeight = value;
			foreach(HighScoreData data in m_Data)
			{
				data.FontScore.DefaultLetterHeight = m_CharacterHeight;
			}
		}
	}
	
	public bool Moving
	{
		get { return m_Moving; }
		set { m_Moving = value; }
	}
	
	public float MovementOffset
	{
		get 
		{
			return m_MovementOffset;
		}
		set
		{
			m_MovementOffset = value;
		}
	}
	
	public float MoveToOffset
	{
		get
		{
			return m_MoveToOffset;
		}
		set
		{
			m_MoveToOffset = value;
		}
	}
	
	public float ScrollSpeed
	{
		get
		{
			return m_ScrollSpeed;
		}
		set
		{
			m_ScrollSpeed = value;
		}
	}
	
	public float CharacterWidth
	{
		get { return m_CharacterWidth; }
		set 
		{ 
			m_CharacterWidth = value;
			foreach(HighScoreData data in m_Data)
			{
				data.FontScore.DefaultLetterWidth = m_CharacterWidth;
			}
		}
	}
	
	public bool DisableBackButton
	{
		get { return m_DisableBackButton; }
		set { m_DisableBackButton = value;}
	}

	public bool EnabledPlayAgainButton
	{
		get { return m_EnabledPlayAgainButton; }
		set { m_EnabledPlayAgainButton = value;}
	}
	
	/// <summary>
	/// Builds _count + 1 entries because the loop includes _count, with ascending scores; for
	/// example, Create(9, 1000, 500) gives ten entries scored 1000 to 5500. Scores show as eight
	/// zero-padded digits, so 1500 reads "00001500". The level text shows Level + 1, so a new entry
	/// reads "01".
	/// </summary>
	public void Create(int _count, int _startscore, int _increment)
	{
		m_Data.Clear();
		
		for(int i=0;i<=_count;i++)
		{
			HighScoreData data = new HighScoreData();
			data.Name = "BelvaZo";
			data.Score = _startscore + (_increment * i);
			data.FontScore.InitialiseFromXml("Textures/font_typewriter");	
			data.FontScore.ScaleWidth = 0.8f;
			data.FontScore.ScaleHeight = 0.8f;
			data.FontScore.Padding = -14;
			m_Scene.Add(data.FontScore);
			data.FontScore.Text(data.Score.ToString("00000000"));
			
			ModifyRankIconViaScore(data.Rank, data.Score);
			
			m_Scene.Add(data.Rank);
			
			data.FontLevel.InitialiseFromXml("Textures/font_typewriter");	
			data.FontLevel.ScaleWidth = 0.8f;
			data.FontLevel.ScaleHeight = 0.8f;
			data.FontLevel.Padding = -14;
			m_Scene.Add(data.FontLevel);
			data.FontLevel.Text((data.Level+1).ToString("00"));
			
			data.FontName.InitialiseFromXml("Textures/font_typewriter");	
			data.FontName.ScaleWidth = 0.8f;
			data.FontName.ScaleHeight = 0.8f;
			data.FontName.Padding = -14;
			m_Scene.Add(data.FontName);
			data.FontName.Text(data.Name);
			
			m_Data.Add(data);
		}
	}
	
	/// <summary>
	/// Walks the list from its end so the highest score gets row 0. Each later row sits
	/// CharacterHeight + GapBetweenLines further along y; with 36 and 15, row 2 is 102 below the
	/// first. The score, level and rank columns share the score position's y and are offset in x by
	/// -12, +165 and +250.
	/// </summary>
	public void Position(Vector2 _nameposition, Vector2 _scoreposition)
	{
		int Offset = 0;
		for(int i=m_Data.Count-1;i>-1;i--)
		{
			m_Data[i].FontName.Position = new Vector2(_nameposition.x, _nameposition.y + ((Offset * m_CharacterHeight) + (GapBetweenLines * Offset)));
			m_Data[i].FontScore.Position = new Vector2(_scoreposition.x-12, _scoreposition.y + ((Offset * m_CharacterHeight) + (GapBetweenLines * Offset)));

			m_Data[i].FontLevel.Position = new Vector2(_scoreposition.x+165, _scoreposition.y + ((Offset * m_CharacterHeight) + (GapBetweenLines * Offset)));
			
			m_Data[i].Rank.Position = new Vector2(_scoreposition.x+250, _scoreposition.y + ((Offset * m_CharacterHeight) + (GapBetweenLines * Offset)));
			m_Data[i].Rank.Origin = enums._ORIGIN.Center;
			ModifyRankIconViaScore(m_Data[i].Rank, m_Data[i].Score);
			m_Data[i].Rank.Scale = 1.0f;
			Offset++;
		}
	}
	
	/// <summary>
	/// Each entry reads keys suffixed with its list index. A missing key leaves the entry's current
	/// value, so the values set by Create stay in place until something has been saved. The text
	/// and rank icon are then refreshed from the loaded values.
	/// </summary>
	public void Load()
	{
		int i=0;
		foreach(HighScoreData data in m_Data)
		{
			if(PlayerPrefs.HasKey("Name" + i)==true)
				data.Name = PlayerPrefs.GetString("Name" + i);
			
			if(PlayerPrefs.HasKey("Score" + i)==true)
				data.Score  = PlayerPrefs.GetInt("Score" + i);
			
			if(PlayerPrefs.HasKey("Level" + i)==true)
				data.Level  = PlayerPrefs.GetInt("Level" + i);
			
			data.FontScore.Text(data.Score.ToString("00000000"));
			
			// +1 due to list count 
			data.FontLevel.Text((data.Level+1).ToString("00"));
			
			data.FontName.Text(data.Name);
			
			ModifyRankIconViaScore(data.Rank, data.Score);
				
			i++;
		}
	}
	
	/// <summary>
	/// Writes the reset values straight to PlayerPrefs, so the cleared table persists without a
	/// separate Save.
	/// </summary>
	public void Clear()
	{
		int i=0;
		foreach(HighScoreData data in m_Data)
		{
			data.Name = "BelvaZo";
			data.Score = 0;
			data.Level = 0;
			data.FontScore.Text(data.Score.ToString("00000000"));
			data.FontLevel.Text((data.Level+1).ToString("00"));
			data.FontName.Text(data.Name);
			
			PlayerPrefs.SetString("Name" + i, data.Name);
			PlayerPrefs.SetInt("Score" + i, data.Score);
			PlayerPrefs.SetInt("Level" + i, data.Level);
			i++;
		}
		PlayerPrefs.Save();
		UpdateRankImages();
	}
	
	public void Save()
	{
		int i=0;
		foreach(HighScoreData data in m_Data)
		{
			PlayerPrefs.SetString("Name" + i, data.Name);
			PlayerPrefs.SetInt("Score" + i, data.Score);
			PlayerPrefs.SetInt("Level" + i, data.Level);
			i++;
		}
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Copies entries 1 through _to one index down, so entry 0, the lowest, is overwritten. Index
	/// _to keeps its old values until the caller fills it.
	/// </summary>
	private void MoveScoresDown(int _to)
	{
		for(int i=1;i<=_to;i++)
		{
			m_Data[i-1].Score = m_Data[i].Score;
			m_Data[i-1].Name = m_Data[i].Name;
			m_Data[i-1].Level = m_Data[i].Level;
			m_Data[i-1].FontScore.Text(m_Data[i-1].Score.ToString("00000000"));
			m_Data[i-1].FontLevel.Text((m_Data[i-1].Level+1).ToString("00"));
			m_Data[i-1].FontName.Text(m_Data[i-1].Name);
		}
	}
	
	public void Dirty()
	{
		foreach(HighScoreData data in m_Data)
		{
			data.FontScore.Dirty = true;
			data.FontName.Dirty = true;
		}
		Save();
	}
	
	/// <summary>
	/// True only when the score strictly beats the lowest entry, so a tie does not qualify; this
	/// matches InsertScore's first test. The list must not be empty.
	/// </summary>
	public bool IsScoreWithinList(int _score)
	{
		if(_score > m_Data[0].Score)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the new entry's row counted from the top, as Position lays rows out, or -1 when the
	/// score does not beat the lowest entry. A score at or above index 9 takes the top slot and
	/// returns 0. Otherwise the loop finds the first entry at i scoring at least _value, shifts the
	/// entries below it down and puts the new one at i - 1, so a tie ranks below the existing
	/// score. Example with ten entries: a score between those at 3 and 4 finds i = 4, lands at
	/// index 3 and returns 10 - 4 = 6.
	/// </summary>
	public int InsertScore(string _name, int _value, int _level)
	{
		int _position = -1;
		
		if(_value <= m_Data[0].Score)
		{
			// current score is below 1st position in the highscore list
			// do nothing..
			return _position;
		}
		
		if(_value >= m_Data[9].Score)
		{
			MoveScoresDown(9);
			
			m_Data[9].Name = _name;
			m_Data[9].Score = _value;
			m_Data[9].Level = _level;
			
			m_Data[9].FontScore.Text(m_Data[9].Score.ToString("00000000"));
			m_Data[9].FontName.Text(m_Data[9].Name);
			m_Data[9].FontLevel.Text((m_Data[9].Level+1).ToString("00"));
			Dirty();
			
			_position = 0;
			return _position;
		}
		
		for(int i=1;i<m_Data.Count;i++)
		{
			if(_value <= m_Data[i].Score)
			{
				MoveScoresDown(i-1);
				
				m_Data[i-1].Name = _name;
				m_Data[i-1].Score = _value;
				m_Data[i-1].Level = _level;
				m_Data[i-1].FontScore.Text(m_Data[i-1].Score.ToString("00000000"));
				m_Data[i-1].FontName.Text(m_Data[i-1].Name);
				m_Data[i-1].FontLevel.Text((m_Data[i-1].Level+1).ToString("00"));
				Dirty();
				
				_position = m_Data.Count-i;
				return _position;
			}
		}	
		
		return _position;
	}

	/// <summary>
	/// Coordinates assume a 1024 by 768 screen. Each button's touch rectangle is set apart from its
	/// sprite position, so moving a button means changing both.
	/// </summary>
	public void Initialise()
	{
		m_sprBackground.Load("background.png", new Vector2(0,0), enums._ORIGIN.TopLeft);
		m_sprBackground.Size = new Vector2(1024, 768);
		m_sprBackButton.Load("summary/menu.png", new Vector2(1024-443, 768-72), enums._ORIGIN.Center);
		m_hspBackBtn.AddArea(new Rect(521, 663, 113, 66));
		
		m_sprPlayAgainButton.Load("summary/playagain_small.png", new Vector2(1024-273, 768-72), enums._ORIGIN.Center);
		m_hspPlayAgainBtn.AddArea(new Rect(656, 663, 182, 66));
		
		m_Scene.Add(m_sprBackground);
		m_Scene.Add(m_sprBackButton);
		m_Scene.Add(m_sprPlayAgainButton);
	}
	
	/// <summary>
	/// Buttons are only hidden, not removed: their touch areas are still tested, and the flags
	/// below are what block a press. The scene is drawn before the scroll step, so a new offset
	/// shows on the next frame.
	/// </summary>
	public void Render()
	{
		if(EnabledPlayAgainButton==true)
		{
			m_sprPlayAgainButton.Visible = true;
		}
		else
		{
			m_sprPlayAgainButton.Visible = false;	
		}
		
		if(m_DisableBackButton==true)
		{
			m_sprBackButton.Visible = false;
		}
		else
		{
			m_sprBackButton.Visible = true;
		}
		
		m_Scene.Render();
		
		Game_Controller.CTouch pTouch = null;
		
		for(int i=0;i<Game.m_pInstance.GameController.HowManyTouches();i++)
		{
			pTouch = Game.m_pInstance.GameController.TouchData(i);
			
			if(m_hspBackBtn.Check(pTouch.m_vPosition.x,pTouch.m_vPosition.y,true)==true)
			{
				if(m_DisableBackButton==false && m_Moving==false)
					Game.m_pInstance.Title.State = Game_Title._TITLESTATE.Menu;
			}
			
			if(m_hspPlayAgainBtn.Check(pTouch.m_vPosition.x,pTouch.m_vPosition.y,true)==true)
			{
				// Play again zeroes the stored resume level, score and lives and sets the start
				// level to 0 before the main game loads.
				if(m_DisableBackButton==false && m_Moving==false && m_EnabledPlayAgainButton==true)
				{
					Game.m_pInstance.State = Game._STATE.LoadMainGame;
					PlayerPrefs.SetInt("ResumeLevel", 0);
					PlayerPrefs.SetInt("ResumeScore", 0);
					PlayerPrefs.SetInt("ResumeLives", 0);
					PlayerPrefs.Save();
					Game.m_pInstance.MainGame.GameDetails.StartLevel = 0;
				}
			}
		}
		
		// Once the offset reaches -MoveToOffset it is clamped there and Moving is cleared; until
		// then, presses on either button are ignored.
		if(Moving==true)
		{
			m_MovementOffset -= (Game.m_pInstance.FrameTick * m_ScrollSpeed);
			
			if(m_MovementOffset <= -m_MoveToOffset)
			{
				m_MovementOffset = -m_MoveToOffset;
				Moving = false;
			}
		}

		Vector2 vMove = new Vector2(0, m_MovementOffset);		
		m_Scene.Position = vMove;
	}
	
	public void UpdateRankImages()
	{
		foreach(HighScoreData data in m_Data)
		{
			ModifyRankIconViaScore(data.Rank, data.Score);
		}
	}
	
	/// <summary>
	/// Picks the icon by score band, with the lower bound inclusive: 4999 loads the corporal icon
	/// and 5000 the sergeant. Negative scores match no band and load nothing. Any score under 500
	/// also hides the sprite.
	/// </summary>
	private void ModifyRankIconViaScore(Sprite _sprite, int _score)
	{
		if(_score >= 0 && _score < 2000)
		{
			_sprite.Load("highscore/highscore_lancecorporal.png");
		}
		else
		if(_score >= 2000 && _score < 5000)
		{
			_sprite.Load("highscore/highscore_corporal.png");
		}
		else
		if(_score >= 5000 && _score < 10000)
		{
			_sprite.Load("highscore/highscore_sergeant.png");
		}
		else
		if(_score >= 10000 && _score < 20000)
		{
			_sprite.Load("highscore/highscore_staffsergeant.png");
		}
		else
		if(_score >= 20000 && _score < 45000)
		{
			_sprite.Load("highscore/highscore_2ndliutenant.png");
		}
		else
		if(_score >= 45000 && _score < 70000)
		{
			_sprite.Load("highscore/highscore_liutenant.png");
		}
		else
		if(_score >= 70000 && _score < 100000)
		{
			_sprite.Load("highscore/highscore_captain.png");
		}
		else
		if(_score >= 100000)
		{
			_sprite.Load("highscore/highscore_brigadier.png");
		}
		
		if(_score < 500)
		{
			_sprite.Visible = false;
		}
	}
	
	/// <summary>
	/// Ids 3 to 10 set how far and how fast the table scrolls; for example, 5 scrolls 180 at speed
	/// 75. Any other id keeps the previous distance and speed. The offset restarts at 0 on each
	/// call.
	/// </summary>
	public void ScrollScoresUp(int _id)
	{
		Moving = true;
		
		if(_id == 3)
		{
			m_MoveToOffset = 70;
			m_ScrollSpeed = 25;
		}
		else
		if(_id == 4)
		{
			m_MoveToOffset = 120;
			m_ScrollSpeed = 50;
		}
		else
		if(_id == 5)
		{
			m_MoveToOffset = 180;
			m_ScrollSpeed = 75;
		}
		else
		if(_id == 6)
		{
			m_MoveToOffset = 230;
			m_ScrollSpeed = 85;
		}
		else
		if(_id == 7)
		{
			m_MoveToOffset = 290;
			m_ScrollSpeed = 100;
		}
		else
		if(_id == 8)
		{
			m_MoveToOffset = 350;
			m_ScrollSpeed = 120;
		}
		else
		if(_id == 9)
		{
			m_MoveToOffset = 395;
			m_ScrollSpeed = 140;
		}
		else
		if(_id == 10)
		{
			m_MoveToOffset = 440;
			m_ScrollSpeed = 160;
		}
		m_MovementOffset = 0.0f;
	}
	
	/// <summary>
	/// Snaps the scene back to its origin at once instead of waiting for the next Render.
	/// </summary>
	public void ScrollScoresDown()
	{
		m_MovementOffset = 0.0f;
		m_MoveToOffset = 0.0f;
		Moving = false;
		
		m_Scene.Position = new Vector2(0, 0);
	}

}
