// Stand-in for the Unity engine (namespace UnityEngine): only the types and members that the game's
// scripts and the example host call, behaving as Unity does. No physics, rendering, audio or
// animation; the frame loop and the scenes are run by Engine (Engine.cs) for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		static bool Alive (Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b)
		{
			if ((object)a == null || (object)b == null)
				return !Alive (a) && !Alive (b);
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return Alive (o);
		}

		public override bool Equals (object o)
		{
			return ReferenceEquals (this, o) || (o == null && destroyed);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return name + " (" + GetType ().Name + ")";
		}

		public static Object Instantiate (Object original)
		{
			return Engine.Clone (original);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone (original);
			Transform root = copy is Component ? ((Component)copy).transform : ((GameObject)copy).transform;
			root.position = position;
			// The rotation argument is ignored and the angles are set to zero; Unity gives the
			// copy the rotation passed in.
			root.eulerAngles = Vector3.zero;
			return copy;
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Engine.Clone (original);
		}

		// Objects go at the end of the frame.
		public static void Destroy (Object o)
		{
			Engine.doomed.Add (o);
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return Engine.Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool inScene = true;
		bool active = true;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; private set; }

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)Attach (components.Contains (typeof(RectTransform)) ? new RectTransform () : new Transform ());
			Engine.objects.Add (this);
			foreach (Type type in components)
				if (type != typeof(RectTransform))
					AddComponent (type);
		}

		internal Component Attach (Component component)
		{
			component.owner = this;
			components.Add (component);
			return component;
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			active = value;
			if (value)
				Engine.Wake (this);
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		public T GetComponentInChildren<T> ()
		{
			T found = GetComponent<T> ();
			// Inactive children are searched too, while Unity's GetComponentInChildren by default
			// returns only components on active GameObjects.
			foreach (Transform child in transform.children)
				if (found == null)
					found = child.gameObject.GetComponentInChildren<T> ();
			return found;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes (typeof(RequireComponent), true))
				if (!components.Any (c => required.type.IsInstanceOfType (c)))
					AddComponent (required.type);
			Component component = Attach ((Component)Activator.CreateInstance (type));
			Engine.Wake (this);
			return component;
		}

		/// <summary>
		/// By name or by a "root/child" path; active scene objects only.
		/// </summary>
		public static GameObject Find (string name)
		{
			return Engine.Find (name, false);
		}

		public void SendMessage (string methodName, object value = null)
		{
			if (!Engine.Message (this, methodName, value))
				Debug.LogError ("SendMessage " + methodName + " has no receiver on " + name + "!");
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awake, started;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T> ()
		{
			return owner.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so changing it calls no OnEnable or OnDisable, as Unity's enabled
		/// property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs to the first yield at once; then once a frame, or after a WaitForSeconds in scaled
		/// time, while the object lives and is active.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Routine r = new Engine.Routine { owner = this, steps = routine };
			if (r.Step ())
				Engine.routines.Add (r);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 eulerAngles;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (this);
			if (worldPositionStays)
				position = world;
		}

		// Children follow their parent's position; rotation and scale don't carry down.
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		/// <summary>
		/// A child by name or "child/grandchild" path, inactive ones too.
		/// </summary>
		public Transform Find (string path)
		{
			Transform found = this;
			foreach (string part in path.Split ('/'))
				if ((found = found?.children.FirstOrDefault (c => c.name == part)) == null)
					return null;
			return found;
		}

		public Transform FindChild (string path)
		{
			return Find (path);
		}

		public void Rotate (float x, float y, float z)
		{
			// Adds straight onto eulerAngles; Unity composes a rotation about the local axes,
			// which can give other angles when more than one axis turns.
			eulerAngles += new Vector3 (x, y, z);
		}

		public void Rotate (Vector3 angles)
		{
			eulerAngles += angles;
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin, anchorMax, pivot, sizeDelta;

		/// <summary>
		/// Only sizeDelta is used, with the origin at 0, 0; Unity's rect also depends on the
		/// anchors, the parent's size and the pivot.
		/// </summary>
		public Rect rect { get { return new Rect (0, 0, sizeDelta.x, sizeDelta.y); } }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent (Type type)
		{
			this.type = type;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T> () where T : ScriptableObject, new()
		{
			return new T ();
		}
	}

	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew ();

		public static float timeScale = 1;
		public static float time;

		// One frame is 1/60 of a second.
		public static float deltaTime { get { return timeScale / 60f; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public enum KeyCode { None, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key)
		{
			return Engine.pressed.Contains (key);
		}

		public static bool GetKey (KeyCode key)
		{
			return Engine.held.Contains (key) || Engine.pressed.Contains (key);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A settable field so a test can choose the width; Unity's Screen.width is a read-only
		/// property.
		/// </summary>
		public static int width = 1280;
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log (object message)
		{
			Application.Emit ("" + message, LogType.Log);
		}

		public static void LogError (object message)
		{
			Application.Emit ("" + message, LogType.Error);
		}
	}

	public static class Application
	{
		public delegate void LogCallback (string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static int loadedLevel;

		internal static void Emit (string message, LogType type)
		{
			Console.WriteLine (type == LogType.Error ? "error: " + message : message);
			if (logMessageReceived != null)
				logMessageReceived (message, "", type);
		}

		// The scene registered under index is built at the end of the frame.
		public static void LoadLevel (int index)
		{
			Engine.pendingLevel = index;
		}

		public static void Quit ()
		{
			Engine.quit = true;
			Debug.Log ("Application.Quit");
		}
	}
}
