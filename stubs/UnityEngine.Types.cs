// Stand-in for the Unity engine (namespace UnityEngine): value types, PlayerPrefs, and plain
// stand-ins of the engine's components that keep what they are asked and log it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (0, 0); } }

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}

		public static implicit operator Vector2 (Vector3 v)
		{
			return new Vector2 (v.x, v.y);
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ")";
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public float this [int index] {
			get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException ("Invalid Vector3 index!"); }
			set {
				if (index == 0) x = value;
				else if (index == 1) y = value;
				else if (index == 2) z = value;
				else throw new IndexOutOfRangeException ("Invalid Vector3 index!");
			}
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		/// <summary>
		/// Compares exactly, where Unity's Vector3 == also counts vectors a tiny distance apart as
		/// equal.
		/// </summary>
		public static bool operator == (Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals (object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode (); }

		// t is clamped to 0..1.
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Math.Clamp (t, 0, 1);
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
		/// <summary>
		/// This struct holds no components, so identity carries no rotation; Unity's identity is
		/// (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color clear { get { return new Color (0, 0, 0, 0); } }
		public static Color white { get { return new Color (1, 1, 1, 1); } }

		public static Color Lerp (Color x, Color y, float t)
		{
			t = Math.Clamp (t, 0, 1);
			return new Color (x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}

		public override string ToString ()
		{
			return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString ()
		{
			return "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")";
		}
	}

	public static class Mathf
	{
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
	}

	/// <summary>
	/// Kept in a plain text file, one key=value a line; Save writes it. Setting path reads that file
	/// afresh, as a new run would.
	/// </summary>
	public static class PlayerPrefs
	{
		static string file = "playerprefs.txt";
		static Dictionary<string, int> values;

		public static string path {
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, int> Values {
			get {
				// Each line must be a key, '=' and an int; this stub keeps only ints, while
				// Unity's PlayerPrefs also keeps floats and strings.
				if (values == null)
					values = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('='))
						.ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();
				return values;
			}
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			int value;
			return Values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Values [key] = value;
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
		}

		public static void Save ()
		{
			File.WriteAllLines (file, Values.Select (p => p.Key + "=" + p.Value));
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot (AudioClip clip)
		{
			Debug.Log (name + ": AudioSource.PlayOneShot(" + (clip == null ? "null" : clip.name) + ")");
		}
	}

	public class ParticleSystem : Component
	{
		public int particleCount;

		public void Emit (int count)
		{
			particleCount += count;
			Debug.Log (name + ": ParticleSystem.Emit(" + count + ")");
		}
	}

	public class Animator : Behaviour
	{
		public void StopPlayback ()
		{
			Debug.Log (name + ": Animator.StopPlayback");
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class Collision
	{
		public Transform transform;
	}

	public class Shader : Object
	{
		public static Shader Find (string name)
		{
			return new Shader { name = name };
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Only the size is kept; no pixels are made, unlike Unity's Texture2D.
		/// </summary>
		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;

		public Material (Shader shader)
		{
			this.shader = shader;
		}
	}

	public class Renderer : Behaviour
	{
		public Material sharedMaterial;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot)
		{
			if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
				throw new ArgumentException ("Could not create sprite: the rect " + rect + " lies outside the texture's " + texture.width + "x" + texture.height + ".");
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public static class GUILayout
	{
		public static void Label (string text)
		{
			Engine.labels.Add (text);
		}

		public static bool Button (string text)
		{
			Engine.buttons.Add (text);
			return text == Engine.guiClick;
		}
	}

	/// <summary>
	/// Reads a "file://" URL, done a frame after it is made: texture decodes it, null where the file
	/// is missing or isn't an image; before that, an 8x8 dummy image as in Unity.
	/// </summary>
	public class WWW : IDisposable
	{
		readonly string url;
		readonly int frame = Engine.frameCount;

		public WWW (string url)
		{
			this.url = url;
		}

		public Texture2D texture {
			get {
				if (Engine.frameCount <= frame)
					return new Texture2D (8, 8);
				try {
					ImageResult image = ImageResult.FromMemory (File.ReadAllBytes (url.Substring ("file://".Length)));
					return new Texture2D (image.Width, image.Height);
				} catch (Exception) {
					return null;
				}
			}
		}

		// The file is read whole on each use, so there is nothing to release.
		public void Dispose ()
		{
		}
	}

	/// <summary>
	/// Stands for the game's Android plugin and its ad, store-link and sign-in services, which are
	/// not rebuilt: a call is logged and does nothing more. A test may set fault to make the calls
	/// throw it.
	/// </summary>
	public class AndroidJavaClass
	{
		public static Exception fault;

		readonly string className;

		public AndroidJavaClass (string className)
		{
			this.className = className;
		}

		public void CallStatic (string methodName, params object[] args)
		{
			if (fault != null)
				throw fault;
			Debug.Log (className + "." + methodName + "(" + string.Join (", ", args) + ")");
		}
	}
}
