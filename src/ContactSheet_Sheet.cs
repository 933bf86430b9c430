/*
 * Holds one atlas texture and the images cut from it, filled from one sheet node of the
 * contact-sheet XML and searched by hash or by name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ContactSheet_Sheet
{
	private Texture2D m_pTexture;

	private int m_iImageCount;

	private Vector2 m_vSize = new Vector2(0f, 0f);

	private float m_fPercentUsed;

	private string m_cFilename = string.Empty;

	private List<ContactSheet_Image> m_pImages = new List<ContactSheet_Image>();

	public Texture2D Texture
	{
		get
		{
			return this.m_pTexture;
		}
	}

	public int ImageCount
	{
		get
		{
			return this.m_iImageCount;
		}
		set
		{
			this.m_iImageCount = value;
		}
	}

	public float PercentUsed
	{
		get
		{
			return this.m_fPercentUsed;
		}
		set
		{
			this.m_fPercentUsed = value;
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

	/// <summary>
	/// A missing Filename or Size attribute leaves the earlier value in place; the texture path is
	/// the folder argument, a '/', then the filename.
	/// </summary>
	public void LoadImages(XmlNode _node, string _folderadditon)
	{
		if (_node.Attributes["Filename"] != null)
		{
			this.Filename = _node.Attributes["Filename"].InnerText;
			this.m_pTexture = Resources.Load(_folderadditon + "/" + this.Filename) as Texture2D;
		}
		if (_node.Attributes["Size"] != null)
		{
			this.Size = Util.Parse2(_node.Attributes["Size"].InnerText);
		}
		Logging.m_pInstance.Message("Image: " + this.Filename + " [ Count: " + _node.ChildNodes.Count.ToString() + " ] [ Size: " + this.Size.ToString() + " ]");
		// Every child node becomes an image and gets a back reference to this sheet, through which
		// fonts reach the texture.
		for (int i = 0; i < _node.ChildNodes.Count; i++)
		{
			ContactSheet_Image contactSheet_Image = new ContactSheet_Image();
			contactSheet_Image.Load(_node.ChildNodes[i]);
			contactSheet_Image.Sheet = this;
			this.m_pImages.Add(contactSheet_Image);
		}
	}

	/// <summary>
	/// Returns the first image whose hash equals the argument, or null.
	/// </summary>
	public ContactSheet_Image Find(long hash)
	{
		foreach (ContactSheet_Image current in this.m_pImages)
		{
			if (current.HashCode == hash)
			{
				return current;
			}
		}
		return null;
	}

	public ContactSheet_Image FindViaName(string filename)
	{
		foreach (ContactSheet_Image current in this.m_pImages)
		{
			// The substring test plus equal lengths amounts to a case-insensitive whole-name
			// match: 'Hero.png' matches 'hero.PNG' but not 'ahero.png'.
			if (current.Filename.IndexOf(filename, StringComparison.OrdinalIgnoreCase) != -1 && current.Filename.Length == filename.Length)
			{
				return current;
			}
		}
		return null;
	}
}
