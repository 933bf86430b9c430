/*
 * Loads game configuration from XML text assets in Resources and keeps it in lists of moles, level
 * layouts, texture packs and levels that callers read by index. Scan reads one named asset for the
 * mole definitions, layouts and texture packs, then calls ScanForLevelData, which reads the asset
 * "leveldata0" for each level's timings and mole mix. The nested classes are plain property
 * holders that these two parsers fill. Both parsers reuse the same document and root fields. Every
 * list is appended to and never cleared, so each call to Scan adds to what earlier calls loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.IO;
using Extensions;


public class Game_Data
{
	/// <summary>
	/// A graphic name paired with a 2D offset, taken from one child of a mole's Resources element.
	/// </summary>
	public class Resource
	{
		private string		m_Graphic = string.Empty;
		private Vector2		m_Offset = new Vector2(0.0f, 0.0f);
		
		public Resource(){}
		
		public string Graphic
		{
			get{return m_Graphic;}
			set{m_Graphic = value;}
		}
		
		public Vector2 Offset
		{
			get{return m_Offset;}
			set{m_Offset = value;}
		}
	}
	/// <summary>
	/// All four parts are created up front so Scan can set their Graphic and Offset directly
	/// without allocating them first.
	/// </summary>
	public class MoleResource
	{
		private Resource 	m_Pouch = new Resource();
		private Resource 	m_Hat = new Resource();
		private Resource 	m_FaceNormal = new Resource();
		private Resource 	m_FaceHit = new Resource();
		
		public MoleResource(){}
		
		public Resource Pouch
		{
			get{return m_Pouch;}
			set{m_Pouch = value;}
		}
		
		public Resource Hat
		{
			get{return m_Hat;}
			set{m_Hat = value;}
		}
		
		public Resource FaceNormal
		{
			get{return m_FaceNormal;}
			set{m_FaceNormal = value;}
		}
		
		public Resource FaceHit
		{
			get{return m_FaceHit;}
			set{m_FaceHit = value;}
		}
	}
	/// <summary>
	/// One entry under the MoleData element. Scan reads every numeric field from a required
	/// attribute, so the default DisplayTime of 5 is replaced whenever Scan builds the mole.
	/// </summary>
	public class Mole
	{
		private string		m_Name = string.Empty;
		private int			m_Points;
		private int			m_HitPoints;
		private int			m_HitTime;
		private int			m_MissedTime;
		private MoleResource	m_Resource = new MoleResource();
		private int			m_DisplayTime = 5;
		
		public Mole(){}
		public string Name
		{
			get{return m_Name;}
			set{m_Name=value;}
		}
		
		public MoleResource Resource
		{
			get{return m_Resource;}
			set{m_Resource=value;}
		}
		public int Points
		{
			get{return m_Points;}
			set{m_Points=value;}
		}
		
		public int HitPoints
		{
			get{return m_HitPoints;}
			set{m_HitPoints=value;}
		}
		
		public int HitTime
		{
			get{return m_HitTime;}
			set{m_HitTime=value;}
		}
		public int MissedTime
		{
			get{return m_MissedTime;}
			set{m_MissedTime=value;}
		}
		
		public int DisplayTime
		{
			get{return m_DisplayTime;}
			set{m_DisplayTime=value;}
		}
	}
	public class LayoutItem
	{
		private string		m_Resource = string.Empty;
		private Vector2		m_Position = new Vector2();
		private double		m_Scale = 1.0f;
		private string		m_Stage = string.Empty;
		
		public LayoutItem(){}
		public string Resource
		{
			get{return m_Resource;}
			set{m_Resource = value;}
		}
		
		public Vector2 Position
		{
			get{return m_Position;}
			set{m_Position = value;}
		}
		
		public double Scale
		{
			get{return m_Scale;} 
			set{m_Scale = value;}
		}
		
		public string Stage
		{
			get{return m_Stage; }
			set{m_Stage = value;}
		}
	}
	/// <summary>
	/// Items is exposed without a setter, so callers fill the list that was created here rather
	/// than replacing it.
	/// </summary>
	public class LevelLayout
	{
		private int 		m_ID;
		private int			m_Difficulty = 0;
		private string		m_Name = string.Empty;
		private List<LayoutItem>	m_Items = new List<LayoutItem>();
		
		public LevelLayout(){}
		
		public int ID
		{
			get{return m_ID;}
			set{m_ID=value;}
		}
		public int Difficulty
		{
			get{return m_Difficulty;}
			set{m_Difficulty=value;}
		}
		public string Name
		{
			get{return m_Name;}
			set{m_Name=value;}
		}
		public List<LayoutItem> Items 
		{
			get{return m_Items;}
		}
		
	}
	/// <summary>
	/// Built by ScanForLevelData from one child of the Levels element. Timings keeps its default
	/// LevelTimings when the level has no Timings element.
	/// </summary>
	public class LevelData
	{
		private string		m_Name = string.Empty;
		private int			m_LayoutID;
        private int			m_Stage;
		private List<int>		m_LevelIDAllowed = new List<int>();
		private List<LevelMoleData>	m_PercentageMoleData = new List<LevelMoleData>();
		private LevelTimings	m_Timings = new LevelTimings();
		
		public LevelData(){}
		
		public string Name
		{
			get{return m_Name;}
			set{m_Name=value;}
		}
		
		public int LayoutID
		{
			get{return m_LayoutID;}
			set{m_LayoutID=value;}
		}
		
		public int Stage
		{
			get{return m_Stage;}
			set{m_Stage=value;}
		}
		
		public List<int> LevelIDAllowed
		{
			get{return m_LevelIDAllowed;}
		}
		
		public List<LevelMoleData> PercentageMoleData
		{
			get{return m_PercentageMoleData;}
		}
		
		public LevelTimings Timings
		{
			get{return m_Timings;}
			set{m_Timings=value;}
		}
	}
	public class LevelMoleData
	{
		private string	m_Name = string.Empty;
		private float	m_Percentage;
		
		public LevelMoleData(){}
		
		public string Name
		{
			get{return m_Name;}
			set{m_Name=value;}
		}
		
		public float Percentage
		{
			get{return m_Percentage;}
			set{m_Percentage=value;}
		}
	}
	/// <summary>
	/// The two Timing fields start out null and are only created when a Mole element appears under
	/// Timings, so readers must allow for null.
	/// </summary>
	public class LevelTimings
	{
		public class Timing
		{
			private float m_Value;
			private float m_MinimumValue;
			
			public Timing(){}
			
			public float Value
			{
				get{return m_Value;}
				set{m_Value=value;}
			}
			
			public float MinimumValue
			{
				get{return m_MinimumValue;}
				set{m_MinimumValue=value;}
			}
		}

		private float	m_StartTime = 0.0f;
		private float	m_MaxStartTime = 0.0f;
		private float	m_PercentageNeeded = 100.0f;
		private float	m_WhiteFlagPercentage = 0;
		private int	m_FrenzyWaves = 0;
		private float	m_StartSpeed = 0.0f;
		private Timing	m_StartTimeBetweenMoles;
		private Timing	m_StartTimeMoleStaysFor;
		private Vector4	m_MultiplePercentages = new Vector4(0,0,0,0);
		
		public LevelTimings(){}
		
		public float StartTime
		{
			get{return m_StartTime;}
			set{m_StartTime=value;}
		}
		
		public float MaxStartTime
		{
			get{return m_MaxStartTime;}
			set{m_MaxStartTime=value;}
		}
		
		public float PercentageNeeded
		{
			get{return m_PercentageNeeded;}
			set{m_PercentageNeeded=value;}
		}
		
		public float WhiteFlagPercentage
		{
			get{return m_WhiteFlagPercentage;}
			set{m_WhiteFlagPercentage=value;}
		}
		
		public int FrenzyWaves
		{
			get{return m_FrenzyWaves;}
			set{m_FrenzyWaves=value;}
		}
		
		public float StartSpeed
		{
			get{return m_StartSpeed;}
			set{m_StartSpeed=value;}
		}
		
		public Timing StartTimeBetweenMoles
		{
			get{return m_StartTimeBetweenMoles;}
			set{m_StartTimeBetweenMoles=value;}
		}
		
		public Timing StartTimeMoleStaysFor
		{
			get{return m_StartTimeMoleStaysFor;}
			set{m_StartTimeMoleStaysFor=value;}
		}
		
		public Vector4 MultiplePercentages
		{
			get{return m_MultiplePercentages;}
			set{m_MultiplePercentages=value;}
		}
	}
	public class TexturePackData
	{
		private string		m_Type = string.Empty;
		private string		m_Filename = string.Empty;
		private Vector2		m_Position = new Vector2(0.0f, 0.0f);
		private Vector2		m_Size = new Vector2(-1.0f, -1.0f);
		
		public TexturePackData(){}
		
		public string Type
		{
			get{return m_Type;}
			set{m_Type = value;}
		}
		
		public string Filename
		{
			get{return m_Filename;}
			set{m_Filename = value;}
		}
		
		public Vector2 Position
		{
			get{return m_Position;}
			set{m_Position = value;}
		}
		
		public Vector2 Size
		{
			get{return m_Size;}
			set{m_Size = value;}
		}
	}
	public class TexturePack
	{
		private List<TexturePackData>	m_Data = new List<TexturePackData>();
		
		public TexturePack(){}
		
		public List<TexturePackData> Data
		{
			get{return m_Data;}
		}
		
		/// <summary>
		/// Returns the first entry, in load order, whose Type contains _type as a case-insensitive
		/// substring, or null if none does. For example, "forest" matches a Type of "ForestNight",
		/// and an earlier entry wins over a later one.
		/// </summary>
		public TexturePackData FindScenaryType(string _type)
		{
			foreach(TexturePackData item in m_Data)
			{
				if(item.Type.IndexOf(_type, StringComparison.OrdinalIgnoreCase) > -1)
				{
					return item;
				}
			}
			return null;
		}
	}
	
	
	private XmlDocument						m_pDocument;
	private XmlNode							m_pRoot;
	
	private List<Mole>						m_MoleData =  new List<Mole>();
	private List<LevelLayout>				m_LevelLayout = new List<LevelLayout>();
	
	private List<TexturePack>				m_TexturePackList = new List<TexturePack>();
	// game levels data
	private List<LevelData>					m_LevelData = new List<LevelData>();

	public List<Mole> MoleList
	{
		get { return m_MoleData; }
	}
	
	public List<TexturePack> TexturePackList
	{
		get{return m_TexturePackList;}
	}
	
	/// <summary>
	/// Looks up by position in load order, not by the ID attribute parsed in Scan. The two agree
	/// only when the XML lists layouts with IDs 0, 1, 2 and so on.
	/// </summary>
	public LevelLayout LevelLayoutID(int _id)
	{
		return (m_LevelLayout[_id]);
	}
	
	/// <summary>
	/// An index past the end is clamped to the last level. With 10 levels, an _id of 15 returns
	/// index 9. With no levels loaded, Count - 1 is -1 and the list indexer throws.
	/// </summary>
	public LevelData LevelDataID(int _id)
	{
		if ( _id >= m_LevelData.Count )
		{
			_id = m_LevelData.Count -1;
		}

		return (m_LevelData[_id]);	
	}
	
	public Mole MoleDataID(int _id)
	{
		return (m_MoleData[_id]);
	}
	
	/// <summary>
	/// Every attribute read here is required. A missing attribute or element gives a null reference
	/// and an exception, as does an asset that Resources.Load cannot find, since it then returns
	/// null.
	/// </summary>
	public void Scan(string _resource)
	{
		{
				TextAsset textasset = (TextAsset)Resources.Load(_resource,typeof(TextAsset));
				
				MemoryStream stream = new MemoryStream(textasset.bytes);
				XmlTextReader reader = new XmlTextReader(stream);
				// With no resolver, the reader does not fetch external DTDs or entities while
				// parsing the asset.
				reader.XmlResolver = null;
				// create document and load data into it
				m_pDocument = new XmlDocument();
				m_pDocument.Load(reader);
				
				// The document element must be named Root, or this returns null and the next
				// SelectSingleNode call throws.
				m_pRoot = m_pDocument.SelectSingleNode("Root");
				
				// go select moles node 
				XmlNode		xml_list = null;
				XmlNode		xml_resources = null;
				
				// Reused for every offset. Vector2 is a struct, so each assignment below stores a
				// separate copy, not a shared reference.
				Vector2		vec2 = new Vector2();
				
				
					xml_list = m_pRoot.SelectSingleNode("MoleData");
					foreach(XmlNode xml_mole in xml_list)
					{
						Mole _md = new Mole();
						_md.Name = xml_mole.Attributes["Name"].InnerText;
						_md.Points = int.Parse(xml_mole.Attributes["Points"].InnerText);
						_md.HitPoints = int.Parse(xml_mole.Attributes["HitPoints"].InnerText);
						_md.MissedTime = int.Parse(xml_mole.Attributes["MissedTime"].InnerText);
						_md.HitTime = int.Parse(xml_mole.Attributes["HitTime"].InnerText);
						_md.DisplayTime = int.Parse(xml_mole.Attributes["DisplayTime"].InnerText);
						
						// collect resources
						xml_resources = xml_mole.SelectSingleNode("Resources");
						_md.Resource.Pouch.Graphic = xml_resources.FindChildWithName("Base").Attributes["Name"].Value;
						_md.Resource.Hat.Graphic = xml_resources.FindChildWithName("Hat").Attributes["Name"].Value;
						_md.Resource.FaceNormal.Graphic = xml_resources.FindChildWithName("FaceNormal").Attributes["Name"].Value;
						_md.Resource.FaceHit.Graphic = xml_resources.FindChildWithName("FaceHit").Attributes["Name"].Value;
								
						// collect offsets
						string[] arr_vals = xml_resources.FindChildWithName("Base").Attributes["Offset"].Value.Split(',');
						// Offsets are "x,y" text parsed with the invariant culture, so "1.5,-2"
						// gives (1.5, -2) whatever the device locale is.
						vec2.x = float.Parse( arr_vals[0], CultureInfo.InvariantCulture );
						vec2.y = float.Parse( arr_vals[1], CultureInfo.InvariantCulture );
						_md.Resource.Pouch.Offset = vec2;
						arr_vals = xml_resources.FindChildWithName("Hat").Attributes["Offset"].Value.Split(',');
						vec2.x = float.Parse( arr_vals[0], CultureInfo.InvariantCulture );
						vec2.y = float.Parse( arr_vals[1], CultureInfo.InvariantCulture );
						_md.Resource.Hat.Offset = vec2;
						arr_vals = xml_resources.FindChildWithName("FaceNormal").Attributes["Offset"].Value.Split(',');
						vec2.x = float.Parse( arr_vals[0], CultureInfo.InvariantCulture );
						vec2.y = float.Parse( arr_vals[1], CultureInfo.InvariantCulture );
						_md.Resource.FaceNormal.Offset = vec2;
						arr_vals = xml_resources.FindChildWithName("FaceHit").Attributes["Offset"].Value.Split(',');
						vec2.x = float.Parse( arr_vals[0], CultureInfo.InvariantCulture );
						vec2.y = float.Parse( arr_vals[1], CultureInfo.InvariantCulture );
						_md.Resource.FaceHit.Offset = vec2;
						
						m_MoleData.Add(_md);
					}
					
					// collect level layout data
					xml_list = m_pRoot.SelectSingleNode("LevelLayouts");
					// Each child of LevelLayouts becomes one LevelLayout, and each child of that
					// becomes one LayoutItem.
					foreach(XmlNode xml_layout in xml_list.ChildNodes)
					{
						LevelLayout _ll = new LevelLayout();
						_ll.ID = int.Parse(xml_layout.Attributes["ID"].InnerText);
						_ll.Name = xml_layout.Attributes["Name"].InnerText;
						_ll.Difficulty = int.Parse(xml_layout.Attributes["Difficulty"].InnerText);
						
						foreach(XmlNode xml_item in xml_layout.ChildNodes)
						{
							LayoutItem item = new LayoutItem();
							
							item.Resource = xml_item.Attributes["Resource"].InnerText;
							item.Scale = double.Parse(xml_item.Attributes["Scale"].InnerText, CultureInfo.InvariantCulture);
							item.Stage = xml_item.Attributes["Stage"].InnerText;
							
							// Starts from a copy of vec2, but both components are overwritten
							// below, so no earlier offset leaks in.
							Vector2 vec = vec2;
							string[] arr_vals = xml_item.Attributes["Position"].InnerText.Split(',');
							vec.x = float.Parse(arr_vals[0], CultureInfo.InvariantCulture);
							vec.y = float.Parse(arr_vals[1], CultureInfo.InvariantCulture);
							
							// The stored y is 30 more than the XML value: "100,50" becomes (100,
							// 80).
							vec.y += 30.0f;
							item.Position = vec;

							_ll.Items.Add(item);
						}
						
						m_LevelLayout.Add(_ll);
					}
					
					
					
					xml_list = m_pRoot.SelectSingleNode("TexturePacks");
					// Each child of TexturePacks becomes one TexturePack, and its children become
					// entries in document order, which is the order that FindScenaryType searches.
					foreach(XmlNode xml_tp in xml_list.ChildNodes)
					{
						TexturePack _tp = new TexturePack();
						
						foreach(XmlNode xml_l in xml_tp.ChildNodes)
						{
							if(xml_tp != null)
							{
								TexturePackData _data = new TexturePackData();
								
								_data.Type = xml_l.Attributes["Type"].InnerText;
								_data.Filename = xml_l.Attributes["Filename"].InnerText;
								
								// Position and Size both come from Util.Parse2, so they replace
								// the TexturePackData defaults for every entry that is read.
								_data.Position = Util.Parse2(xml_l.Attributes["Position"].InnerText);
								_data.Size = Util.Parse2(xml_l.Attributes["Size"].InnerText);
									
								_tp.Data.Add(_data);
							}
						}
						
						TexturePackList.Add(_tp);
					}
					
				reader.Close();

		}
		
		// should only be ONE file
		ScanForLevelData();
	}

	/// <summary>
	/// Reads level definitions into m_LevelData, replacing the document and root that Scan left in
	/// the shared fields. It appends to the list, so running it again duplicates the levels.
	/// </summary>
	public void ScanForLevelData()
	{
		XmlNode		levelsroot = null;
		
		// Runs exactly once with i = 0, so the only asset loaded is "leveldata0".
		for(int i=0; i< 1; ++i)
		{
			string filename = "leveldata" + i.ToString();
			TextAsset textasset = (TextAsset)Resources.Load(filename,typeof(TextAsset));
				
			MemoryStream stream = new MemoryStream(textasset.bytes);
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;

			m_pDocument = new XmlDocument();
			m_pDocument.Load(reader);
			m_pRoot = m_pDocument.SelectSingleNode("Root");
				
			levelsroot = m_pRoot.SelectSingleNode("Levels");

			XmlNode 	node;
			
			foreach(XmlNode xml_level in levelsroot.ChildNodes)
			{
				// create a level
				LevelData leveldata = new LevelData();

				leveldata.Name = xml_level.Attributes["Name"].InnerText;
				
				LevelTimings	lt = new LevelTimings();
				
				XmlNode lnode = xml_level.SelectSingleNode("Timings");
				if (lnode != null)
				{
					// Children are matched by element name and unrecognised names are skipped. If
					// a name repeats, the later element overwrites the values of the earlier one.
					for(int q=0; q< lnode.ChildNodes.Count; ++q)
					{
						node = lnode.ChildNodes[q];
						
						if (node != null)
						{
							if (node.Name == "Start")
							{
								// A Start element must carry all six attributes. FrenzyWaves is
								// parsed as an integer, the rest as invariant-culture floats.
								lt.MaxStartTime = float.Parse(node.Attributes["MaxTime"].InnerText, CultureInfo.InvariantCulture);
								lt.StartTime = float.Parse(node.Attributes["Time"].InnerText, CultureInfo.InvariantCulture);	
								lt.StartSpeed = float.Parse(node.Attributes["Speed"].InnerText, CultureInfo.InvariantCulture);
								lt.PercentageNeeded = float.Parse(node.Attributes["PercentageNeeded"].InnerText, CultureInfo.InvariantCulture);
								lt.WhiteFlagPercentage = float.Parse(node.Attributes["WhiteFlag"].InnerText, CultureInfo.InvariantCulture);
								lt.FrenzyWaves = int.Parse(node.Attributes["FrenzyWaves"].InnerText);
								
							}
							if (node.Name == "Mole")
							{
								lt.StartTimeBetweenMoles = new LevelTimings.Timing();
								lt.StartTimeBetweenMoles.Value = float.Parse(node.Attributes["TimeBetween"].InnerText, CultureInfo.InvariantCulture);
								// The minimum is always set to 0 here, whatever the XML holds.
								lt.StartTimeBetweenMoles.MinimumValue = 0.0f;
								lt.StartTimeMoleStaysFor = new LevelTimings.Timing();
								lt.StartTimeMoleStaysFor.Value = float.Parse(node.Attributes["TimeStaysForPercentage"].InnerText, CultureInfo.InvariantCulture);
								lt.StartTimeMoleStaysFor.MinimumValue = 0.0f;	
							}
							if (node.Name =="AllowMultiple")
							{
								// The Single, Dual, Triple and Quad attributes map to x, y, z and
								// w in that order.
								Vector4 perc = new Vector4(0,0,0,0);
								perc.x = float.Parse(node.Attributes["Single"].InnerText, CultureInfo.InvariantCulture);
								perc.y = float.Parse(node.Attributes["Dual"].InnerText, CultureInfo.InvariantCulture);
								perc.z = float.Parse(node.Attributes["Triple"].InnerText, CultureInfo.InvariantCulture);
								perc.w = float.Parse(node.Attributes["Quad"].InnerText, CultureInfo.InvariantCulture);
						
								lt.MultiplePercentages = perc;
							}
						}
					}	

					// Assigned only inside the Timings branch, so a level without Timings keeps
					// the LevelTimings created by its constructor, not lt.
					leveldata.Timings = lt;
				}
					lnode = xml_level.SelectSingleNode("Moles");

					if (lnode != null)
					{
						// Level Mole Data
						for(int q=0; q< lnode.ChildNodes.Count; ++q)
						{
							LevelMoleData lmd = new LevelMoleData();
							// Node NAME = (BOMB)BasicMole, HardMole ... & etc
							lmd.Name = lnode.ChildNodes[q].Name;
							// Attribute  PercentageAppear = "30" 
							lmd.Percentage = float.Parse(lnode.ChildNodes[q].Attributes["PercentageAppear"].InnerText, CultureInfo.InvariantCulture);

							// Percentages are stored exactly as written, with no check that they
							// add up to 100.
							leveldata.PercentageMoleData.Add(lmd);
						}
					}
				
				m_LevelData.Add(leveldata);
			}

			reader.Close();
		}
	}
}
