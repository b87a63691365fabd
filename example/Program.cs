using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the game from commands typed one a line: a button name with the frames to hold it
/// ("Up 30", "Fire1"), "wait N" frames, or "crate I X Y ANGLE". Prints a status line after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		GameScene scene = GameScene.Build();
		new GameObject("Screen capture").AddComponent<ScreenCapture>();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			int frames = words.Length > 1 ? int.Parse(words[1]) : 1;
			if (words[0] == "wait")
			{
				Engine.RunFrames(frames);
			}
			else if (words[0] == "crate")
			{
				scene.PlaceCrate(int.Parse(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
				Engine.RunFrames(1);
			}
			else
			{
				Input.held.Add(words[0]);
				Engine.RunFrames(frames);
				Input.held.Remove(words[0]);
			}
			Console.WriteLine(scene.Status());
		}
	}

	private static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
