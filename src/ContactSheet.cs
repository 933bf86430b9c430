/*
 * Loads texture atlas descriptions from XML text assets and looks up sub-images by name.
 * Util_ContactSheet.Load reads a Settings root whose first child gives a sheet count and a base
 * folder and holds one node per sheet. Each sheet node becomes a ContactSheet_Sheet, which loads
 * its texture and its images. ContactSheet_Image parses one image node, turning its UV corners
 * into a Rect and hashing its filename. Repeated Load calls append sheets, and Image searches them
 * in load order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class Util_ContactSheet
{
	private class DocumentData
	{
		public XmlDocument m_pDocument;

		public XmlNode m_pRoot;
	}

	private int m_iSheetCount;

	/// <summary>
	/// One entry per Load call, keeping each parsed document.
	/// </summary>
	private List<DocumentData> m_Documents = new List<DocumentData>();

	private List<ContactSheet_Sheet> m_pSheet = new List<ContactSheet_Sheet>();

	private string m_cBaseFolder = string.Empty;

	public int SheetCount
	{
		get
		{
			return this.m_iSheetCount;
		}
		set
		{
			this.m_iSheetCount = value;
		}
	}

	public string BaseFolder
	{
		get
		{
			return this.m_cBaseFolder;
		}
		set
		{
			this.m_cBaseFolder = value;
		}
	}

	public void Load(string filename, string _basefolder = "")
	{
		Logging.m_pInstance.Message("Loading Contact Sheet Data: " + filename);
		TextAsset textAsset = (TextAsset)Resources.Load(filename, typeof(TextAsset));
		MemoryStream memoryStream = new MemoryStream(textAsset.bytes);
		XmlTextReader reader = new XmlTextReader(memoryStream);
		DocumentData documentData = new DocumentData();
		documentData.m_pDocument = new XmlDocument();
		documentData.m_pDocument.Load(reader);
		this.m_Documents.Add(documentData);
		documentData.m_pRoot = documentData.m_pDocument.SelectSingleNode("Settings");
		XmlNode xmlNode = documentData.m_pRoot.ChildNodes[0];
		// Count must not exceed the number of sheet nodes under this child, because each index
		// below Count is read.
		this.SheetCount = int.Parse(xmlNode.Attributes["Count"].InnerText);
		Logging.m_pInstance.Message("Sheet Count: " + this.SheetCount);
		this.BaseFolder = xmlNode.Attributes["BaseFolder"].InnerText;
		Logging.m_pInstance.Message("BaseFolder: " + this.BaseFolder);
		// SheetCount is overwritten by each Load, while sheets from earlier loads stay in the list
		// and remain searchable.
		for (int i = 0; i < this.SheetCount; i++)
		{
			ContactSheet_Sheet contactSheet_Sheet = new ContactSheet_Sheet();
			contactSheet_Sheet.LoadImages(xmlNode.ChildNodes[i], _basefolder);
			this.m_pSheet.Add(contactSheet_Sheet);
		}
	}

	/// <summary>
	/// Returns the first image, across all sheets in load order, whose name matches
	/// case-insensitively; null when none does.
	/// </summary>
	public ContactSheet_Image Image(string filename)
	{
		ContactSheet_Image contactSheet_Image = null;
		foreach (ContactSheet_Sheet current in this.m_pSheet)
		{
			contactSheet_Image = current.FindViaName(filename);
			if (contactSheet_Image != null)
			{
				return contactSheet_Image;
			}
		}
		return null;
	}
}
public class ContactSheet_Image
{
	/// <summary>
	/// Filled by Util.Hash from the filename after leading slashes are removed.
	/// </summary>
	private long m_HashCode;

	private string m_cFilename = string.Empty;

	private Vector2 m_vSize = new Vector2(0f, 0f);

	private Vector2 m_vTrimSize = new Vector2(0f, 0f);

	private Vector4 m_vTrimPosition = new Vector4(0f, 0f, 0f, 0f);

	private int m_iRotated;

	private Vector2 m_vPosition = new Vector2(0f, 0f);

	private Rect m_vUV = new Rect(0f, 0f, 0f, 0f);

	private ContactSheet_Sheet m_pContactSheet;

	public long HashCode
	{
		get
		{
			return this.m_HashCode;
		}
		set
		{
			this.m_HashCode = value;
		}
	}

	public string Filename
	{
		get
		{
			return this.m_cFilename;
		}
		set
		{
			this.m_cFilename = value;
		}
	}

	public Vector2 Size
	{
		get
		{
			return this.m_vSize;
		}
		set
		{
			this.m_vSize = value;
		}
	}

	public Vector2 TrimSize
	{
		get
		{
			return this.m_vTrimSize;
		}
		set
		{
			this.m_vTrimSize = value;
		}
	}

	public Vector4 TrimPosition
	{
		get
		{
			return this.m_vTrimPosition;
		}
		set
		{
			this.m_vTrimPosition = value;
		}
	}

	public int Rotated
	{
		get
		{
			return this.m_iRotated;
		}
		set
		{
			this.m_iRotated = value;
		}
	}

	public Vector2 Position
	{
		get
		{
			return this.m_vPosition;
		}
		set
		{
			this.m_vPosition = value;
		}
	}

	public Rect UV
	{
		get
		{
			return this.m_vUV;
		}
		set
		{
			this.m_vUV = value;
		}
	}

	public ContactSheet_Sheet Sheet
	{
		get
		{
			return this.m_pContactSheet;
		}
		set
		{
			this.m_pContactSheet = value;
		}
	}

	public void Load(XmlNode _node)
	{
		this.Filename = this.Filename.TrimStart('/');
		this.Filename = _node.Attributes["Filename"].InnerText;
		this.Size = Util.Parse2(_node.Attributes["Size"].InnerText);
		this.TrimSize = Util.Parse2(_node.Attributes["TrimSize"].InnerText);
		this.TrimPosition = Util.Parse4(_node.Attributes["TrimPos"].InnerText);
		this.Rotated = int.Parse(_node.Attributes["Rotated"].InnerText);
		this.Position = Util.Parse2(_node.Attributes["Position"].InnerText);
		// UV holds two corners (x0, y0, x1, y1); the rect flips the vertical axis so its bottom
		// edge is 1 − y1. Example: (0.1, 0.2, 0.3, 0.5) gives x 0.1, y 0.5, width 0.2, height 0.3.
		Vector4 vector = Util.Parse4(_node.Attributes["UV"].InnerText);
		float height = vector.w - vector.y;
		this.UV = new Rect(vector.x, 1f - vector.y - height, vector.z - vector.x, height);
		// Trimmed before hashing, so lookups by name or hash must use the name without a leading
		// '/'.
		this.Filename = this.Filename.TrimStart('/');
		Util.Hash(this.Filename, ref this.m_HashCode);
	}
}
