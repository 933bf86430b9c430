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

	private HotSpot._TYPE m_Type;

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

	public HotSpot._TYPE Type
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
		this.Type = HotSpot._TYPE.eRect;
		float height = _rect.height;
		_rect.yMin = (float)Screen.height - _rect.yMax;
		_rect.yMax = _rect.yMin + height;
		this.m_Area = _rect;
	}

	public void AddCircle(float _x, float _y, float _radius)
	{
		Vector2 vector = Util.ScreenCalc(new Vector2(_x, _y), enums._ORIGIN.Center);
		this.Type = HotSpot._TYPE.eCircle;
		this.m_Circle = new Vector3(vector.x, vector.y, _radius);
		this.m_Circle.y = (float)Screen.height - this.m_Circle.y;
	}

	public bool Check(float _x, float _y, bool _pressed)
	{
		switch (this.Type)
		{
		case HotSpot._TYPE.eRect:
			if (_x >= this.m_Area.xMin && _x <= this.m_Area.xMax && _y >= this.m_Area.yMin && _y <= this.m_Area.yMax)
			{
				return true;
			}
			break;
		case HotSpot._TYPE.eCircle:
		{
			Vector2 a = new Vector2(this.Circle.x, this.Circle.y);
			Vector2 b = new Vector2(_x, _y);
			float num = Vector2.Distance(a, b);
			if (num <= this.Circle.z)
			{
				return true;
			}
			break;
		}
		case HotSpot._TYPE.ePolygon:
			break;
		default:
			return false;
		}
		return false;
	}
}
