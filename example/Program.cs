using System;
using UnityEngine;

/// <summary>
/// The engine host's part: builds the scenes and prefabs, starts scene 0, then plays typed commands.
/// </summary>
public static class Program {
	public static void Main() {
		PlayerPrefs.open("playerprefs.txt");
		Scenes.register();
		Engine.load(0);
		string line;
		while (!Application.quitting && (line = Console.ReadLine()) != null) {
			try {
				Player.run(line);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
		PlayerPrefs.Save();
	}
}
