/*
 * A textured item takes its image from the game's contact sheet or, failing that, from Resources,
 * and works out its screen rect from position, scale and origin. ScreenRect is shared by the hit
 * test, the centre point and Render, so a touch is tested against the same rect the sprite is
 * drawn into. Render rotates GUI drawing around a pivot that the origin chooses, then undoes the
 * rotation after the draw.
 */
using UnityEngine;

public class Sprite : Baseitem
{
	private Texture2D m_Texture;

	private enums._ORIGIN m_Origin = enums._ORIGIN.Center;

	private bool m_IgnoreScalingCalc;

	private bool m_LockAspectRatio;

	public enums._ORIGIN Origin
	{
		get
		{
			return this.m_Origin;
		}
		set
		{
			this.m_Origin = value;
			this.Dirty = true;
		}
	}

	public bool IgnoreScalingCalc
	{
		get
		{
			return this.m_IgnoreScalingCalc;
		}
		set
		{
			this.m_IgnoreScalingCalc = value;
		}
	}

	public bool LockAspectRatio
	{
		get
		{
			return this.m_LockAspectRatio;
		}
		set
		{
			this.m_LockAspectRatio = value;
		}
	}

	public void Load(string _resource, Vector2 _position, enums._ORIGIN _origin)
	{
		this.Position = _position;
		this.Origin = _origin;
		this.Load(_resource);
	}

	public void Load(string _resource)
	{
		// An image found in the contact sheet uses its sheet's texture and sub-rect. Otherwise the
		// whole texture is used, with UV 0 to 1 and the texture's pixel size.
		ContactSheet_Image image = Game.m_pInstance.ContactSheet.Image(_resource);
		if (image != null)
		{
			this.m_Texture = image.Sheet.Texture;
			this.UV = image.UV;
			this.Size = image.Size;
			return;
		}
		this.m_Texture = Resources.Load(_resource) as Texture2D;
		// If neither source has the image, the texture stays null and Render draws nothing, though
		// it still sets ItemRect.
		if (this.m_Texture != null)
		{
			this.UV = new Rect(0f, 0f, 1f, 1f);
			this.Size = new Vector2(this.m_Texture.width, this.m_Texture.height);
		}
	}

	public void TextureReference(Texture2D _texture)
	{
		this.m_Texture = _texture;
	}

	/// The sprite's rect on screen, y down, with its origin point at its position.
	private Rect ScreenRect()
	{
		Vector2 position = this.CompletePosition() + this.OffsetPosition;
		Vector2 size = this.Size * this.Scale;
		// With a locked aspect ratio the size is rescaled even when IgnoreScalingCalc is set,
		// while the position still follows IgnoreScalingCalc.
		if (this.LockAspectRatio)
		{
			size = Util.ReScaleDirectionUsingRelativeScale(size);
		}
		else if (!this.IgnoreScalingCalc)
		{
			size = Util.ScreenCalc(size, this.Origin);
		}
		if (!this.IgnoreScalingCalc)
		{
			position = Util.ScreenCalc(position, this.Origin);
		}
		// Center with position (100,100) and size (40,20) gives a rect at (80,90), 40 by 20.
		// BottomCenter gives (80,80), so the position is the bottom middle. TopLeft falls to the
		// default.
		switch (this.Origin)
		{
		case enums._ORIGIN.Center:
			return new Rect(position.x - size.x * 0.5f, position.y - size.y * 0.5f, size.x, size.y);
		case enums._ORIGIN.LeftCenter:
			return new Rect(position.x, position.y - size.y * 0.5f, size.x, size.y);
		case enums._ORIGIN.BottomCenter:
			return new Rect(position.x - size.x * 0.5f, position.y - size.y, size.x, size.y);
		default:
			return new Rect(position.x, position.y, size.x, size.y);
		}
	}

	public bool PointWithinArea(Vector2 _point)
	{
		Rect rect = this.ScreenRect();
		// Points on the edges count as inside.
		return _point.x >= rect.xMin && _point.x <= rect.xMax && _point.y >= rect.yMin && _point.y <= rect.yMax;
	}

	public Vector2 CenterPoint()
	{
		Rect rect = this.ScreenRect();
		return new Vector2(rect.x + rect.width * 0.5f, rect.y + rect.height * 0.5f);
	}

	public override void Render()
	{
		this.ProcessAnims();
		// ItemRect is updated even when the sprite is hidden or has no texture, so it tracks the
		// sprite every frame.
		this.ItemRect = this.ScreenRect();
		if (!this.Visible || this.m_Texture == null)
		{
			return;
		}
		Rect rect = this.ItemRect;
		Vector2 pivot = new Vector2(rect.x + rect.width * 0.5f, rect.y + rect.height * 0.5f);
		if (this.Origin == enums._ORIGIN.TopLeft)
		{
			pivot = new Vector2(rect.x, rect.y);
		}
		else if (this.Origin == enums._ORIGIN.LeftCenter)
		{
			pivot.x = rect.x;
		}
		else if (this.Origin == enums._ORIGIN.BottomCenter)
		{
			pivot.y = rect.yMax;
		}
		// the scripts' full strength is 0.5
		GUI.color = new Color(this.Colour.r * 2f, this.Colour.g * 2f, this.Colour.b * 2f, this.Colour.a * 2f);
		GUIUtility.RotateAroundPivot(this.m_RotationOffset, pivot);
		GUI.DrawTextureWithTexCoords(rect, this.m_Texture, this.UV);
		// Rotating back by the same angle leaves later draws unrotated.
		GUIUtility.RotateAroundPivot(-this.m_RotationOffset, pivot);
	}
}
