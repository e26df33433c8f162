/*
 * Tests pure game rules on statics, without loading a scene: which levels are unlocked, background
 * ids, time strings and time left. Parallel runs are turned off for the assembly because these
 * tests and the scene tests share the game's statics.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
	[Theory]
	[InlineData(false, new int[0], 4)]
	[InlineData(false, new[] { 0 }, 50)]
	[InlineData(false, new[] { 2 }, 50)]
	[InlineData(true, new[] { 0 }, 4)]
	[InlineData(true, new[] { 1 }, 50)]
	[InlineData(true, new[] { 1, 2 }, 100)]
	[InlineData(true, new[] { 3 }, 100)]
	public void UnlockedLevelsFollowTheProductsOwnedAndThePhoneCap (bool tablet, int[] owned, int levels)
	{
		Globals.isTablet = tablet;
		// Sets which products are owned. With none there are 4 levels, a phone is capped at 50
		// whichever product it owns, and a tablet owning products 1 and 2 or product 3 reaches
		// 100.
		IAP.SetOwnedForTest(owned);
		Assert.Equal(levels, MainGame.GetUnlockedLevels());
		Assert.Equal(levels, MainGame.UnlockedLevels);
		// Clears the owned products so the next case starts from none.
		IAP.SetOwnedForTest();
	}

	[Theory]
	[InlineData(true, 0, 0)]
	[InlineData(true, 1, 1)]
	[InlineData(true, 3, 1)]
	[InlineData(true, 4, 2)]
	[InlineData(true, 85, 9)]
	[InlineData(true, 86, 10)]
	[InlineData(true, 100, 11)]
	[InlineData(false, 2, 2)]
	[InlineData(false, 5, 3)]
	[InlineData(false, 50, 11)]
	public void BackgroundIdChangesAtEachBoundary (bool tablet, int level, int id)
	{
		Globals.isTablet = tablet;
		// On a tablet, level 1 to 3 gives id 1, 4 gives 2, 85 gives 9, 86 gives 10 and 100 gives
		// 11. On a phone, id 11 is already reached at level 50.
		Assert.Equal(id, MainGame.GetBackgroundId(level));
	}

	[Theory]
	[InlineData(75.4f, "1:15")]
	[InlineData(5f, "0:05")]
	[InlineData(0f, "0:00")]
	[InlineData(-3f, "0:00")]
	public void TimeStringShowsWholeMinutesAndSeconds (float seconds, string shown)
	{
		// 75.4 seconds is cut down to 1:15, and negative times read 0:00.
		Assert.Equal(shown, Timer.TimeString(seconds));
	}

	[Fact]
	public void TimeLeftCountsDownOnlyInTimedMode ()
	{
		Timer timer = new Timer { levelTime = 60 };
		MainGame.TimedMode = true;
		GameBoard.GameTime = 20;
		// Time left is levelTime minus GameTime, never below 0 (60 - 70 gives 0), and it is 0 when
		// timed mode is off.
		Assert.Equal(40, timer.GetTimeLeft());
		GameBoard.GameTime = 70;
		Assert.Equal(0, timer.GetTimeLeft());
		MainGame.TimedMode = false;
		GameBoard.GameTime = 20;
		Assert.Equal(0, timer.GetTimeLeft());
		// Puts TimedMode back on for later tests.
		MainGame.TimedMode = true;
	}
}
