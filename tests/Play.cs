using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the example: every static of the game, the engine and the example back to its start, then
/// scene 0 built. Commands go through the example's player; what is printed is kept.
/// </summary>
public sealed class Play : IDisposable {
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public Play() {
		foreach (Type anchor in new[] { typeof(Persistent), typeof(GameObject), typeof(Scenes) }) {
			foreach (Type t in anchor.Assembly.GetTypes()) {
				if (t.Name.StartsWith("<") || t.IsGenericTypeDefinition) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
				if (t.TypeInitializer == null) continue;
				var rerun = new DynamicMethod("rerun", null, null, t.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}
		Console.SetOut(output);
		Scenes.register();
		Engine.load(0);
	}

	public string said { get { return output.ToString(); } }

	/// <summary>Runs the lines and gives back what they printed.</summary>
	public string run(params string[] lines) {
		int from = output.GetStringBuilder().Length;
		foreach (string line in lines) Player.run(line);
		return said.Substring(from);
	}

	public static GameObject find(string name) { return Engine.objects.Find(g => g.name == name && g.activeInHierarchy); }
	public static bool shows(string name) { return find(name) != null; }

	/// <summary>From launch to the level select, tapping Play.</summary>
	public void toLevelSelect() { run("seconds 1.5", "frames 25", "tap Play", "frames 25"); }

	/// <summary>From launch into a level, until the plane is free to fly.</summary>
	public void startLevel(int level) {
		toLevelSelect();
		run("tap " + (level == 21 ? "Challenge" : "" + level), "seconds 1.2");
	}

	/// <summary>Puts the plane's body at a place, turned and moving as given.</summary>
	public static void put(Vector3 position, Vector3 velocity, Vector3 angles = new Vector3()) {
		Rigidbody body = Motorcycle_Controller.self.body;
		body.transform.position = position;
		body.transform.eulerAngles = angles;
		body.velocity = velocity;
		body.angularVelocity = Vector3.zero;
	}

	public static string text(string name) { return find(name).GetComponent<GUIText>().text; }

	public void Dispose() {
		Console.SetOut(console);
		Assert.DoesNotContain("Exception", said);
	}
}
