// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI. The renderer is a stand-in: it draws
// nothing and keeps the current frame's draw calls in a list that a test can read.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType
	{
		Layout,
		Repaint
	}

	public class Event
	{
		public static Event current = new Event();

		public EventType type;
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}

	/// Stand-in only: one draw call, as the renderer would have been given it.
	public class DrawCall
	{
		public Texture texture;
		public string text;
		public Rect position;
		public Rect texCoords;
		public Color color;
		public float rotation;
		public Vector2 pivot;
	}

	public static class GUI
	{
		public static Color color = new Color(1f, 1f, 1f, 1f);

		/// Stand-in only: the current frame's draw calls, in order.
		public static List<DrawCall> drawCalls = new List<DrawCall>();

		public static void Label(Rect _position, string _text, GUIStyle _style)
		{
			drawCalls.Add(new DrawCall { text = _text, position = _position, color = _style.normal.textColor });
		}

		public static void DrawTextureWithTexCoords(Rect _position, Texture _image, Rect _texcoords)
		{
			drawCalls.Add(new DrawCall { texture = _image, position = _position, texCoords = _texcoords, color = color, rotation = GUIUtility.m_Rotation, pivot = GUIUtility.m_Pivot });
		}
	}

	public static class GUIUtility
	{
		internal static float m_Rotation;
		internal static Vector2 m_Pivot;

		public static void RotateAroundPivot(float _angle, Vector2 _pivot)
		{
			m_Rotation += _angle;
			m_Pivot = _pivot;
		}
	}
}
