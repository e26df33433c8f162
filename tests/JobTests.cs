/*
 * Tests whole jobs by starting the game through GameTest.Start and clicking through its menus with
 * waits that let each scene's fades finish. They check the objects that are present, statics on
 * MainGame and GameBoard, saved PlayerPrefs and the captured console output, and most end by
 * asserting that Player.errors is 0. Background 20 is the one each test expects once it is back at
 * the main menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, played through the scenes as the example program joins them.
public class JobTests : GameTest
{
	[Fact]
	public void StartUpPlaysTheIntroThenShowsTheMainMenu ()
	{
		Start(intro: true);
		Do("wait 0.1");
		// The fade is fully opaque just after start, and by the end of the intro it is clear.
		Assert.Equal(1, GameObject.Find("Fade").renderer.material.GetColor("_TintColor").a);
		Do("wait 8");
		Assert.True(GameObject.Find("StartIntro"));
		Do("wait 6");
		Assert.False(GameObject.Find("StartIntro"));
		Assert.Equal(20, MainGame.BackgroundID);
		Assert.True(GameObject.Find("Start"));
		Assert.Equal(0, GameObject.Find("Fade").renderer.material.GetColor("_TintColor").a);
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void ATouchSkipsTheIntro ()
	{
		Start();
		Assert.False(GameObject.Find("StartIntro"));
		Assert.True(GameObject.Find("Start"));
		// Start skips the intro by clicking StartIntro, and menu music track 0 must be logged.
		Assert.Contains("Music: Track 0", output.ToString());
	}

	[Fact]
	public void AnOptionsToggleSavesItsPreferenceAndReachesMainGame ()
	{
		Start();
		Do("click Options", "wait 2", "click TimedMode", "click TipsEnabled", "click TabletEnabled");
		// Reading with a default of 1 shows that a 0 was actually saved.
		Assert.Equal(0, PlayerPrefs.GetInt("TimedMode", 1));
		Assert.False(MainGame.TimedMode);
		Assert.False(MainGame.TipsEnabled);
		Assert.Equal(100, MainGame.FinalLevel);
		Do("click OK", "wait 3");
		Assert.Equal(20, MainGame.BackgroundID);
		Assert.True(GameObject.Find("Start"));
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void CreditsOpenAndCloseBackToTheMenu ()
	{
		Start();
		Do("click Credits", "wait 2");
		Assert.True(GameObject.Find("CreditsScreen"));
		Do("click OK", "wait 3");
		Assert.False(GameObject.Find("CreditsScreen"));
		Assert.Equal(20, MainGame.BackgroundID);
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void ALevelPlayedToItsEndShowsItsResultsAndOpensTheNext ()
	{
		Start();
		Do("click Start", "wait 2");
		Play(1);
		Assert.Equal("5", Text("Target"));
		// PlayToTheEnd keeps making line-making swaps until levelcleared is set.
		PlayToTheEnd();
		Assert.Equal("0", Text("Target"));
		Assert.Equal("Level 1 Completed", Text("title"));
		Assert.Matches(@"^0:0\d$", Text("time"));
		// Time left reads 2:5x followed by a bonus in whole tens.
		Assert.Matches(@"^2:5\d \(\+\d+0\)$", Text("timeLeft"));
		Assert.Equal(Text("Score"), Text("score"));
		Assert.True(int.Parse(Text("matches")) >= 5);
		Assert.Equal(GameBoard.match4count.ToString(), Text("match4"));
		Assert.Equal(GameBoard.match5count.ToString(), Text("match5"));
		Do("click OK", "wait 3");
		Assert.False(GameBoard.gameStarted);
		Assert.True(GameObject.Find("LevelSelect(Clone)"));
		// Clearing level 1 saves LevelReached as 2.
		Assert.Equal(2, PlayerPrefs.GetInt("LevelReached"));
		Play(2);
		Assert.True(GameBoard.gameStarted);
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void ALockedLevelDoesNotStart ()
	{
		Start(preferences: "LevelReached=10");
		// With nothing owned, only 4 levels are unlocked, so level 5 stays shut.
		Do("click Start", "wait 2", "click Level 5", "wait 2");
		IAP.SetOwnedForTest(1);
		// Owning product 1 unlocks up to 50 levels, but level 11 is still past LevelReached 10, so
		// only level 10 starts.
		Do("click Level 11", "wait 2");
		Assert.False(GameBoard.gameStarted);
		Assert.True(GameObject.Find("LevelSelect(Clone)"));
		Play(10);
		Assert.True(GameBoard.gameStarted);
	}

	[Fact]
	public void PauseResumesRestartsHelpsAndQuitsToTheMenu ()
	{
		Start();
		Do("click Start", "wait 2");
		Play(1);
		Do("key escape", "wait 1");
		Assert.True(GameBoard.gamePaused);
		Assert.True(GameObject.Find("PauseMenu").transform.position.y > 0.4f);
		Do("click Resume", "wait 1");
		Assert.False(GameBoard.gamePaused);
		string before = string.Join(" ", Board().Values);
		Do("click Pause", "click Restart", "wait 2");
		Assert.False(GameBoard.gamePaused);
		// A restart deals a new layout, so the icon sequence differs.
		Assert.NotEqual(before, string.Join(" ", Board().Values));
		Do("click Pause", "click Help", "wait 1");
		Assert.True(GameObject.Find("HelpObject(Clone)"));
		Do("click OK", "wait 1", "click Pause Quit", "wait 3");
		Assert.False(GameBoard.gameStarted);
		Assert.Equal(20, MainGame.BackgroundID);
		// After quitting, the player sees no board cells.
		Assert.Empty(Board());
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void TheMenuKeyLeavesLevelSelectForTheMenuAndQuitsFromTheMenu ()
	{
		Start();
		Do("click Start", "wait 2");
		// On level select the menu key returns to the menu without quitting; a second press on the
		// menu quits.
		Player.Key("menu", 25);
		Do("wait 2");
		Assert.False(Player.quit);
		Assert.True(GameObject.Find("Start"));
		Do("key menu", "wait 1");
		Assert.True(Player.quit);
	}

	[Fact]
	public void TheStoreDeclinesAPurchaseAndTheUpsellClosesBackToTheMenu ()
	{
		Start();
		Do("click Unlock", "wait 2", "click Buy", "wait 1");
		Assert.True(GameObject.Find("PayFail(Clone)"));
		Do("click OK", "wait 1");
		Assert.False(GameObject.Find("PayFail(Clone)"));
		// A declined purchase leaves the 4 free levels.
		Assert.Equal(4, MainGame.GetUnlockedLevels());
		Do("click Close", "wait 3");
		Assert.Equal(20, MainGame.BackgroundID);
		Assert.True(GameObject.Find("Start"));
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void CompletingTheFinalLevelShowsGameCompleteThenCreditsThenTheMenu ()
	{
		Start(preferences: "LevelReached=50");
		IAP.SetOwnedForTest(1);
		Do("click Start", "wait 2");
		Play(50);
		PlayToTheEnd();
		Do("click OK", "wait 3");
		// Clearing level 50 shows background 21, and Continue then OK returns to the menu.
		Assert.Equal(21, MainGame.BackgroundID);
		Do("click Continue", "wait 2", "click OK", "wait 3");
		Assert.Equal(20, MainGame.BackgroundID);
		Assert.True(GameObject.Find("Start"));
		Assert.Contains("Sound: HoHoHo", output.ToString());
		Do("click Options", "wait 2", "click Credits", "wait 2", "click OK", "wait 3");
		// Credits opened from Options use background 23 and close back to Options.
		Assert.Equal(23, MainGame.BackgroundID);
		Assert.True(GameObject.Find("OptionsScreen"));
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void TheDemosBuyLinkAndMoreGamesOpenTheirUrls ()
	{
		Start(demo: true);
		// In the demo, both the buy link and more games go out through OpenURL.
		Do("click Buy full game", "click More games");
		Assert.Contains("OpenURL: http://www.shop.example/phone\n", output.ToString().Replace("\r", ""));
		Assert.Contains("OpenURL: itms-apps://", output.ToString());
	}

	[Fact]
	public void AKongregateDemosBuyLinkSendsTheWebShopScript ()
	{
		Start(demo: true, kongregate: true);
		Do("click Buy full game");
		Assert.Contains("ExternalEval: if('1'!='2') { top.location.href ='http://www.shop.example/buytrack.php?id=61'; }", output.ToString());
		// With the kongregate flag, the buy link goes out only through ExternalEval and never
		// through OpenURL.
		Assert.DoesNotContain("OpenURL:", output.ToString());
		Assert.Equal(0, Player.errors);
	}

	// A Nook build plays on the 8x8 board to level 100; with its small levelset the saved tablet
	// toggle decides.
	[Theory]
	[InlineData(false, 0, 7, 100)]
	[InlineData(true, 0, 6, 50)]
	[InlineData(true, 1, 7, 100)]
	public void TheNookBuildsChooseTheirBoard (bool nookSmall, int tabletEnabled, int last, int finalLevel)
	{
		Start(nook: true, nookSmall: nookSmall, preferences: "TabletEnabled=" + tabletEnabled);
		Do("click Start", "wait 2");
		Play(1);
		// The largest key is the bottom-right cell, so (7,7) means an 8 by 8 board and (6,6) a 7
		// by 7 one.
		Assert.Equal((last, last), Board().Keys.Max());
		Assert.Equal(finalLevel, MainGame.FinalLevel);
	}
}
