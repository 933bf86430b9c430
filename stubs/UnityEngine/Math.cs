// Stand-in for the Unity engine (UnityEngine): the vector, rectangle, colour and number types the scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float _x, float _y)
		{
			x = _x;
			y = _y;
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y); }
		}

		public static float Distance(Vector2 _a, Vector2 _b)
		{
			return (_a - _b).magnitude;
		}

		public static Vector2 operator +(Vector2 _a, Vector2 _b)
		{
			return new Vector2(_a.x + _b.x, _a.y + _b.y);
		}

		public static Vector2 operator -(Vector2 _a, Vector2 _b)
		{
			return new Vector2(_a.x - _b.x, _a.y - _b.y);
		}

		public static Vector2 operator *(Vector2 _a, float _scale)
		{
			return new Vector2(_a.x * _scale, _a.y * _scale);
		}

		public static implicit operator Vector2(Vector3 _v)
		{
			return new Vector2(_v.x, _v.y);
		}

		public static implicit operator Vector3(Vector2 _v)
		{
			return new Vector3(_v.x, _v.y, 0f);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")";
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float _x, float _y)
		{
			x = _x;
			y = _y;
			z = 0f;
		}

		public Vector3(float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}
	}

	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float _x, float _y, float _z, float _w)
		{
			x = _x;
			y = _y;
			z = _z;
			w = _w;
		}
	}

	/// As in Unity, setting xMin or yMin keeps the opposite edge where it is.
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float _x, float _y, float _width, float _height)
		{
			x = _x;
			y = _y;
			width = _width;
			height = _height;
		}

		public float xMin
		{
			get { return x; }
			set { width += x - value; x = value; }
		}

		public float yMin
		{
			get { return y; }
			set { height += y - value; y = value; }
		}

		public float xMax
		{
			get { return x + width; }
			set { width = value - x; }
		}

		public float yMax
		{
			get { return y + height; }
			set { height = value - y; }
		}

		public void Set(float _x, float _y, float _width, float _height)
		{
			x = _x;
			y = _y;
			width = _width;
			height = _height;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float _r, float _g, float _b)
		{
			r = _r;
			g = _g;
			b = _b;
			a = 1f;
		}

		public Color(float _r, float _g, float _b, float _a)
		{
			r = _r;
			g = _g;
			b = _b;
			a = _a;
		}

		public static Color gray
		{
			get { return new Color(0.5f, 0.5f, 0.5f, 1f); }
		}
	}

	public static class Mathf
	{
		public static float Lerp(float _a, float _b, float _t)
		{
			_t = Math.Clamp(_t, 0f, 1f);
			return _a + (_b - _a) * _t;
		}

		public static int CeilToInt(float _value)
		{
			return (int)Math.Ceiling(_value);
		}

		public static int FloorToInt(float _value)
		{
			return (int)Math.Floor(_value);
		}
	}

	public static class Random
	{
		private static System.Random m_Generator = new System.Random();

		/// <summary>
		/// A seed starts System.Random's sequence, so the numbers differ from those Unity's own
		/// generator gives for the same seed.
		/// </summary>
		public static void InitState(int _seed)
		{
			m_Generator = new System.Random(_seed);
		}

		/// The maximum is left out, as in Unity.
		public static int Range(int _min, int _max)
		{
			return _max <= _min ? _min : m_Generator.Next(_min, _max);
		}

		/// <summary>
		/// The maximum is never returned here, since NextDouble stays below 1, unlike Unity, whose
		/// float Range includes its maximum.
		/// </summary>
		public static float Range(float _min, float _max)
		{
			return _min + (float)m_Generator.NextDouble() * (_max - _min);
		}
	}
}
