// Starts the game on the engine stand-in: builds its first scene, then takes the player's
// commands from standard input, one a line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		int prefs = Array.IndexOf(args, "--prefs");
		bool nookSmall = args.Contains("--nook-small");
		Scenes.Start(args.Contains("--ipad"), args.Contains("--demo"), args.Contains("--kongregate"), nookSmall || args.Contains("--nook"), nookSmall,
			prefs >= 0 ? args[prefs + 1] : "playerprefs.txt");
		string line;
		while (!Player.quit && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Command (string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
		case "click":
			GameObject go = GameObject.Find(arg);
			if (go) Player.Click(go);
			else Console.WriteLine("No active object named " + arg);
			break;
		case "key":
			Player.Key(arg);
			break;
		case "wait":
			Player.Run(float.Parse(arg, CultureInfo.InvariantCulture));
			break;
		case "show":
			foreach (string shown in Player.Show()) Console.WriteLine(shown);
			break;
		case "quit":
			Player.quit = true;
			break;
		case "":
			break;
		default:
			Console.WriteLine("Commands: click NAME, key escape, key menu, wait SECONDS, show, quit");
			break;
		}
	}
}
