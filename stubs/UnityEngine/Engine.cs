// Stand-in for the Unity engine's objects and player loop (UnityEngine): not Unity, only what the
// game's scripts and the console host call. Scenes are built by builders the host registers; a frame
// runs Update, then due Invokes and coroutines, all in scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		public string name;
		internal bool destroyed;

		public static void Destroy (Object obj) {
			if (obj is GameObject go) {
				Engine.objects.Remove (go);
				foreach (var c in go.GetComponents<Component> ())
					c.destroyed = true;
			}
			obj.destroyed = true;
		}

		public static implicit operator bool (Object obj) {
			return obj != null && !obj.destroyed;
		}
	}

	public class GameObject : Object {
		readonly List<Component> components = new List<Component> ();
		bool active = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }

		/// <summary>Shown: active, and so are all its parents.</summary>
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			active = value;
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (o => o.activeInHierarchy && o.name == name);
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type) {
			var c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			c.name = name;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 eulerAngles;

		public void Rotate (float x, float y, float z) {
			eulerAngles = new Vector3 ((eulerAngles.x + x) % 360, (eulerAngles.y + y) % 360, (eulerAngles.z + z) % 360);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class WaitForSeconds {
		public readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) {
			Engine.invokes.Add ((this, methodName, Time.time + time));
		}

		public void StartCoroutine (IEnumerator routine) {
			Engine.Resume (this, routine);
		}
	}

	/// <summary>
	/// The player loop: builds a scene with its registered builder, calls every script's Awake and then
	/// Start, and runs frames of 1/60 s scaled by Time.timeScale.
	/// </summary>
	public static class Engine {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static string sceneName;
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)> ();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, float due)> routines = new List<(MonoBehaviour, IEnumerator, int, float)> ();
		static int frame;
		internal static string sceneToLoad;

		public static void Load (string name) {
			foreach (var o in objects.ToArray ())
				Object.Destroy (o);
			invokes.Clear ();
			routines.Clear ();
			sceneName = name;
			sceneToLoad = null;
			Time.timeSinceLevelLoad = 0;
			scenes[name] ();
			var scripts = Scripts ();
			foreach (var s in scripts)
				Call (s, "Awake");
			foreach (var s in scripts)
				Call (s, "Start");
		}

		public static void Frame () {
			frame++;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (var s in Scripts ())
				if (s && s.enabled && s.gameObject.activeInHierarchy)
					Call (s, "Update");
			foreach (var i in invokes.Where (i => i.due <= Time.time).ToArray ()) {
				invokes.Remove (i);
				if (i.owner)
					Call (i.owner, i.method);
			}
			foreach (var r in routines.Where (r => r.frame < frame && r.due <= Time.time).ToArray ()) {
				routines.Remove (r);
				if (r.owner)
					Resume (r.owner, r.routine);
			}
			Input.keyDown = null;
			if (sceneToLoad != null)
				Load (sceneToLoad);
		}

		public static void Run (float seconds) {
			for (int i = 0; i < Math.Round (seconds * 60); i++)
				Frame ();
		}

		internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext ())
				routines.Add ((owner, routine, frame, routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0));
		}

		static List<MonoBehaviour> Scripts () {
			return objects.SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToList ();
		}

		/// <summary>As Unity does, a message also reaches a private method of a base class (rotateSkins turns by rotateCar's Update).</summary>
		static void Call (MonoBehaviour script, string method) {
			for (var type = script.GetType (); type != null; type = type.BaseType) {
				var found = type.GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null) {
					found.Invoke (script, null);
					return;
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		/// <summary>The scene is built at the end of the running frame, as Unity finishes a frame before it switches.</summary>
		public static void LoadSceneAsync (string sceneName) {
			Engine.sceneToLoad = sceneName;
		}

		public static Scene GetActiveScene () {
			return new Scene { name = Engine.sceneName };
		}
	}
}
