// Stand-in for the Unity engine's player loop, for the host program: the scenes it registered, the
// objects of the loaded scene, prefabs kept out of it, frames, keys, messages and instantiation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			float until;
			int frame;

			public bool Ready { get { return frameCount > frame && Time.time >= until; } }

			public bool Step ()
			{
				if (!steps.MoveNext ())
					return false;
				WaitForSeconds wait = steps.Current as WaitForSeconds;
				until = Time.time + (wait == null ? 0 : wait.seconds);
				frame = frameCount;
				return true;
			}
		}

		/// <summary>
		/// The build order: Application.LoadLevel(n) builds scenes[n].
		/// </summary>
		public static readonly List<Action> scenes = new List<Action> ();
		public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode> ();
		// What OnGUI drew in the last frame, and the GUILayout.Button to click in the next one.
		public static List<string> guiLabels = new List<string> (), guiButtons = new List<string> ();
		public static string guiClick;
		public static bool quit;
		public static int frameCount, loadCount;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> doomed = new List<Object> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static List<string> labels = new List<string> (), buttons = new List<string> ();
		internal static int pendingLevel = -1;
		static bool building;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray (); } }

		public static void Reset ()
		{
			Clear ();
			scenes.Clear ();
			pressed.Clear ();
			held.Clear ();
			guiLabels.Clear ();
			guiButtons.Clear ();
			guiClick = null;
			quit = false;
			pendingLevel = -1;
			Time.timeScale = 1;
			Application.loadedLevel = 0;
		}

		static void Clear ()
		{
			foreach (GameObject go in objects) {
				go.destroyed = true;
				go.components.ForEach (c => c.destroyed = true);
			}
			objects.Clear ();
			doomed.Clear ();
			routines.Clear ();
		}

		/// <summary>
		/// Clears the scene, builds scene n and wakes everything in it.
		/// </summary>
		public static void Load (int n)
		{
			Clear ();
			loadCount++;
			Application.loadedLevel = n;
			building = true;
			try {
				scenes [n] ();
			} finally {
				building = false;
			}
			// Wake walks down from each root.
			foreach (GameObject go in Objects.Where (g => g.transform.parent == null))
				Wake (go);
		}

		/// <summary>
		/// Takes an object out of the scene, to be instantiated later: it gets no Awake, Start or
		/// Update and Find doesn't see it.
		/// </summary>
		public static void Prefab (GameObject go)
		{
			go.inScene = false;
			objects.Remove (go);
			foreach (Transform child in go.transform)
				Prefab (child.gameObject);
		}

		internal static void Wake (GameObject go)
		{
			if (building || !go.inScene || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray ())
				if (!c.awake) {
					c.awake = true;
					Call (c, "Awake", null);
				}
			foreach (Transform child in go.transform)
				Wake (child.gameObject);
		}

		static IEnumerable<Component> Live ()
		{
			return Objects.Where (g => !g.destroyed && g.activeInHierarchy).SelectMany (g => g.components.ToArray ())
				.Where (c => !c.destroyed && c.awake && (!(c is Behaviour) || ((Behaviour)c).enabled));
		}

		public static void Frame ()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			// What a Start makes or enables starts in the same frame, before any Update.
			Component[] starting;
			while ((starting = Live ().Where (c => !c.started).ToArray ()).Length > 0)
				foreach (Component c in starting) {
					c.started = true;
					Call (c, "Start", null);
				}
			foreach (Component c in Live ().Where (c => c.started).ToArray ())
				Call (c, "Update", null);
			foreach (Routine r in routines.ToArray ())
				if (!r.owner || !r.owner.gameObject.activeInHierarchy)
					routines.Remove (r);
				else if (r.Ready && !r.Step ())
					routines.Remove (r);
			labels = new List<string> ();
			buttons = new List<string> ();
			foreach (Component c in Live ().Where (c => c.started).ToArray ())
				Call (c, "OnGUI", null);
			guiLabels = labels;
			guiButtons = buttons;
			guiClick = null;
			foreach (Object o in doomed.ToArray ())
				Kill (o);
			doomed.Clear ();
			objects.RemoveAll (g => g.destroyed);
			pressed.Clear ();
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				Load (level);
			}
		}

		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds * 60); i++)
				Frame ();
		}

		static void Kill (Object o)
		{
			o.destroyed = true;
			if (o is Component) {
				((Component)o).gameObject.components.Remove ((Component)o);
				return;
			}
			GameObject go = (GameObject)o;
			go.transform.parent?.children.Remove (go.transform);
			foreach (Transform child in go.transform)
				Kill (child.gameObject);
			go.components.ForEach (c => c.destroyed = true);
		}

		/// <summary>
		/// The object at a name or "a/b/c" path, matched from its end.
		/// </summary>
		public static GameObject Find (string path, bool includeInactive)
		{
			string[] parts = path.Trim ('/').Split ('/');
			foreach (GameObject go in objects) {
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts [i]) {
					t = t.parent;
					i--;
				}
				if (i < 0 && !go.destroyed && (includeInactive || go.activeInHierarchy))
					return go;
			}
			return null;
		}

		public static string PathOf (GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf (go.transform.parent.gameObject) + "/" + go.name;
		}

		/// <summary>
		/// Calls methodName on every component of go that has it, as SendMessage does; false when
		/// none has it.
		/// </summary>
		public static bool Message (GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray ())
				received |= Call (c, methodName, value);
			return received;
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		static bool Call (Component c, string name, object value)
		{
			MethodInfo method;
			string key = c.GetType ().FullName + ":" + name;
			if (!methods.TryGetValue (key, out method)) {
				for (Type t = c.GetType (); method == null && t != null; t = t.BaseType)
					method = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length <= 1);
				methods [key] = method;
			}
			if (method == null)
				return false;
			ParameterInfo[] parameters = method.GetParameters ();
			try {
				if (parameters.Length == 0)
					method.Invoke (c, null);
				else {
					Type type = parameters [0].ParameterType;
					method.Invoke (c, new[] { value == null || type.IsInstanceOfType (value) ? value : Convert.ChangeType (value, type) });
				}
			} catch (TargetInvocationException e) {
				// As in Unity, a script's exception is logged and the frame goes on.
				Debug.LogError (e.InnerException);
			}
			return true;
		}

		/// <summary>
		/// Copies the hierarchy of original with its components: public fields copied, references
		/// into the copied hierarchy pointed at the copies. Returns the copy of original.
		/// </summary>
		internal static Object Clone (Object original)
		{
			GameObject root = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			bool wasBuilding = building;
			building = true;
			GameObject copy = CopyTree (root, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies)
				if (pair.Key is Component)
					CopyFields (pair.Key, pair.Value, copies);
			building = wasBuilding;
			copy.name = root.name + "(Clone)";
			copy.transform.localPosition = root.transform.position;
			Wake (copy);
			return copies [original];
		}

		static GameObject CopyTree (GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject (source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = source.tag;
			copy.SetActive (source.activeSelf);
			copy.transform.SetParent (parent, false);
			copies [source] = copy;
			copies [source.transform] = copy.transform;
			foreach (Component c in source.components)
				if (c != source.transform)
					copies [c] = copy.Attach ((Component)Activator.CreateInstance (c.GetType ()));
			foreach (Transform child in source.transform)
				CopyTree (child.gameObject, copy.transform, copies);
			return copy;
		}

		static void CopyFields (Object source, Object copy, Dictionary<Object, Object> copies)
		{
			foreach (FieldInfo field in source.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
				object value = field.GetValue (source);
				Array array = value as Array;
				if (array != null && typeof(Object).IsAssignableFrom (array.GetType ().GetElementType ())) {
					array = (Array)array.Clone ();
					for (int i = 0; i < array.Length; i++)
						array.SetValue (Remap (array.GetValue (i), copies), i);
					value = array;
				}
				field.SetValue (copy, Remap (value, copies));
			}
		}

		static object Remap (object value, Dictionary<Object, Object> copies)
		{
			Object copy;
			return value is Object && copies.TryGetValue ((Object)value, out copy) ? copy : value;
		}
	}
}
