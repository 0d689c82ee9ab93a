// Stand-in for the game engine's player (UnityEngine): the scene, the player loop and its messages,
// scene loading, and the device state (input, time, screen, system info, PlayerPrefs) that only the
// host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>The host's handle on the player: it builds scenes through sceneBuilder and runs frames.</summary>
	public static class PlayerLoop
	{
		internal static List<GameObject> scene = new List<GameObject> ();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static GameObject mouseTarget;
		static bool building;
		internal static int pendingLevel = -1;
		public static Action<int> sceneBuilder;
		public static bool quit;
		public static int loadedLevel;

		/// <summary>Every object of the scene, active or not.</summary>
		public static GameObject[] Objects { get { return scene.ToArray (); } }

		/// <summary>Keeps an object and its children out of the scene, as a prefab.</summary>
		public static void MakePrefab (GameObject go)
		{
			scene.Remove (go);
			foreach (Transform child in go.transform)
				MakePrefab (child.gameObject);
		}

		internal static void Remove (GameObject go)
		{
			go.destroyed = true;
			scene.Remove (go);
			foreach (Transform child in go.transform)
				Remove (child.gameObject);
		}

		/// <summary>Clears the scene, lets the host build scene index, then wakes every active object.</summary>
		public static void LoadLevel (int index)
		{
			foreach (GameObject go in scene.ToArray ())
				go.destroyed = true;
			scene.Clear ();
			coroutines.Clear ();
			mouseTarget = null;
			pendingLevel = -1;
			loadedLevel = index;
			building = true;
			try {
				sceneBuilder (index);
			} finally {
				building = false;
			}
			foreach (GameObject go in scene.ToArray ())
				Wake (go);
		}

		/// <summary>Awake, once, for each behaviour of an active object of the scene.</summary>
		internal static void Wake (GameObject go)
		{
			if (building || !scene.Contains (go) || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour)
					Awaken ((MonoBehaviour)c);
			foreach (Transform child in go.transform)
				Wake (child.gameObject);
		}

		static void Awaken (MonoBehaviour b)
		{
			if (!b.awoken) {
				b.awoken = true;
				Send (b, "Awake", new object[0]);
			}
		}

		/// <summary>A copy of the object with its children, components and their fields, put into the scene.</summary>
		internal static GameObject Clone (GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject clone = CloneTree (original, null, map);
			clone.name = original.name + "(Clone)";
			foreach (Object o in map.Values) {
				Component c = o as Component;
				if (c == null || c is Transform)
					continue;
				for (Type t = c.GetType (); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object v = f.GetValue (c) as Object;
						if (!ReferenceEquals (v, null) && map.ContainsKey (v))
							f.SetValue (c, map [v]);
					}
			}
			Wake (clone);
			return clone;
		}

		static GameObject CloneTree (GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject (original.name);
			clone.tag = original.tag;
			clone.layer = original.layer;
			clone.SetActive (original.activeSelf);
			map [original] = clone;
			Transform t = clone.transform;
			t._parent = parent;
			if (parent != null)
				parent.children.Add (t);
			t.localPosition = original.transform.localPosition;
			t.localRotation = original.transform.localRotation;
			t.localScale = original.transform.localScale;
			map [original.transform] = t;
			foreach (Component c in original.components) {
				if (c is Transform)
					continue;
				Component copy = c.ShallowCopy ();
				copy.gameObject = clone;
				MonoBehaviour b = copy as MonoBehaviour;
				if (b != null)
					b.awoken = b.started = false;
				clone.components.Add (copy);
				map [c] = copy;
			}
			foreach (Transform child in original.transform)
				CloneTree (child.gameObject, t, map);
			return clone;
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext ())
				coroutines.Add (new KeyValuePair<MonoBehaviour, IEnumerator> (owner, routine));
		}

		/// <summary>Calls the named message on a behaviour that has it, with the arguments or with none.</summary>
		internal static void Send (Component c, string name, object[] args)
		{
			if (!(c is MonoBehaviour))
				return;
			string key = c.GetType ().FullName + "." + name + "/" + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m)) {
				for (Type t = c.GetType (); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == name && (candidate.GetParameters ().Length == args.Length || (m == null && candidate.GetParameters ().Length == 0)))
							m = candidate;
				methods [key] = m;
			}
			if (m == null)
				return;
			try {
				m.Invoke (c, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}

		static List<MonoBehaviour> Live ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in scene.ToArray ())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray ())
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
							list.Add ((MonoBehaviour)c);
			return list;
		}

		static void Each (string message)
		{
			foreach (MonoBehaviour b in Live ())
				if (b && b.gameObject.activeInHierarchy)
					Send (b, message, new object[0]);
		}

		/// <summary>One frame: Start, FixedUpdate, mouse messages, Update, coroutines, LateUpdate, OnGUI, then a requested scene load.</summary>
		public static void Frame ()
		{
			Time.time += Time.deltaTime;
			Input.BeginFrame ();
			List<MonoBehaviour> fresh;
			while ((fresh = Live ().FindAll (b => !b.started)).Count > 0)
				foreach (MonoBehaviour b in fresh) {
					Awaken (b);
					b.started = true;
					Send (b, "Start", new object[0]);
				}
			// FixedUpdate runs exactly once per frame here, while Unity may run it zero or several
			// times to keep a fixed timestep.
			Each ("FixedUpdate");
			MouseMessages ();
			Each ("Update");
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> co in coroutines.ToArray ())
				if (!co.Key || !co.Value.MoveNext ())
					coroutines.Remove (co);
			Each ("LateUpdate");
			Each ("OnGUI");
			Input.EndFrame ();
			if (pendingLevel >= 0)
				LoadLevel (pendingLevel);
		}

		static void MouseMessages ()
		{
			if (Input.GetMouseButtonDown (0)) {
				List<Camera> cameras = new List<Camera> ();
				foreach (GameObject go in scene)
					if (go.activeInHierarchy && go.GetComponent<Camera> () != null)
						cameras.Add (go.GetComponent<Camera> ());
				cameras.Sort ((a, b) => b.depth.CompareTo (a.depth));
				foreach (Camera cam in cameras) {
					RaycastHit hit;
					if (Physics.Raycast (cam.ScreenPointToRay (Input.mousePosition), out hit)) {
						mouseTarget = hit.collider.gameObject;
						mouseTarget.SendMessage ("OnMouseDown");
						return;
					}
				}
			} else if (mouseTarget && Input.GetMouseButtonUp (0)) {
				mouseTarget.SendMessage ("OnMouseUp");
				mouseTarget = null;
			} else if (mouseTarget && Input.mouseHeld)
				mouseTarget.SendMessage ("OnMouseDrag");
		}
	}

	public static class Application
	{
		/// <summary>Switches to the scene at the end of the frame.</summary>
		public static void LoadLevel (int index) { PlayerLoop.pendingLevel = index; }
		public static int loadedLevel { get { return PlayerLoop.loadedLevel; } }
		public static void Quit () { PlayerLoop.quit = true; }

		/// <summary>The folder named by the PERSISTENT_DATA_PATH environment variable.</summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable ("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty (path))
					path = Path.Combine (Path.GetTempPath (), "persistent-data");
				Directory.CreateDirectory (path);
				return path;
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// This is a fixed step, and Time.time grows only by it in each Frame, while Unity measures
		/// the real elapsed time.
		/// </summary>
		public static float deltaTime = 1f / 30f;
		public static float time;
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed sizes that only the host changes, unlike Unity's, which report the
		/// actual screen.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
		public static float dpi = 350f;
	}

	public static class SystemInfo
	{
		public static bool supportsVibration = true;
		/// <summary>
		/// This gives the machine name, not Unity's per-device identifier.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>The device's input: the host sets mousePosition, mouseHeld, keysPressed and touches.</summary>
	public static class Input
	{
		public static bool multiTouchEnabled;
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static HashSet<KeyCode> keysPressed = new HashSet<KeyCode> ();
		public static Touch[] touches = new Touch[0];
		static bool wasHeld, down, up;

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch (int index) { return touches [index]; }
		/// <summary>
		/// Only button 0 is tracked here, while Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && up; }
		public static bool GetKeyDown (KeyCode key) { return keysPressed.Contains (key); }

		internal static void BeginFrame ()
		{
			down = mouseHeld && !wasHeld;
			up = !mouseHeld && wasHeld;
			wasHeld = mouseHeld;
		}

		internal static void EndFrame () { keysPressed.Clear (); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class LayerMask
	{
		/// <summary>The layer's number from the project's settings (ProjectSettings/Layers.txt, "number name" a line), or -1.</summary>
		public static int NameToLayer (string layerName)
		{
			string file = Path.Combine (AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
			// A missing settings file throws here, while Unity's NameToLayer gives -1 for an
			// unknown name without throwing.
			foreach (string line in File.ReadAllLines (file)) {
				string[] parts = line.Split (' ');
				if (parts.Length == 2 && parts [1] == layerName)
					return int.Parse (parts [0]);
			}
			return -1;
		}
	}

	/// <summary>Values kept in a plain text file, PlayerPrefs.txt, under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values = new Dictionary<string, string> ();
					if (File.Exists (loadedFrom))
						foreach (string line in File.ReadAllLines (loadedFrom)) {
							int tab = line.IndexOf ('\t');
							if (tab > 0)
								values [line.Substring (0, tab)] = line.Substring (tab + 1);
						}
				}
				return values;
			}
		}

		public static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> kv in Values)
				lines.Add (kv.Key + "\t" + kv.Value);
			File.WriteAllLines (FilePath, lines);
		}

		static void Set (string key, string value)
		{
			Values [key] = value;
			// Every change is written to disk at once here, while Unity keeps changes in memory
			// until Save or quitting.
			Save ();
		}

		public static bool HasKey (string key) { return Values.ContainsKey (key); }
		public static int GetInt (string key) { return GetInt (key, 0); }

		public static int GetInt (string key, int defaultValue)
		{
			string v;
			int i;
			return Values.TryGetValue (key, out v) && v.StartsWith ("i:") && int.TryParse (v.Substring (2), out i) ? i : defaultValue;
		}

		public static void SetInt (string key, int value) { Set (key, "i:" + value); }
		public static string GetString (string key) { return GetString (key, ""); }

		public static string GetString (string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue (key, out v) && v.StartsWith ("s:") ? v.Substring (2) : defaultValue;
		}

		public static void SetString (string key, string value) { Set (key, "s:" + value); }

		public static void DeleteKey (string key)
		{
			Values.Remove (key);
			Save ();
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
			Save ();
		}

		/// <summary>All keys and values, for the host's print-out.</summary>
		public static Dictionary<string, string> All { get { return new Dictionary<string, string> (Values); } }
	}
}
