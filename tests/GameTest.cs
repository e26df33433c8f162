using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

// Starts the game as the example program does and plays it with the player's commands.
public abstract class GameTest : IDisposable
{
	// The game's statics as a fresh process has them.
	static readonly Dictionary<FieldInfo, object> statics = typeof(MainGame).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsGenericType).ToDictionary(f => f, f => f.GetValue(null));

	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	protected string prefs = Path.GetTempFileName();

	protected GameTest () { Console.SetOut(output); }

	public void Dispose ()
	{
		Console.SetOut(console);
		IAP.SetOwnedForTest();
		File.Delete(prefs);
	}

	// Starts with the given PlayerPrefs ("Key=value") and, unless intro is asked, skips the intro.
	protected void Start (bool ipad = false, bool demo = false, bool kongregate = false, bool nook = false, bool nookSmall = false,
		bool intro = false, params string[] preferences)
	{
		foreach (var s in statics) s.Key.SetValue(null, s.Value);
		File.WriteAllLines(prefs, preferences);
		UnityEngine.Random.seed = 1;
		Scenes.Start(ipad, demo, kongregate, nook, nookSmall, prefs);
		if (!intro) Do("wait 2", "click StartIntro", "wait 3");
	}

	protected static void Do (params string[] commands)
	{
		foreach (string command in commands) Program.Command(command);
	}

	protected static string Text (string name)
	{
		GameObject go = GameObject.Find(name);
		return go.GetComponent<TextMesh>() ? go.GetComponent<TextMesh>().text : go.GetComponent<exSpriteFont>().text;
	}

	// From the level select: starts the level and closes its hint.
	protected static void Play (int level)
	{
		Do("click Level " + level, "wait 2");
		if (GameObject.Find("Hint(Clone)")) Do("click OK", "wait 0.1");
	}

	// The board's icons by cell, as the player sees their names.
	protected static Dictionary<(int, int), string> Board ()
	{
		return Player.Show().Select(line => Regex.Match(line, @"^(\w+) (\d+),(\d+) ")).Where(m => m.Success)
			.ToDictionary(m => (int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value)), m => m.Groups[1].Value);
	}

	protected static bool HasLine (Dictionary<(int, int), string> board)
	{
		string At (int c, int r) { string kind; return board.TryGetValue((c, r), out kind) ? kind : null; }
		return board.Any(cell => {
			var (c, r) = cell.Key;
			return At(c + 1, r) == cell.Value && At(c + 2, r) == cell.Value || At(c, r + 1) == cell.Value && At(c, r + 2) == cell.Value;
		});
	}

	static string Name (Dictionary<(int, int), string> board, (int c, int r) cell)
	{
		return board[cell] + " " + cell.c + "," + cell.r;
	}

	// Touches two neighbouring icons whose swap makes a line.
	protected static void Move ()
	{
		var board = Board();
		foreach (var a in board.Keys)
			foreach (var b in new[] { (a.Item1 + 1, a.Item2), (a.Item1, a.Item2 + 1) }.Where(board.ContainsKey)) {
				var swapped = new Dictionary<(int, int), string>(board) { [a] = board[b], [b] = board[a] };
				if (!HasLine(swapped)) continue;
				Do("click " + Name(board, a), "click " + Name(board, b), "wait 0.1");
				return;
			}
		throw new InvalidOperationException("no move on the board");
	}

	protected static void PlayToTheEnd ()
	{
		while (!GameBoard.levelcleared) Move();
		Do("wait 2");
	}
}
