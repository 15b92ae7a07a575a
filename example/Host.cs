// The start: a console program that plays the Unity engine's part. It builds the scenes of a build
// in code (Scenes.cs), loads scene 0, then runs frames and takes typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Main (string[] args)
	{
		// A first argument other than "desktop" picks the build, otherwise "bikes"; "desktop"
		// anywhere turns on keyboard riding, so {"desktop"} gives Start("bikes", true).
		Start (args.Length > 0 && args [0] != "desktop" ? args [0] : "bikes", args.Contains ("desktop"));
		string line;
		// Engine.quit is tested before each read, so a quit raised during the last command's
		// frames ends the loop without waiting for more input.
		while (!Engine.quit && (line = Console.ReadLine ()) != null && line.Trim () != "quit")
			Execute (line);
		// Unity saves the prefs when the app quits.
		PlayerPrefs.Save ();
	}

	public static void Start (string build, bool desktop)
	{
		// Reset must come first because Register appends to Engine.scenes; without it Load(0)
		// would rebuild the previous build's main menu.
		Engine.Reset ();
		Scenes.Register (build, desktop);
		Engine.Load (0);
		Engine.Frame ();
	}

	/// <summary>
	/// Runs one command; an event is followed by one frame. A wrong command or path prints an error
	/// and gives false.
	/// </summary>
	public static bool Execute (string line)
	{
		List<string> words = Split (line);
		try {
			switch (words.Count == 0 ? "" : words [0]) {
			case "":
				return true;
			case "click":
				// Find also accepts inactive objects, so a hidden but existing path gets "is not
				// active" instead of "no object".
				GameObject button = Find (words [1]);
				if (!button.activeInHierarchy)
					throw new Exception (words [1] + " is not active");
				button.GetComponent<Button> ().onClick.Invoke ();
				break;
			case "gui":
				// Frame hands this name to OnGUI and then sets guiClick back to null, so it lasts
				// for one frame only.
				Engine.guiClick = words [1];
				break;
			case "send":
				Find (words [1]).SendMessage (words [2], words.Count > 3 ? Parse (words [3]) : null);
				break;
			case "key":
				// pressed is cleared at the end of every Frame, so the key is seen during exactly
				// the one frame that follows.
				Engine.pressed.Add (Enum.Parse<KeyCode> (words [1]));
				break;
			case "hold":
				Engine.held.Add (Enum.Parse<KeyCode> (words [1]));
				return true;
			case "release":
				Engine.held.Remove (Enum.Parse<KeyCode> (words [1]));
				return true;
			case "wait":
				// Runs round(seconds × 60) frames and no extra one: "wait 0.5" gives 30 frames,
				// "wait 0.001" none.
				Engine.Run (float.Parse (words [1], CultureInfo.InvariantCulture));
				return true;
			case "trigger":
				Meet (words [1], words [2], "OnTriggerEnter", g => ColliderOf (g));
				break;
			case "leave":
				Meet (words [1], words [2], "OnCollisionExit", g => new Collision { transform = g.transform });
				break;
			case "load":
				Application.LoadLevel (int.Parse (words [1]));
				break;
			case "show":
				Show ();
				return true;
			case "inspect":
				Inspect (Find (words [1]));
				return true;
			default:
				throw new Exception ("unknown command " + words [0]);
			}
			// A scene loaded at the end of the frame starts in the next one.
			int loads = Engine.loadCount;
			Engine.Frame ();
			// The extra frame runs the new scene's Start and first Update calls before the next
			// command is read.
			if (Engine.loadCount != loads)
				Engine.Frame ();
			return true;
		} catch (Exception e) {
			// A missing word throws ArgumentOutOfRangeException, so "click" alone prints "error:
			// missing argument".
			Console.WriteLine ("error: " + (e is ArgumentOutOfRangeException ? "missing argument" : e.Message));
			return false;
		}
	}

	static List<string> Split (string line)
	{
		List<string> words = new List<string> ();
		string[] parts = line.Split ('"');
		// Quoted text lands at odd indexes and is kept whole; the rest is split on spaces. For
		// `click "More games"` the parts are "click ", "More games" and "", giving the words click
		// and More games; an unclosed quote keeps the rest of the line as one word.
		for (int i = 0; i < parts.Length; i++)
			if (i % 2 == 1)
				words.Add (parts [i]);
			else
				words.AddRange (parts [i].Split (' ', StringSplitOptions.RemoveEmptyEntries));
		return words;
	}

	static object Parse (string value)
	{
		bool flag;
		double number;
		// bool is tried first, so "true" stays a bool; numbers always become double, "3" giving
		// 3.0; anything else stays a string.
		if (bool.TryParse (value, out flag))
			return flag;
		if (double.TryParse (value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			return number;
		return value;
	}

	static GameObject Find (string path)
	{
		GameObject go = Engine.Find (path, false) ?? Engine.Find (path, true);
		if (go == null)
			throw new Exception ("no object " + path);
		return go;
	}

	static Collider ColliderOf (GameObject go)
	{
		Collider collider = go.GetComponent<Collider> ();
		if (collider == null || !collider.enabled || !go.activeInHierarchy)
			throw new Exception (go.name + " has no active collider");
		return collider;
	}

	// Each object's components get the message with what the other one hands them.
	static void Meet (string pathA, string pathB, string message, Func<GameObject, object> given)
	{
		GameObject a = Find (pathA), b = Find (pathB);
		// Both values are made before either message, so a failing ColliderOf on the second object
		// leaves the first without a message too.
		object fromA = given (a), fromB = given (b);
		Engine.Message (a, message, fromB);
		Engine.Message (b, message, fromA);
	}

	static void Show ()
	{
		foreach (GameObject go in Engine.Objects.Where (g => g.activeInHierarchy)) {
			Text text = go.GetComponent<Text> ();
			Slider slider = go.GetComponent<Slider> ();
			if (text != null && text.enabled)
				Console.WriteLine (Engine.PathOf (go) + ": " + text.text);
			if (slider != null)
				Console.WriteLine (Engine.PathOf (go) + " = " + slider.value);
		}
		Engine.guiLabels.ForEach (l => Console.WriteLine ("label: " + l));
		Engine.guiButtons.ForEach (b => Console.WriteLine ("button: " + b));
	}

	static void Inspect (GameObject go)
	{
		Transform t = go.transform;
		// "(hidden)" is added when the object or any ancestor is inactive, so an active child of
		// an inactive parent prints "active (hidden)".
		Console.WriteLine (Engine.PathOf (go) + (go.activeSelf ? " active" : " inactive") + (go.activeInHierarchy ? "" : " (hidden)")
			+ ", position " + t.position + ", scale " + t.localScale + ", rotation " + t.eulerAngles);
		foreach (Component c in go.GetComponents<Component> ()) {
			Console.WriteLine ("  " + c.GetType ().Name);
			foreach (FieldInfo field in c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public))
				Console.WriteLine ("    " + field.Name + " = " + Describe (field.GetValue (c)));
		}
		Console.WriteLine ("  children: " + string.Join (", ", go.transform.Cast<Transform> ().Select (c => c.name)));
	}

	static string Describe (object value)
	{
		if (value is Array)
			return "[" + string.Join (", ", ((Array)value).Cast<object> ().Select (Describe)) + "]";
		// An engine Object that tests false, as a destroyed one does, prints "null"; other values
		// go through string concatenation, so null prints nothing.
		if (value is UnityEngine.Object)
			return (UnityEngine.Object)value ? ((UnityEngine.Object)value).name : "null";
		return "" + value;
	}
}
