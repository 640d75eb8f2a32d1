/*
 * Turns one typed line into simulated input and runs the engine frame by frame so the game sees
 * it. run dispatches on the first word. tap and click set input, run one frame, clear it and run
 * another, so the press and the release land in separate frames; key releases after one frame and
 * runs no second one. point turns a NAME:x,y spec into a screen position, and show prints the
 * active GUI textures and texts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the typed commands: frames, seconds, tap, click, touch, hold, release, key, tilt, platform, show, quit.
/// </summary>
public static class Player {

	public static void run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
			case "frames": frames(int.Parse(arg)); break;
			// Assumes 60 frames a second, rounded: seconds 1.5 gives 90 frames, and seconds 0.01
			// gives 0.
			case "seconds": frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60)); break;
			case "tap":
				Input.setTouches(point(arg));
				frames(1);
				Input.setTouches();
				frames(1);
				break;
			case "click":
				Input.mousePosition = point(arg);
				Input.setMouse(true);
				frames(1);
				Input.setMouse(false);
				frames(1);
				break;
			case "touch":
				var touches = new List<Vector2>();
				// Every word after the command is a point, so touch with no points lifts all
				// fingers.
				for (int i = 1; i < words.Length; i++) touches.Add(point(words[i]));
				Input.setTouches(touches.ToArray());
				break;
			case "hold": Input.setKey(key(arg), true); break;
			case "release": Input.setKey(key(arg), false); break;
			case "key":
				Input.setKey(key(arg), true);
				frames(1);
				Input.setKey(key(arg), false);
				break;
			case "tilt": Input.acceleration = new Vector3(float.Parse(arg, CultureInfo.InvariantCulture), 0, 0); break;
			// Any argument other than desktop selects Android.
			case "platform": Application.platform = arg == "desktop" ? RuntimePlatform.LinuxPlayer : RuntimePlatform.Android; break;
			case "show": show(); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	static void frames(int count) {
		// Stops early once the game has quit, so frames after quit never run.
		for (int i = 0; i < count && !Application.quitting; i++) Engine.frame();
	}

	static KeyCode key(string name) { return Enum.Parse<KeyCode>(name, true); }

	/// <summary>NAME or NAME:x,y, with x and y from -1 to 1 across the active GUITexture NAME.</summary>
	static Vector2 point(string spec) {
		string[] parts = spec.Split(':');
		float x = 0, y = 0;
		if (parts.Length > 1) {
			string[] xy = parts[1].Split(',');
			x = float.Parse(xy[0], CultureInfo.InvariantCulture);
			y = float.Parse(xy[1], CultureInfo.InvariantCulture);
		}
		foreach (GameObject g in Engine.objects) {
			GUITexture t = g.GetComponent<GUITexture>();
			if (g.name != parts[0] || t == null || !g.activeInHierarchy) continue;
			Rect r = t.GetScreenRect();
			// Scaling by half the size minus one keeps the edges inside the box: with box x 5 and
			// width 90, x 1 gives 5 + 45 + 44 = 94.
			return new Vector2(r.x + r.width / 2 + x * (r.width / 2 - 1), r.y + r.height / 2 + y * (r.height / 2 - 1));
		}
		throw new ArgumentException("no active " + parts[0]);
	}

	static void show() {
		foreach (GameObject g in Engine.objects) {
			if (!g.activeInHierarchy) continue;
			GUITexture t = g.GetComponent<GUITexture>();
			MeshRenderer m = g.GetComponent<MeshRenderer>();
			if (t != null) {
				string texture = t.texture != null && !string.IsNullOrEmpty(t.texture.name) ? " " + t.texture.name : "";
				string mesh = m != null && !m.enabled ? " mesh off" : "";
				Console.WriteLine("[" + g.name + texture + mesh + "]");
			}
			if (g.GetComponent<GUIText>() != null) Console.WriteLine(g.name + ": " + g.GetComponent<GUIText>().text);
		}
	}
}
