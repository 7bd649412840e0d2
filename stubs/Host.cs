// Host side of the engine stand-in: scenes, prefabs, the frame loop, messages, coroutines, device input and read-back.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly Dictionary<int, KeyValuePair<string, System.Action>> scenes = new Dictionary<int, KeyValuePair<string, System.Action>> ();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		internal static readonly List<Object> doomed = new List<Object> ();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation> ();
		internal static readonly List<string> labels = new List<string> ();
		internal static readonly List<string> lines = new List<string> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly Dictionary<(System.Type, string, int), MethodInfo> methods = new Dictionary<(System.Type, string, int), MethodInfo> ();
		static bool buildingAsset;
		static double now;
		static double gathered;
		internal static bool inFixedUpdate;
		internal static int frame;
		internal static int level;
		internal static string levelName = "";
		internal static int pendingLevel = -1;

		/// <summary>
		/// The device input of the next frames: axes, keys held, a mouse click and the touches.
		/// </summary>
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static Vector2? click;
		public static readonly List<Touch> touches = new List<Touch> ();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double until;
			public int frame;
		}

		/// <summary>
		/// Back to a new process: no objects, scenes, prefabs, settings or input.
		/// </summary>
		public static void Reset ()
		{
			objects.Clear ();
			scenes.Clear ();
			prefabs.Clear ();
			doomed.Clear ();
			loads.Clear ();
			routines.Clear ();
			labels.Clear ();
			lines.Clear ();
			axes.Clear ();
			keys.Clear ();
			touches.Clear ();
			click = null;
			Input.held.Clear ();
			Input.heldBefore.Clear ();
			PlayerPrefs.values.Clear ();
			Physics.Reset ();
			now = gathered = 0;
			frame = level = 0;
			levelName = "";
			pendingLevel = -1;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			AudioListener.volume = 1;
			Application.isEditor = true;
			Application.platform = RuntimePlatform.LinuxEditor;
		}

		/// <summary>
		/// Registers a scene of the build: its index, its name and what creates its objects.
		/// </summary>
		public static void Scene (int index, string name, System.Action build)
		{
			scenes [index] = new KeyValuePair<string, System.Action> (name, build);
		}

		/// <summary>
		/// Registers a prefab asset; what the build creates stays out of the scene.
		/// </summary>
		public static GameObject Prefab (string name, System.Func<GameObject> build)
		{
			buildingAsset = true;
			try {
				return prefabs [name] = build ();
			} finally {
				buildingAsset = false;
			}
		}

		/// <summary>
		/// Replaces every object of the scene with the scene of that index.
		/// </summary>
		public static void Load (int index)
		{
			foreach (GameObject g in objects)
				g.destroyed = true;
			objects.Clear ();
			routines.Clear ();
			level = index;
			levelName = scenes [index].Key;
			scenes [index].Value ();
		}

		internal static void Join (GameObject g)
		{
			g.inScene = !buildingAsset;
			if (g.inScene)
				objects.Add (g);
		}

		static bool live (GameObject g)
		{
			return !g.gone && g.activeInHierarchy;
		}

		internal static GameObject Find (System.Predicate<GameObject> match)
		{
			return objects.Find (g => live (g) && match (g));
		}

		/// <summary>
		/// The components of that type on active objects of the scene.
		/// </summary>
		internal static List<T> All<T> () where T : Component
		{
			List<T> found = new List<T> ();
			foreach (GameObject g in objects)
				if (live (g))
					foreach (Component c in g.components)
						if (c is T && !c.gone)
							found.Add ((T)c);
			return found;
		}

		/// <summary>
		/// Calls a script's method by name, whatever its access; an exception is logged, as the engine does.
		/// </summary>
		internal static void Call (Component target, string name, params object[] args)
		{
			System.Type type = target.GetType ();
			MethodInfo method;
			if (!methods.TryGetValue ((type, name, args.Length), out method)) {
				for (System.Type t = type; method == null && t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters ().Length == args.Length)
							method = m;
				methods [(type, name, args.Length)] = method;
			}
			if (method == null)
				return;
			try {
				method.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Debug.LogError (type.Name + "." + name + ": " + e.InnerException);
			}
		}

		internal static void Message (GameObject g, string name, object arg)
		{
			if (live (g))
				foreach (Component c in g.components.ToArray ())
					if (c is MonoBehaviour)
						Call (c, name, arg);
		}

		static void send (string name)
		{
			foreach (MonoBehaviour b in All<MonoBehaviour> ())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy)
					Call (b, name);
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (advance (r))
				routines.Add (r);
		}

		static bool advance (Routine r)
		{
			r.frame = frame;
			try {
				if (!r.body.MoveNext ())
					return false;
			} catch (System.Exception e) {
				Debug.LogError (r.owner.GetType ().Name + ": " + e);
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.until = wait == null ? now : now + wait.seconds;
			return true;
		}

		static bool ready (Routine r)
		{
			AsyncOperation load = r.body.Current as AsyncOperation;
			return load != null ? load.isDone : now >= r.until - 1e-6;
		}

		/// <summary>
		/// One frame of 0.02 s of real time.
		/// </summary>
		public static void Frame ()
		{
			// Each call advances the clock by a fixed 0.02 s times timeScale, whatever real time
			// has passed, unlike Unity, which measures each frame's time from the real clock.
			frame++;
			Input.heldBefore = Input.held;
			Input.held = new HashSet<KeyCode> (keys);
			Input.axes = new Dictionary<string, float> (axes);
			Input.mouseDown = click.HasValue;
			if (click.HasValue)
				Input.mouse = click.Value;
			Input.fingers = touches.ToArray ();
			float scaled = 0.02f * Time.timeScale;
			now += scaled;
			gathered += scaled;

			for (bool any = true; any;) {
				any = false;
				foreach (MonoBehaviour b in All<MonoBehaviour> ())
					if (!b.started && b.enabled) {
						b.started = any = true;
						Call (b, "Start");
					}
			}
			while (Time.timeScale > 0 && gathered >= Time.fixedDeltaTime - 1e-6) {
				gathered -= Time.fixedDeltaTime;
				inFixedUpdate = true;
				send ("FixedUpdate");
				inFixedUpdate = false;
				Physics.Step (Time.fixedDeltaTime);
			}
			send ("Update");
			foreach (Routine r in routines.ToArray ())
				if (r.owner.gone || r.frame != frame && ready (r) && !advance (r))
					routines.Remove (r);
			labels.Clear ();
			lines.Clear ();
			// OnGUI is sent once per frame here, unlike Unity, which calls it for each GUI event,
			// at least layout and repaint, every frame.
			send ("OnGUI");
			if (Application.isEditor)
				send ("OnDrawGizmos");
			endFrame ();
		}

		static void endFrame ()
		{
			foreach (Object o in doomed.ToArray ()) {
				if (o is GameObject)
					kill ((GameObject)o);
				else if (o is Component) {
					o.destroyed = true;
					((Component)o).gameObject.components.Remove ((Component)o);
				}
			}
			doomed.Clear ();
			foreach (AsyncOperation load in loads.ToArray ())
				if (frame > load.frame && load.allowSceneActivation) {
					load.isDone = true;
					loads.Remove (load);
					pendingLevel = load.level;
				}
			if (pendingLevel >= 0) {
				int index = pendingLevel;
				pendingLevel = -1;
				Load (index);
			}
		}

		static void kill (GameObject g)
		{
			g.destroyed = true;
			objects.Remove (g);
			foreach (Transform child in g.transform.children.ToArray ())
				kill (child.gameObject);
			g.transform.attachTo (null);
		}

		/// <summary>
		/// Copies a GameObject, or a component's GameObject, with its children; links into the
		/// original point into the copy. Returns what matches the original.
		/// </summary>
		internal static Object Copy (Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> (ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = copyTree (source, null, map);
			// Only public instance fields are carried over to the fresh components, unlike Unity's
			// Instantiate, which also copies private fields marked SerializeField.
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					foreach (FieldInfo f in pair.Key.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public))
						f.SetValue (pair.Value, remap (f.GetValue (pair.Key), map));
			if (placed) {
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			if (copy.inScene)
				foreach (Object o in map.Values)
					if (o is MonoBehaviour)
						Call ((Component)o, "Awake");
			return map [original];
		}

		static GameObject copyTree (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject (source.name) { tag = source.tag, activeSelf = source.activeSelf };
			g.transform.attachTo (parent);
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			map [source] = g;
			map [source.transform] = g.transform;
			foreach (Component c in source.components)
				if (!(c is Transform)) {
					Component made = (Component)System.Activator.CreateInstance (c.GetType ());
					g.attach (made);
					map [c] = made;
				}
			foreach (Transform child in source.transform.children)
				copyTree (child.gameObject, g.transform, map);
			return g;
		}

		static object remap (object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object && map.TryGetValue ((Object)value, out mapped))
				return mapped;
			System.Array array = value as System.Array;
			if (array == null || !typeof(Object).IsAssignableFrom (array.GetType ().GetElementType ()))
				return value;
			System.Array copy = (System.Array)array.Clone ();
			for (int i = 0; i < copy.Length; i++)
				copy.SetValue (remap (copy.GetValue (i), map), i);
			return copy;
		}

		/// <summary>
		/// The texts that the last frame showed: labels drawn, enabled GUITexts and TextMeshes.
		/// </summary>
		public static List<string> Texts ()
		{
			List<string> texts = new List<string> (labels);
			foreach (GUIText t in All<GUIText> ())
				if (t.enabled)
					texts.Add (t.text);
			foreach (TextMesh t in All<TextMesh> ())
				texts.Add (t.text);
			return texts;
		}

		/// <summary>
		/// The names of the enabled GUITextures on active objects.
		/// </summary>
		public static List<string> Shown ()
		{
			return All<GUITexture> ().FindAll (t => t.enabled).ConvertAll (t => t.name);
		}

		/// <summary>
		/// The gizmo lines that the last frame drew.
		/// </summary>
		public static List<string> Lines ()
		{
			return new List<string> (lines);
		}

		/// <summary>
		/// The centre of a GUITexture, or where the main camera sees a 3D object.
		/// </summary>
		public static Vector2 ScreenPoint (GameObject target)
		{
			GUITexture t = target.GetComponent<GUITexture> ();
			if (t == null)
				return Camera.main.WorldToScreenPoint (target.transform.position);
			Rect r = t.pixelInset;
			Vector3 p = target.transform.position;
			return new Vector2 (p.x * Screen.width + r.x + r.width / 2, p.y * Screen.height + r.y + r.height / 2);
		}
	}
}
