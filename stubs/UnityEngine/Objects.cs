// Stand-in for the Unity engine (UnityEngine): the scene's objects and components the scripts call.
// It is no engine: a GameObject is a named list of components, and nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name = string.Empty;
	}

	public class Component : Object
	{
		public GameObject gameObject;
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class GameObject : Object
	{
		private static List<GameObject> m_Scene = new List<GameObject>();

		private List<Component> m_Components = new List<Component>();

		public GameObject(string _name)
		{
			this.name = _name;
			m_Scene.Add(this);
		}

		public Camera camera
		{
			get { return this.GetComponent<Camera>(); }
		}

		public AudioSource audio
		{
			get { return this.GetComponent<AudioSource>(); }
		}

		public static GameObject Find(string _name)
		{
			return m_Scene.Find(delegate(GameObject _object) { return _object.name == _name; });
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			m_Components.Add(component);
			if (component is MonoBehaviour)
			{
				EngineLoop.Behaviours.Add(component as MonoBehaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in m_Components)
			{
				if (component is T)
				{
					return (T)component;
				}
			}
			return null;
		}

		/// Stand-in only: empties the scene, so that a host or a test can build a new one.
		public static void ClearScene()
		{
			m_Scene.Clear();
			EngineLoop.Behaviours.Clear();
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
	}

	public class AudioClip : Object
	{
	}

	/// Plays nothing: it keeps what it was told, so that isPlaying answers as Unity's would.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		private bool m_Playing;

		public bool isPlaying
		{
			get { return m_Playing && clip != null; }
		}

		public void Play()
		{
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	public class Mesh : Object
	{
		public void Clear()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class MeshRenderer : Component
	{
	}
}
