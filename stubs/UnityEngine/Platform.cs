// Stand-in for the Unity engine (UnityEngine): resources, saved settings, the screen, time, touches,
// and the frame loop that Unity runs. The host (examples/Host) and the tests feed and step it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// Loads from a Resources folder; the path has no extension and matches case-insensitively.
	public static class Resources
	{
		/// Stand-in only: where the Resources folder is (default: beside the running assembly).
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		private static Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		public static Object Load(string _path)
		{
			string key = Path.Combine(folder, _path).ToLowerInvariant();
			if (!m_Loaded.ContainsKey(key))
			{
				m_Loaded[key] = Read(_path);
			}
			return m_Loaded[key];
		}

		public static Object Load(string _path, Type _type)
		{
			Object result = Load(_path);
			return _type.IsInstanceOfType(result) ? result : null;
		}

		private static Object Read(string _path)
		{
			string[] parts = _path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			string directory = folder;
			for (int i = 0; i < parts.Length; i++)
			{
				string found = null;
				if (Directory.Exists(directory))
				{
					string[] entries = i < parts.Length - 1 ? Directory.GetDirectories(directory) : Directory.GetFiles(directory);
					foreach (string entry in entries)
					{
						string name = i < parts.Length - 1 ? Path.GetFileName(entry) : Path.GetFileNameWithoutExtension(entry);
						if (string.Equals(name, parts[i], StringComparison.OrdinalIgnoreCase))
						{
							found = entry;
						}
					}
				}
				if (found == null)
				{
					return null;
				}
				directory = found;
			}
			byte[] bytes = File.ReadAllBytes(directory);
			string name2 = Path.GetFileNameWithoutExtension(directory);
			switch (Path.GetExtension(directory).ToLowerInvariant())
			{
			case ".xml":
			case ".txt":
				return new TextAsset { name = name2, bytes = bytes };
			case ".png":
				return new Texture2D { name = name2, width = BigEndian(bytes, 16), height = BigEndian(bytes, 20) };
			case ".wav":
			case ".ogg":
				return new AudioClip { name = name2 };
			}
			return null;
		}

		private static int BigEndian(byte[] _bytes, int _offset)
		{
			return (_bytes[_offset] << 24) | (_bytes[_offset + 1] << 16) | (_bytes[_offset + 2] << 8) | _bytes[_offset + 3];
		}
	}

	/// Kept in a file, so that what is saved outlives a run.
	public static class PlayerPrefs
	{
		private static string m_FilePath = Path.Combine(Environment.CurrentDirectory, "playerprefs.txt");

		private static Dictionary<string, string> m_Values;

		/// Stand-in only: the file the settings are kept in (default: playerprefs.txt in the working folder).
		public static string filePath
		{
			get { return m_FilePath; }
			set { m_FilePath = value; m_Values = null; }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (m_Values == null)
				{
					m_Values = new Dictionary<string, string>();
					if (File.Exists(m_FilePath))
					{
						foreach (string line in File.ReadAllLines(m_FilePath))
						{
							int tab = line.IndexOf('\t');
							m_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return m_Values;
			}
		}

		public static bool HasKey(string _key)
		{
			return Values.ContainsKey(_key);
		}

		public static string GetString(string _key)
		{
			return HasKey(_key) ? Values[_key] : string.Empty;
		}

		public static int GetInt(string _key)
		{
			int value = 0;
			return HasKey(_key) && int.TryParse(Values[_key], out value) ? value : 0;
		}

		public static void SetString(string _key, string _value)
		{
			Values[_key] = _value.Replace('\t', ' ').Replace('\n', ' ');
		}

		public static void SetInt(string _key, int _value)
		{
			Values[_key] = _value.ToString();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
			{
				lines.Add(pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines(m_FilePath, lines);
		}
	}

	public static class Screen
	{
		/// Settable in the stand-in only.
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Time
	{
		/// Set by the frame step.
		public static float deltaTime;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// A touch's position counts y from the bottom of the screen, as in Unity.
	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
		public int tapCount;
	}

	public static class Input
	{
		/// Settable in the stand-in only: the host feeds this frame's touches.
		public static Touch[] touches = new Touch[0];

		/// The host feeds touches only: no mouse.
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int _button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int _button)
		{
			return false;
		}

		public static bool GetMouseButton(int _button)
		{
			return false;
		}
	}

	public static class Application
	{
		/// Stand-in only: set by Quit, and the host's loop ends.
		public static bool hasQuit;

		public static void Quit()
		{
			hasQuit = true;
		}
	}

	/// Stand-in only: Unity's frame, which the host and the tests share.
	public static class EngineLoop
	{
		public static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

		private static HashSet<MonoBehaviour> m_Started = new HashSet<MonoBehaviour>();

		/// Start once, then Update, of every live behaviour; then OnGUI as a Repaint.
		public static void Step(float _deltatime)
		{
			Time.deltaTime = _deltatime;
			GUI.drawCalls.Clear();
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>(Behaviours);
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (m_Started.Add(behaviour))
				{
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				Call(behaviour, "Update");
			}
			Event.current = new Event { type = EventType.Repaint };
			foreach (MonoBehaviour behaviour in behaviours)
			{
				Call(behaviour, "OnGUI");
			}
		}

		private static void Call(MonoBehaviour _behaviour, string _method)
		{
			MethodInfo method = _behaviour.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				try
				{
					method.Invoke(_behaviour, null);
				}
				catch (TargetInvocationException exception)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
				}
			}
		}
	}
}
