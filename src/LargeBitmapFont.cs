/*
 * Draws a string as a row of sprites, one for each character that has a glyph entry. Glyphs come
 * either from a fixed digit strip set up by Initialise or from contact-sheet images listed in XML
 * by InitialiseFromXml, which needs Game's contact sheet loaded first. Text, or Render while
 * dirty, calls ProcessString to rebuild the sprites at a fixed advance from Position plus
 * OffsetPosition, shifted by the alignment offset. UpdatePosition moves the existing sprites
 * without rebuilding them. When the font texture is null, each glyph draws from its own sheet
 * texture and is sized to its trimmed image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class LargeBitmapFont : Baseitem
{
	public enum _Alignment
	{
		LEFT,
		CENTER,
		RIGHT
	}

	/// <summary>
	/// Maps a character code to a UV rect and, for sheet glyphs, to the sheet image and texture it
	/// comes from.
	/// </summary>
	public class Letter
	{
		private Rect m_UV;

		private Texture2D m_pFont;

		private ContactSheet_Image m_SheetImage;

		private int m_Code = -1;

		public int Code
		{
			get
			{
				return this.m_Code;
			}
			set
			{
				this.m_Code = value;
			}
		}

		public Rect UV
		{
			get
			{
				return this.m_UV;
			}
			set
			{
				this.m_UV = value;
			}
		}

		public Texture2D FontGraphic
		{
			get
			{
				return this.m_pFont;
			}
			set
			{
				this.m_pFont = value;
			}
		}

		public ContactSheet_Image SheetImage
		{
			get
			{
				return this.m_SheetImage;
			}
			set
			{
				this.m_SheetImage = value;
			}
		}

		public Letter(int _code, Rect _uv)
		{
			this.m_Code = _code;
			this.m_UV = _uv;
		}
	}

	public class Character
	{
		private Sprite m_Graphic;

		public Sprite Graphic
		{
			get
			{
				return this.m_Graphic;
			}
			set
			{
				this.m_Graphic = value;
			}
		}

		/// <summary>
		/// Forwards to the sprite, so Graphic must be set before Position is used.
		/// </summary>
		public Vector2 Position
		{
			get
			{
				return this.m_Graphic.Position;
			}
			set
			{
				this.m_Graphic.Position = value;
			}
		}
	}

	private Texture2D m_pFont;

	private string m_Text = string.Empty;

	private float m_Padding;

	private float m_Width = 32f;

	private float m_Height = 32f;

	private float m_ScaleWidth = 1f;

	private float m_ScaleHeight = 1f;

	/// <summary>
	/// Glyph table searched linearly by FindLetter; Reference shares this list between fonts.
	/// </summary>
	private List<Letter> m_pUVData = new List<Letter>();

	public _Alignment m_Alignment;

	private List<Character> m_StringGraphics = new List<Character>();

	/// <summary>
	/// Shift used by the last ProcessString, kept so UpdatePosition places letters the same way.
	/// </summary>
	private float m_AlignmentOffset;

	public Texture2D FontTexture
	{
		get
		{
			return this.m_pFont;
		}
	}

	public string TextString
	{
		get
		{
			return this.m_Text;
		}
		set
		{
			this.m_Text = value;
		}
	}

	public float DefaultLetterWidth
	{
		get
		{
			return this.m_Width;
		}
		set
		{
			this.m_Width = value;
		}
	}

	public float DefaultLetterHeight
	{
		get
		{
			return this.m_Height;
		}
		set
		{
			this.m_Height = value;
		}
	}

	public float Padding
	{
		get
		{
			return this.m_Padding;
		}
		set
		{
			this.m_Padding = value;
		}
	}

	public _Alignment Alignment
	{
		get
		{
			return this.m_Alignment;
		}
		set
		{
			this.m_Alignment = value;
		}
	}

	public float ScaleWidth
	{
		get
		{
			return this.m_ScaleWidth;
		}
		set
		{
			this.m_ScaleWidth = value;
		}
	}

	public float ScaleHeight
	{
		get
		{
			return this.m_ScaleHeight;
		}
		set
		{
			this.m_ScaleHeight = value;
		}
	}

	public List<Letter> LetterData
	{
		get
		{
			return this.m_pUVData;
		}
		set
		{
			this.m_pUVData = value;
		}
	}

	public void Initialise(string _resource)
	{
		// Each digit takes a 1/16-wide, full-height strip of the texture at x = digit × 0.0625;
		// for example '5' starts at 0.3125.
		this.m_pUVData.Add(new Letter(Convert.ToInt32('0'), new Rect(0f, 0f, 0.0625f, 1f)));
		this.m_pUVData.Add(new Letter(Convert.ToInt32('1'), new Rect(0.0625f, 0f, 0.0625f, 1f)));
		this.m_pUVData.Add(new Letter(Convert.ToInt32('2'), new Rect(0.125f, 0f, 0.0625f, 1f)));
		this.m_pUVData.Add(new Letter(Convert.ToInt32('3'), new Rect(0.1875f, 0f, 0.0625f, 1f)));
		this.m_pUVData.Add(new Letter(Convert.ToInt32('4'), new Rect(0.25f, 0f, 0.0625f, 1f)));
		this.m_pUVData.Add(new Letter(Convert.ToInt32('5'), new Rect(0.3125f, 0f, 0.0625f, 1f)));
		this.m_pUVData.Add(new Letter(Convert.ToInt32('6'), new Rect(0.375f, 0f, 0.0625f, 1f)));
		this.m_pUVData.Add(new Letter(Convert.ToInt32('7'), new Rect(0.4375f, 0f, 0.0625f, 1f)));
		this.m_pUVData.Add(new Letter(Convert.ToInt32('8'), new Rect(0.5f, 0f, 0.0625f, 1f)));
		this.m_pUVData.Add(new Letter(Convert.ToInt32('9'), new Rect(0.5625f, 0f, 0.0625f, 1f)));
		// A missing texture is only logged; the digit entries have already been added.
		this.m_pFont = Resources.Load(_resource, typeof(Texture2D)) as Texture2D;
		if (this.m_pFont == null)
		{
			Game.m_pInstance.Log.Message("Missing Font Graphic: " + _resource);
		}
	}

	public void InitialiseFromXml(string _resource)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(_resource, typeof(TextAsset));
		MemoryStream memoryStream = new MemoryStream(textAsset.bytes);
		XmlTextReader reader = new XmlTextReader(memoryStream);
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(reader);
		XmlNode settingsNode = xmlDocument.SelectSingleNode("Settings");
		XmlNode textureNode = settingsNode.SelectSingleNode("Texture");
		// The Texture element must exist and its texture must load; otherwise the method returns
		// before any glyph is read.
		if (textureNode != null)
		{
			string textureResource = textureNode.Attributes["resource"].Value;
			this.m_pFont = Resources.Load(textureResource, typeof(Texture2D)) as Texture2D;
			if (this.m_pFont == null)
			{
				Game.m_pInstance.Log.Message("Missing Font Graphic: " + textureNode.Attributes["resource"].Value);
				return;
			}
		}
		else
		{
			Game.m_pInstance.Log.Message("Missing Texture Child Attribute Graphic: " + _resource);
			return;
		}
		XmlNode dataNode = settingsNode.SelectSingleNode("Data");
		string symbol = string.Empty;
		string filename = string.Empty;
		ContactSheet_Image contactSheet_Image = null;
		foreach (XmlNode current in dataNode)
		{
			int code = -1;
			symbol = current.Attributes["symbol"].Value;
			// A symbol containing ^and maps to '&'; any other symbol uses its first character, so
			// an empty symbol throws.
			if (symbol.IndexOf("^and") != -1)
			{
				code = Convert.ToInt32('&');
			}
			else
			{
				code = Convert.ToInt32(symbol[0]);
			}
			contactSheet_Image = null;
			if (current.Attributes["filename"] != null)
			{
				filename = current.Attributes["filename"].Value;
				if (filename != string.Empty)
				{
					// Sheet images are looked up with ".png" appended; entries with no filename or
					// no matching image are skipped without a message.
					contactSheet_Image = Game.m_pInstance.ContactSheet.Image(filename + ".png");
				}
			}
			if (contactSheet_Image != null)
			{
				Letter letter = new Letter(code, contactSheet_Image.UV);
				letter.SheetImage = contactSheet_Image;
				letter.FontGraphic = contactSheet_Image.Sheet.Texture;
				this.m_pUVData.Add(letter);
			}
		}
		reader.Close();
		memoryStream.Close();
		// Clearing the font texture makes ProcessString use each glyph's own sheet texture and
		// trimmed size.
		this.m_pFont = null;
	}

	/// <summary>
	/// Copies the settings and shares the glyph list by reference, so AddCharacter on either font
	/// changes both. Position and built sprites are not copied, and Dirty makes the next Render
	/// rebuild.
	/// </summary>
	public void Reference(LargeBitmapFont _font)
	{
		this.m_pFont = _font.FontTexture;
		this.DefaultLetterWidth = _font.DefaultLetterWidth;
		this.DefaultLetterHeight = _font.DefaultLetterHeight;
		this.Padding = _font.Padding;
		this.TextString = _font.TextString;
		this.Alignment = _font.Alignment;
		this.LetterData = _font.LetterData;
		this.ScaleWidth = _font.ScaleWidth;
		this.ScaleHeight = _font.ScaleHeight;
		this.Dirty = true;
	}

	public void AddCharacter(int _code, Rect _rect)
	{
		this.m_pUVData.Add(new Letter(_code, _rect));
	}

	/// <summary>
	/// Returns the first glyph with the code, so a code added twice keeps its earlier entry.
	/// </summary>
	private Letter FindLetter(int _code)
	{
		foreach (Letter current in this.m_pUVData)
		{
			if (current.Code == _code)
			{
				return current;
			}
		}
		return null;
	}

	/// <summary>
	/// Positions use the string index i, not the sprite index, so a character with no glyph still
	/// leaves a gap; graphicIndex walks the sprites in the order ProcessString added them.
	/// </summary>
	public void UpdatePosition()
	{
		int graphicIndex = 0;
		for (int i = 0; i < this.TextString.Length; i++)
		{
			if (graphicIndex < this.m_StringGraphics.Count && this.FindLetter(this.TextString[i]) != null)
			{
				Vector2 position = this.Position + this.OffsetPosition;
				position.x += this.DefaultLetterWidth * this.Scale * i + this.Padding * i - this.Padding - this.m_AlignmentOffset;
				this.m_StringGraphics[graphicIndex].Graphic.Position = position;
				this.m_StringGraphics[graphicIndex].Position = position;
				graphicIndex++;
			}
		}
	}

	private void ProcessString()
	{
		this.m_StringGraphics.Clear();
		Letter letter = null;
		// Full string advance: for width 32, Scale 1, Padding 2 and two letters this is 32·2 + 2·2
		// = 68. LEFT then uses 0, CENTER 34 and RIGHT the full 68.
		float alignmentOffset = this.DefaultLetterWidth * this.Scale * this.TextString.Length + this.Padding * this.TextString.Length;
		if (this.m_Alignment == _Alignment.LEFT)
		{
			alignmentOffset = 0f;
		}
		else if (this.m_Alignment == _Alignment.CENTER)
		{
			alignmentOffset *= 0.5f;
		}
		else if (this.m_Alignment == _Alignment.RIGHT)
		{
		}
		this.m_AlignmentOffset = alignmentOffset;
		for (int i = 0; i < this.TextString.Length; i++)
		{
			Character character = new Character();
			character.Graphic = new Sprite();
			Vector2 position = this.Position + this.OffsetPosition;
			// Letter i sits i advances along, minus one padding and the alignment offset; with the
			// CENTER numbers above, letter 0 lands at x − 36 and letter 1 at x − 2.
			position.x += this.DefaultLetterWidth * this.Scale * i + this.Padding * i - this.Padding - alignmentOffset;
			character.Position = position;
			// A character without a glyph gets a sprite that is then dropped, so m_StringGraphics
			// can be shorter than the text.
			letter = this.FindLetter(this.TextString[i]);
			if (letter != null)
			{
				float width = this.DefaultLetterWidth;
				float height = this.DefaultLetterHeight;
				if (this.m_pFont == null)
				{
					character.Graphic.TextureReference(letter.FontGraphic);
					// In sheet mode each dimension takes the smaller of the default size and the
					// trimmed image size.
					if (letter.SheetImage.TrimSize.x <= width)
					{
						width = letter.SheetImage.TrimSize.x;
					}
					if (letter.SheetImage.TrimSize.y <= height)
					{
						height = letter.SheetImage.TrimSize.y;
					}
				}
				else
				{
					character.Graphic.TextureReference(this.m_pFont);
				}
				// ScaleWidth and ScaleHeight stretch the sprite's size; Scale is passed to the
				// sprite separately and also sets the advance between letters.
				character.Graphic.Size = new Vector2(width * this.ScaleWidth, height * this.ScaleHeight);
				character.Graphic.Scale = this.Scale;
				character.Graphic.UV = letter.UV;
				this.m_StringGraphics.Add(character);
			}
		}
	}

	public void Text(string _text)
	{
		// Rebuilds immediately and leaves the Dirty flag as it was.
		this.TextString = _text;
		if (this.TextString.Length >= 0)
		{
			this.ProcessString();
		}
	}

	public override void Render()
	{
		// ProcessAnims marks the item dirty on every frame while any animation is queued, so an
		// animated font rebuilds all its sprites each frame unless IgnoreDirtyFlag is set.
		if (this.Dirty && !this.IgnoreDirtyFlag)
		{
			this.ProcessString();
			this.Dirty = false;
		}
		foreach (Character current in this.m_StringGraphics)
		{
			current.Graphic.Render();
		}
	}
}
