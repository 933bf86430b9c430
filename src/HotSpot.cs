/*
 * Tests whether a screen point falls inside a rectangle or circle. Shapes are given in layout
 * coordinates, converted by Util.ScreenCalc and flipped vertically against Screen.height when
 * added.
 */
using System;
using UnityEngine;

public class HotSpot
{
	public enum _TYPE
	{
		eRect,
		eCircle,
		ePolygon
	}

	private Rect m_Area;

	private Vector3 m_Circle;

	private _TYPE m_Type;

	public Rect Area
	{
		get
		{
			return this.m_Area;
		}
	}

	public Vector3 Circle
	{
		get
		{
			return this.m_Circle;
		}
	}

	public _TYPE Type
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

	public void AddArea(Rect _rect)
	{
		_rect = Util.ScreenCalc(_rect, enums._ORIGIN.Center);
		this.Type = _TYPE.eRect;
		float height = _rect.height;
		// Flips vertically and keeps the height: with Screen.height 768, a rect spanning y 100 to
		// 150 becomes 618 to 668.
		_rect.yMin = Screen.height - _rect.yMax;
		_rect.yMax = _rect.yMin + height;
		this.m_Area = _rect;
	}

	public void AddCircle(float _x, float _y, float _radius)
	{
		Vector2 vector = Util.ScreenCalc(new Vector2(_x, _y), enums._ORIGIN.Center);
		this.Type = _TYPE.eCircle;
		// Only the centre is converted and flipped; the radius is stored as given.
		this.m_Circle = new Vector3(vector.x, vector.y, _radius);
		this.m_Circle.y = Screen.height - this.m_Circle.y;
	}

	public bool Check(float _x, float _y, bool _pressed)
	{
		switch (this.Type)
		{
		case _TYPE.eRect:
			// Points on the edges count as inside.
			if (_x >= this.m_Area.xMin && _x <= this.m_Area.xMax && _y >= this.m_Area.yMin && _y <= this.m_Area.yMax)
			{
				return true;
			}
			break;
		case _TYPE.eCircle:
		{
			Vector2 centre = new Vector2(this.Circle.x, this.Circle.y);
			Vector2 point = new Vector2(_x, _y);
			float distance = Vector2.Distance(centre, point);
			if (distance <= this.Circle.z)
			{
				return true;
			}
			break;
		}
		// Polygon areas never report a hit.
		case _TYPE.ePolygon:
			break;
		default:
			return false;
		}
		return false;
	}
}
