/*
 * Holds a 2D item's layout state (position, size, scale, colour, UV rect), a list of animation
 * curves and links to a parent and children. Setters for geometry raise the Dirty flag, which
 * subclasses such as LargeBitmapFont use to decide when to rebuild in Render. Each frame
 * ProcessAnims steps every queued curve by the game's frame tick and writes the result into the
 * offset, rotation, scale, colour or UV. It then drops curves flagged for deletion and adds the
 * parent's complete position. The parent should be processed before its children so they pick up
 * its current offset. Process and Render are empty hooks for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public class Baseitem
{
	public class TransformItem
	{
		private enums._TRANSFORM m_Type;

		public Graph.CLinear m_Transform = new Graph.CLinear();

		public enums._TRANSFORM TransformType
		{
			get
			{
				return this.m_Type;
			}
			set
			{
				this.m_Type = value;
			}
		}
	}

	private Rect m_Rect;

	private bool m_Dirty;

	private bool m_IgnoreDirtyFlag;

	private Baseitem m_Parent;

	/// <summary>
	/// Animations in the order they were added; ProcessAnims applies them in this order, so when
	/// two share a type the later one's value wins.
	/// </summary>
	private List<TransformItem> m_Transforms = new List<TransformItem>();

	private Vector2 m_Position = new Vector2(0f, 0f);

	private Vector2 m_OffsetPosition = new Vector2(0f, 0f);

	private Vector2 m_Size = new Vector2(0f, 0f);

	private Vector2 m_OriginOffset = new Vector2(0f, 0f);

	private Color m_Colour = new Color(0.5f, 0.5f, 0.5f, 0.5f);

	private float m_Scale = 1f;

	public float m_RotationOffset = 0f;

	private float m_Angle = 1f;

	private bool m_Visible = true;

	private Rect m_UV = new Rect(0f, 0f, 1f, 1f);

	private List<Baseitem> m_Children = new List<Baseitem>();

	/// <summary>
	/// Rebuilt from zero by every ProcessAnims call from the Position curve's x,y plus the parent's
	/// complete position.
	/// </summary>
	public Vector2 m_TransformOffset = new Vector2(0f, 0f);

	public Vector2 m_ScaleOffset = new Vector2(0f, 0f);

	public Rect ItemRect
	{
		get
		{
			return this.m_Rect;
		}
		set
		{
			this.m_Rect = value;
		}
	}

	/// <summary>
	/// Only the Position, OffsetPosition, Size, OriginOffset and Scale setters raise this flag;
	/// changing Colour, Alpha, Angle, Visible or UV does not ask for a rebuild.
	/// </summary>
	public bool Dirty
	{
		get
		{
			return this.m_Dirty;
		}
		set
		{
			this.m_Dirty = value;
		}
	}

	public Vector2 Position
	{
		get
		{
			return this.m_Position;
		}
		set
		{
			this.m_Position = value;
			this.Dirty = true;
		}
	}

	public Vector2 OffsetPosition
	{
		get
		{
			return this.m_OffsetPosition;
		}
		set
		{
			this.m_OffsetPosition = value;
			this.Dirty = true;
		}
	}

	public Vector2 Size
	{
		get
		{
			return this.m_Size;
		}
		set
		{
			this.m_Size = value;
			this.Dirty = true;
		}
	}

	public Vector2 OriginOffset
	{
		get
		{
			return this.m_OriginOffset;
		}
		set
		{
			this.m_OriginOffset = value;
			this.Dirty = true;
		}
	}

	public Color Colour
	{
		get
		{
			return this.m_Colour;
		}
		set
		{
			this.m_Colour = value;
		}
	}

	public float Alpha
	{
		get
		{
			return this.m_Colour.a;
		}
		set
		{
			this.m_Colour.a = value;
		}
	}

	public float Scale
	{
		get
		{
			return this.m_Scale;
		}
		set
		{
			this.m_Scale = value;
			this.Dirty = true;
		}
	}

	public float Angle
	{
		get
		{
			return this.m_Angle;
		}
		set
		{
			this.m_Angle = value;
		}
	}

	public bool Visible
	{
		get
		{
			return this.m_Visible;
		}
		set
		{
			this.m_Visible = value;
		}
	}

	public bool IgnoreDirtyFlag
	{
		get
		{
			return this.m_IgnoreDirtyFlag;
		}
		set
		{
			this.m_IgnoreDirtyFlag = value;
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

	public Baseitem Parent
	{
		get
		{
			return this.m_Parent;
		}
		set
		{
			this.m_Parent = value;
		}
	}

	public List<Baseitem> Children
	{
		get
		{
			return this.m_Children;
		}
	}

	public int AnimCount
	{
		get
		{
			return this.m_Transforms.Count;
		}
	}

	public void DeleteAnims()
	{
		this.m_Transforms.Clear();
	}

	/// <summary>
	/// The graph is held by reference, so the caller and this item step the same curve object;
	/// CalculatePercentages runs once as it is queued.
	/// </summary>
	public void Add(enums._TRANSFORM _type, Graph.CLinear _graph)
	{
		TransformItem transformItem = new TransformItem();
		transformItem.TransformType = _type;
		transformItem.m_Transform = _graph;
		this.m_Transforms.Add(transformItem);
		transformItem.m_Transform.CalculatePercentages();
	}

	/// <summary>
	/// Returns the first animation of the given type, or null when none is queued.
	/// </summary>
	public TransformItem GetAnimType(enums._TRANSFORM _type)
	{
		foreach (TransformItem current in this.m_Transforms)
		{
			if (current.TransformType == _type)
			{
				return current;
			}
		}
		return null;
	}

	public void AddChild(Baseitem _child)
	{
		this.m_Children.Add(_child);
		_child.Parent = this;
	}

	/// <summary>
	/// Appends this item to the parent's child list; AddChild does no duplicate check, so calling
	/// this twice lists the item twice.
	/// </summary>
	public void SetParent(Baseitem _parent)
	{
		_parent.AddChild(this);
		this.Parent = _parent;
	}

	/// <summary>
	/// Position plus the latest animation offset, which already includes the parent's complete
	/// position, so nested items add up every ancestor. Example: a root parent at (10,0) and its
	/// child at (5,5) give the child (15,5) after processing.
	/// </summary>
	public Vector2 CompletePosition()
	{
		return this.m_Position + this.m_TransformOffset;
	}

	public void ProcessAnims()
	{
		Vector4 vector = default(Vector4);
		// Reset so an item whose Position curve has been removed falls back to no offset instead
		// of keeping its last value.
		this.m_TransformOffset.x = 0f;
		this.m_TransformOffset.y = 0f;
		foreach (TransformItem current in this.m_Transforms)
		{
			switch (current.TransformType)
			{
			case enums._TRANSFORM.Position:
				// Every stepped case advances its curve by the frame tick times 1000 and reads the
				// result from the shared vector; which components are used depends on the type.
				current.m_Transform.Update(Game.m_pInstance.FrameTick * 1000f, ref vector);
				this.m_TransformOffset.x = vector.x;
				this.m_TransformOffset.y = vector.y;
				break;
			case enums._TRANSFORM.Rotation:
				current.m_Transform.Update(Game.m_pInstance.FrameTick * 1000f, ref vector);
				this.m_RotationOffset = vector.x;
				break;
			case enums._TRANSFORM.Scale:
				current.m_Transform.Update(Game.m_pInstance.FrameTick * 1000f, ref vector);
				// Goes through the Scale setter, so it also marks the item dirty.
				this.Scale = vector.x;
				break;
			case enums._TRANSFORM.Fade:
				current.m_Transform.Update(Game.m_pInstance.FrameTick * 1000f, ref vector);
				this.m_Colour.a = vector.x;
				break;
			case enums._TRANSFORM.Colour:
				current.m_Transform.Update(Game.m_pInstance.FrameTick * 1000f, ref vector);
				this.m_Colour.r = vector.x;
				this.m_Colour.g = vector.y;
				this.m_Colour.b = vector.z;
				break;
			// UVAnimation entries are not stepped in this loop.
			case enums._TRANSFORM.UVAnimation:
				break;
			case enums._TRANSFORM.UVScroll:
				current.m_Transform.Update(Game.m_pInstance.FrameTick * 1000f, ref vector);
				// xMin is set before width: assigning xMin alone changes width to keep xMax fixed,
				// and the width assignment that follows overrides it, leaving x = vector.x and
				// width = vector.z.
				this.m_UV.xMin = vector.x;
				this.m_UV.yMin = vector.y;
				this.m_UV.width = vector.z;
				this.m_UV.height = vector.w;
				break;
			}
			// Set for every queued animation whatever its type, so an item with any animation is
			// dirty on every frame.
			this.Dirty = true;
		}
		Graph.CLinear cLinear = null;
		if (this.m_Transforms.Count > 0)
		{
			// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
			for (int i = this.m_Transforms.Count - 1; i > -1; i--)
			{
				cLinear = this.m_Transforms[i].m_Transform;
				if (cLinear.Delete)
				{
					this.m_Transforms.RemoveAt(i);
				}
			}
		}
		if (this.m_Parent != null)
		{
			// Uses the parent's offset as of the parent's last ProcessAnims call.
			this.m_TransformOffset += this.m_Parent.CompletePosition();
		}
	}

	public virtual void Process()
	{
	}

	public virtual void Render()
	{
	}
}
