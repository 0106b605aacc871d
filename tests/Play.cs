using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test is a new run of the game: statics as at launch (as Unity's domain reload leaves them;
/// static strings are kept: the product ids never change and the scene's name is set by each load),
/// no saved progress, the example's scene builders, and the log read from standard output.
/// </summary>
public abstract class Play : IDisposable {
	readonly StringWriter output = new StringWriter ();
	readonly TextWriter console = Console.Out;

	protected Play () {
		foreach (var type in typeof (garage).Assembly.GetTypes ().Where (t => !t.ContainsGenericParameters))
			foreach (var field in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsInitOnly && !field.IsLiteral && field.FieldType != typeof (string))
					field.SetValue (null, field.FieldType.IsValueType ? Activator.CreateInstance (field.FieldType) : null);
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Application.platform = RuntimePlatform.Android;
		PlayerPrefs.DeleteAll ();
		Console.SetOut (output);
		Scenes.Register ();
	}

	public void Dispose () {
		Console.SetOut (console);
	}

	protected static void Load (string scene) {
		Engine.Load (scene);
	}

	protected static GameObject Obj (string name) {
		return Engine.objects.First (o => o.name == name);
	}

	protected static bool Shown (string name) {
		return Obj (name).activeSelf;
	}

	protected static string TextOf (string name) {
		return Obj (name).GetComponent<Text> ().text;
	}

	/// <summary>How many log lines hold the words.</summary>
	protected int Logged (string words) {
		return output.ToString ().Split ('\n').Count (l => l.Contains (words));
	}
}
