/*
 * Tests the board's match rules, where backgrounds are placed and how the music fades, by starting
 * the game through GameTest and driving it with the player's commands. StartLevel goes from the
 * menu into a level and keeps its GameBoard. Lay then writes a known grid into the board's private
 * kinds field by reflection and invokes its private Place on every cell, so a test knows which
 * swap makes a line. Results are read back from on-screen text, static counters and the console
 * output that GameTest captures.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on: the board's, the backgrounds' placement and the music's.
public class BoardTests : GameTest
{
	GameBoard board;

	void StartLevel (int level)
	{
		Start();
		Do("click Start", "wait 2");
		Play(level);
		// Kept so that Lay can size its grid from this board's columns and rows.
		board = MainGame.gameBoard.GetComponent<GameBoard>();
	}

	// Lays kinds 0 to 4 so that no line stands, with kind 5 (Sock) at the given cells.
	void Lay (params (int c, int r)[] fives)
	{
		int[,] kinds = new int[board.columns, board.rows];
		// Across a row, neighbouring kinds differ by 1 mod 5, and down a column by 2, so no two
		// neighbours match: row 0 reads 0,1,2,3,4,0,1 and row 1 reads 2,3,4,0,1,2,3.
		for (int c = 0; c < board.columns; c++) for (int r = 0; r < board.rows; r++) kinds[c, r] = (c + 2 * r) % 5;
		foreach (var cell in fives) kinds[cell.c, cell.r] = 5;
		// The grid must be written before Place is invoked on the cells below.
		typeof(GameBoard).GetField("kinds", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(board, kinds);
		MethodInfo place = typeof(GameBoard).GetMethod("Place", BindingFlags.Instance | BindingFlags.NonPublic);
		for (int c = 0; c < board.columns; c++) for (int r = 0; r < board.rows; r++) place.Invoke(board, new object[] { c, r });
	}

	[Fact]
	public void ASwapThatMakesALineScoresItAndLowersTheTargetAndOneThatMakesNoneGoesBack ()
	{
		StartLevel(1);
		// With fives at (0,0), (1,0) and (2,1), swapping (2,0) with (2,1) puts a Sock at (2,0) and
		// makes three Socks in row 0.
		Lay((0, 0), (1, 0), (2, 1));
		// These two neighbours make no line when swapped, so both icons must still be found and
		// the score must stay 0.
		Do("click Gift 6,6", "click Tree 5,6", "wait 0.1");
		Assert.True(GameObject.Find("Gift 6,6") && GameObject.Find("Tree 5,6"));
		Assert.Equal("0", Text("Score"));
		Do("click Tree 2,0", "click Sock 2,1", "wait 0.1");
		Assert.Equal("30", Text("Score"));
		// The level starts with a target of 5, and the one line lowers it to 4.
		Assert.Equal("4", Text("Target"));
		Assert.True(GameObject.Find("ScoreFader(Clone)"));
		Assert.Equal("+30", GameObject.Find("ScoreFader(Clone)").GetComponent<exSpriteFont>().text);
		Assert.False(HasLine(Board()));
	}

	[Fact]
	public void LinesOfFourAndOfFiveAreCounted ()
	{
		StartLevel(1);
		// Adding (3,0) makes the same swap yield a row of four, cells 0 to 3.
		Lay((0, 0), (1, 0), (3, 0), (2, 1));
		Do("click Tree 2,0", "click Sock 2,1", "wait 0.1");
		Assert.Equal((1, 0), (GameBoard.match4count, GameBoard.match5count));
		// The second Lay adds (4,0) for a row of five, and match4count stays 1, so the counters
		// add up across moves.
		Lay((0, 0), (1, 0), (3, 0), (4, 0), (2, 1));
		Do("click Tree 2,0", "click Sock 2,1", "wait 0.1");
		Assert.Equal((1, 1), (GameBoard.match4count, GameBoard.match5count));
	}

	[Fact]
	public void ABoardIsDealtWithNoLineAndAPausedBoardIgnoresTouches ()
	{
		StartLevel(1);
		// 49 cells is the 7 by 7 board.
		Assert.Equal(49, Board().Count);
		Assert.False(HasLine(Board()));
		Lay((0, 0), (1, 0), (2, 1));
		// While paused, the same line-making swap must leave the score at 0.
		Do("key escape", "click Tree 2,0", "click Sock 2,1", "wait 0.1");
		Assert.Equal("0", Text("Score"));
		Do("click Resume", "click Tree 2,0", "click Sock 2,1", "wait 0.1");
		Assert.Equal("30", Text("Score"));
	}

	[Fact]
	public void FadingTheMusicOutEndsInAStopAndMusicOffLoadsSilently ()
	{
		Start();
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		MusicScript.FadeMusicOut();
		// After 0.3 s the music is still playing at a lowered volume, and after 0.6 s it has
		// stopped.
		Do("wait 0.3");
		Assert.True(music.isPlaying && music.volume < 1);
		Do("wait 0.3");
		Assert.False(music.isPlaying);
		// With music turned off, Load must neither start the source nor log the track.
		MusicScript.MusicEnabled = false;
		MusicScript.Load("Music3", true);
		Do("wait 0.1");
		Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
		Assert.DoesNotContain("Track 3", output.ToString());
	}

	/// <summary>
	/// The columns are: background id, screen aspect, then the expected x scale, y scale, y
	/// position and z position.
	/// </summary>
	[Theory]
	[InlineData(20, 1.33333f, 0.7816f, 0.7816f, 0.5f, 29)]
	[InlineData(20, 1.77778f, 1.0421f, 1.0421f, 0.5f, 29)]
	[InlineData(5, 1.33333f, 1.3333f, 1f, 0.5f, 29)]
	[InlineData(5, 1.77778f, 1.7778f, 1.3333f, 0.5291f, 29)]
	[InlineData(25, 1.77778f, 1.7778f, 1.3333f, 0.6111f, 11)]
	[InlineData(26, 1.77778f, 1f, 1f, 0.5f, 11)]
	public void ABackgroundIsPlacedAndScaledForItsKindAndTheScreen (int id, float aspect, float scaleX, float scaleY, float y, float z)
	{
		Start();
		Globals.aspect = aspect;
		MainGame main = GameObject.Find("MainGame").GetComponent<MainGame>();
		// SetBackground is a coroutine, so it runs on MainGame and the test then waits a second.
		main.StartCoroutine_Auto(main.SetBackground(id));
		Do("wait 1");
		Transform bkg = GameObject.Find("BKG").transform;
		Assert.Equal(id, MainGame.BackgroundID);
		Assert.Equal(Camera.main.transform, bkg.parent);
		Assert.Equal(Camera.main.transform.position.x, bkg.position.x, 3);
		Assert.Equal(new[] { scaleX, scaleY, y, z }, new[] { bkg.localScale.x, bkg.localScale.y, bkg.position.y, bkg.position.z }, new Tolerance());
	}

	/// <summary>
	/// Passes when floats are within 0.001 of each other. GetHashCode returns 0 for every value, so
	/// the comparison rests on Equals alone.
	/// </summary>
	class Tolerance : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals (float a, float b) { return System.Math.Abs(a - b) < 0.001f; }
		public int GetHashCode (float f) { return 0; }
	}
}
