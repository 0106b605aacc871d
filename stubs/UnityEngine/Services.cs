// Stand-in for the Unity engine's services (UnityEngine): time, saved preferences, log, platform,
// sound, screen, camera, input, animation, materials and the Java bridge. What a device would do
// (play a sound, open a page, call Java) is written to the log, which is standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>All in scaled time: a time scale of 0 stops them.</summary>
	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		public static float timeSinceLevelLoad;
	}

	/// <summary>
	/// A typed store of ints, floats and strings. In memory, or kept in a file once Open names one; Save
	/// writes it there.
	/// </summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		static string path;

		public static IReadOnlyDictionary<string, object> all { get { return values; } }

		public static void Open (string file) {
			path = file;
			if (!File.Exists (file))
				return;
			foreach (var line in File.ReadAllLines (file)) {
				var part = line.Split ('\t', 3);
				values[part[0]] = part[1] == "int" ? int.Parse (part[2]) : part[1] == "float" ? float.Parse (part[2], CultureInfo.InvariantCulture) : (object)part[2];
			}
		}

		public static void Save () {
			if (path == null)
				return;
			Directory.CreateDirectory (Path.GetDirectoryName (path));
			File.WriteAllLines (path, values.Select (v => v.Key + "\t" + (v.Value is int ? "int" : v.Value is float ? "float" : "string") + "\t" + Convert.ToString (v.Value, CultureInfo.InvariantCulture)));
		}

		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void DeleteKey (string key) { values.Remove (key); }
		public static void DeleteAll () { values.Clear (); }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void SetFloat (string key, float value) { values[key] = value; }
		public static void SetString (string key, string value) { values[key] = value; }
		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0) { return values.TryGetValue (key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return values.TryGetValue (key, out var v) && v is string s ? s : defaultValue; }
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static void OpenURL (string url) { Debug.Log ("open URL " + url); }
		public static void Quit () { Debug.Log ("application quit"); }
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) {
			Debug.Log ("sound " + clip.name);
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class QualitySettings {
		public static void SetQualityLevel (int index, bool applyExpensiveChanges) {
			Debug.Log ("quality level " + index);
		}
	}

	public static class Screen {
		public static int width;
		public static int height;
	}

	public class Camera : Behaviour {
		/// <summary>The first camera of the scene on a shown object.</summary>
		public static Camera main {
			get { return Engine.objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}
	}

	/// <summary>The host presses a key by setting keyDown; it stays down for the one frame that follows.</summary>
	public static class Input {
		public static KeyCode? keyDown;

		public static bool GetKeyDown (KeyCode key) {
			return keyDown == key;
		}
	}

	public class Animator : Behaviour {
		public void SetTrigger (string name) {
			Debug.Log (gameObject.name + " animation " + name);
		}
	}

	public class Material {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class AndroidJavaClass {
		readonly string className;

		public AndroidJavaClass (string className) {
			this.className = className;
		}

		public void CallStatic (string methodName, params object[] args) {
			Debug.Log ("java " + className + "." + methodName + "(" + string.Join (", ", args) + ")");
		}
	}
}
