/*
 * Runs the game in a console. Main opens the saved prefs, builds the garage, then takes one
 * command per line, which Do turns into frames, a field written by reflection, or a Press. After
 * each command, Print compares a fresh Look snapshot with the one Main kept from the last command
 * and prints the difference. Prefs are saved after every non-empty line, even one whose command
 * failed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// The start: a console host that plays Unity's part. It builds the garage, then reads one command a
/// line: a button (a public method of a script in the scene, with an optional argument), "wait S",
/// "key Escape" or "set Type.field value"; after each it prints what changed.
/// </summary>
public static class Host {

	static readonly Assembly game = typeof (garage).Assembly;

	public static void Main () {
		PlayerPrefs.Open (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "bike-game", "PlayerPrefs.txt"));
		Scenes.Register ();
		Engine.Load ("Garage");
		// A null snapshot makes Print list the whole scene; the frame after it shows what Start
		// set up and the first Update did as changes.
		var seen = Print (null);
		Engine.Frame ();
		seen = Print (seen);
		for (string line; (line = Console.ReadLine ()) != null;) {
			var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (Console.IsInputRedirected)
				Console.WriteLine ("> " + line);
			try {
				Do (words);
			} catch (Exception e) {
				// Methods called through reflection throw their error wrapped in
				// TargetInvocationException, so the inner message is shown; the loop goes on and
				// still prints the changes.
				Console.WriteLine ("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
			}
			seen = Print (seen);
			PlayerPrefs.Save ();
		}
	}

	static void Do (string[] words) {
		if (words[0] == "wait") {
			// Runs whole frames of 1/60 s: "wait 1.5" gives Math.Round(90) = 90 frames, and "wait
			// 0.005" rounds to none.
			Engine.Run (float.Parse (words[1], CultureInfo.InvariantCulture));
		} else if (words[0] == "key") {
			// Frame resets keyDown to null at its end, so the key lasts for exactly this one
			// frame.
			Input.keyDown = Enum.Parse<KeyCode> (words[1]);
			Engine.Frame ();
		} else if (words[0] == "set") {
			// "Manager.volume" splits into the type Manager and the field volume; with no dot, dot
			// is -1 and the type name is cut to nothing, which matches no type.
			int dot = words[1].LastIndexOf ('.');
			var type = game.GetTypes ().FirstOrDefault (t => t.Name == words[1].Substring (0, Math.Max (dot, 0)));
			var field = type?.GetField (words[1].Substring (dot + 1), BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			// An instance field is written on the first component of that type, in object order; a
			// static field needs no target.
			var target = field == null || field.IsStatic ? null : Engine.objects.SelectMany (o => o.GetComponents<Component> ()).FirstOrDefault (type.IsInstanceOfType);
			if (field == null || !field.IsStatic && target == null) {
				Console.WriteLine ("nothing to set: " + words[1] + " in scene " + Engine.sceneName);
				return;
			}
			field.SetValue (target, Parse (words[2], field.FieldType));
		} else {
			Press (words[0], words.Skip (1).ToArray ());
		}
	}

	/// <summary>Presses the button: the first script of the scene with that public method, then a frame runs.</summary>
	static void Press (string name, string[] args) {
		foreach (var script in Engine.objects.SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToArray ()) {
			// Only the game's own public methods count, not engine ones such as Invoke or
			// StartCoroutine, and only when the argument count matches and every parameter can be
			// parsed from text.
			var method = script.GetType ().GetMethods (BindingFlags.Public | BindingFlags.Instance).FirstOrDefault (m => m.Name == name
				&& m.DeclaringType.Assembly == game && m.DeclaringType.Namespace?.StartsWith ("UnityEngine") != true
				&& m.GetParameters ().Length == args.Length
				&& m.GetParameters ().All (p => p.ParameterType.IsPrimitive || p.ParameterType.IsEnum || p.ParameterType == typeof (string)));
			if (method != null) {
				// Each text argument is converted to its parameter's type, so "2" for an int
				// parameter becomes 2; then one frame runs so Update reacts.
				method.Invoke (script, method.GetParameters ().Select ((p, i) => Parse (args[i], p.ParameterType)).ToArray ());
				Engine.Frame ();
				return;
			}
		}
		Console.WriteLine ("no button " + name + " in scene " + Engine.sceneName);
	}

	/// <summary>
	/// Enum values parse by member name; other types go through ChangeType with the invariant
	/// culture, so "0.5" reads as one half in any locale; bad text throws and Main reports it.
	/// </summary>
	static object Parse (string text, Type type) {
		return type.IsEnum ? Enum.Parse (type, text) : Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>What a player sees: which objects are shown, and the other values by "id\tlabel" (no id for what belongs to no object).</summary>
	class View {
		public Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool> ();
		public Dictionary<string, string> values = new Dictionary<string, string> ();
	}

	static View Look () {
		var view = new View ();
		view.values["\ttime scale"] = Time.timeScale.ToString (CultureInfo.InvariantCulture);
		view.values["\tvolume"] = AudioListener.volume.ToString (CultureInfo.InvariantCulture);
		foreach (var pref in PlayerPrefs.all)
			view.values["\tpref " + pref.Key] = Convert.ToString (pref.Value, CultureInfo.InvariantCulture);
		foreach (var obj in Engine.objects) {
			view.shown[obj] = obj.activeInHierarchy;
			// The identity hash keeps same-named objects apart, and Label later drops everything
			// up to the first tab, so "<hash>\tcar price text" prints as "car price text".
			string id = RuntimeHelpers.GetHashCode (obj) + "\t" + obj.name;
			view.values[id + " scale"] = obj.transform.localScale.ToString ();
			if (obj.GetComponent<Camera> () != null)
				view.values[id + " position"] = obj.transform.position.ToString ();
			foreach (var part in obj.GetComponents<Behaviour> ()) {
				view.values[id + " " + part.GetType ().Name + " enabled"] = part.enabled.ToString ();
				if (part is UnityEngine.UI.Text text) {
					view.values[id + " text"] = "\"" + text.text.Replace ("\n", " ") + "\"";
					view.values[id + " color"] = text.color.ToString ();
				} else if (part is UnityEngine.UI.Image image) {
					view.values[id + " color"] = image.color.ToString ();
				} else if (part is UnityEngine.UI.Slider slider) {
					view.values[id + " value"] = slider.value.ToString (CultureInfo.InvariantCulture);
				}
			}
		}
		return view;
	}

	/// <summary>Prints what differs from the view seen before; a new scene is listed whole.</summary>
	static View Print (View before) {
		var now = Look ();
		before = before ?? new View ();
		string Label (string key) => key.Substring (key.IndexOf ('\t') + 1);
		// A new scene is assumed when no object of this snapshot was in the last one, as after
		// Load or on the first call.
		if (!now.shown.Keys.Any (before.shown.ContainsKey)) {
			Console.WriteLine ("scene " + Engine.sceneName);
			Console.WriteLine ("shown: " + string.Join (", ", now.shown.Where (o => o.Value).Select (o => o.Key.name)));
			foreach (var text in now.values.Where (v => v.Key.EndsWith (" text") && v.Value != "\"\""))
				Console.WriteLine (Label (text.Key) + ": " + text.Value);
		} else {
			foreach (var state in new[] { true, false }) {
				// Only objects that existed before and flipped state are listed; an object created
				// since then is not reported as shown.
				var names = now.shown.Where (o => o.Value == state && before.shown.TryGetValue (o.Key, out var was) && was != state).Select (o => o.Key.name).ToList ();
				if (names.Count > 0)
					Console.WriteLine ((state ? "shown: " : "hidden: ") + string.Join (", ", names));
			}
			foreach (var gone in before.shown.Keys.Where (o => !now.shown.ContainsKey (o)))
				Console.WriteLine ("destroyed: " + gone.name);
		}
		// A changed value prints, but a new one prints only if it is global, so a new scene's
		// object values stay quiet apart from the texts listed above.
		foreach (var value in now.values)
			if (before.values.TryGetValue (value.Key, out var was) ? was != value.Value : value.Key.StartsWith ("\t"))
				Console.WriteLine (Label (value.Key) + ": " + value.Value);
		foreach (var key in before.values.Keys.Where (k => k.StartsWith ("\t") && !now.values.ContainsKey (k)))
			Console.WriteLine (Label (key) + " deleted");
		return now;
	}
}
