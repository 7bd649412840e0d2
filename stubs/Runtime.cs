// Stand-in for the engine's runtime services: time, input, screen, application, scenes, resources, settings and log.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;

		/// <summary>
		/// 0.02 s of real time scaled, or the fixed step inside FixedUpdate.
		/// </summary>
		public static float deltaTime { get { return Host.inFixedUpdate ? fixedDeltaTime : 0.02f * timeScale; } }
	}

	public enum KeyCode
	{
		Space,
		LeftShift,
		X
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// What the device gives in this frame, as the host set it.
	/// </summary>
	public static class Input
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float> ();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode> ();
		internal static HashSet<KeyCode> heldBefore = new HashSet<KeyCode> ();
		internal static bool mouseDown;
		internal static Vector3 mouse;
		internal static Touch[] fingers = new Touch[0];

		public static Vector3 mousePosition { get { return mouse; } }
		public static Touch[] touches { get { return (Touch[])fingers.Clone (); } }
		public static int touchCount { get { return fingers.Length; } }

		public static float GetAxis (string axisName)
		{
			float value;
			return axes.TryGetValue (axisName, out value) ? value : 0;
		}

		public static bool GetKey (KeyCode key)
		{
			return held.Contains (key);
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return held.Contains (key) && !heldBefore.Contains (key);
		}

		public static bool GetKeyDown (string name)
		{
			return GetKeyDown ((KeyCode)System.Enum.Parse (typeof(KeyCode), name, true));
		}

		public static bool GetKeyUp (KeyCode key)
		{
			return !held.Contains (key) && heldBefore.Contains (key);
		}

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && mouseDown;
		}
	}

	public enum ScreenOrientation
	{
		AutoRotation
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static ScreenOrientation orientation;
	}

	public enum RuntimePlatform
	{
		LinuxEditor,
		Android,
		IPhonePlayer
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxEditor;
		public static bool isEditor = true;
		public static int loadedLevel { get { return Host.level; } }
		public static string loadedLevelName { get { return Host.levelName; } }

		/// <summary>
		/// Replaces the scene at the end of the frame.
		/// </summary>
		public static void LoadLevel (int index)
		{
			Host.pendingLevel = index;
		}

		public static AsyncOperation LoadLevelAsync (int index)
		{
			AsyncOperation operation = new AsyncOperation { level = index, frame = Host.frame };
			Host.loads.Add (operation);
			return operation;
		}

		/// <summary>
		/// Prints the address; nothing is opened.
		/// </summary>
		public static void OpenURL (string url)
		{
			System.Console.WriteLine ("OpenURL: " + url);
		}
	}

	/// <summary>
	/// Reaches 0.9 on the frame after it starts and loads the scene once activation is allowed.
	/// </summary>
	public class AsyncOperation
	{
		internal int level;
		internal int frame;
		public bool allowSceneActivation = true;
		public bool isDone;

		public float progress { get { return isDone ? 1 : Host.frame > frame ? 0.9f : 0; } }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The prefab asset the host registered under that name, or null.
		/// </summary>
		public static Object Load (string path, System.Type systemTypeInstance)
		{
			GameObject asset;
			return Host.prefabs.TryGetValue (path, out asset) ? asset : null;
		}
	}

	/// <summary>
	/// Settings kept in memory for the process.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key)
		{
			object v;
			return values.TryGetValue (key, out v) && v is int ? (int)v : 0;
		}

		public static float GetFloat (string key)
		{
			object v;
			return values.TryGetValue (key, out v) && v is float ? (float)v : 0;
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}

		public static void SetFloat (string key, float value)
		{
			values [key] = value;
		}

		public static bool HasKey (string key)
		{
			return values.ContainsKey (key);
		}

		public static void DeleteAll ()
		{
			values.Clear ();
		}

		public static void Save ()
		{
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			System.Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			System.Console.WriteLine ("Error: " + message);
		}
	}
}
