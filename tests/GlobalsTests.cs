/*
 * Tests the Globals and GlobalScale components by loading them straight into a reset Player,
 * without going through GameTest. Each test resets Player, sets the device, screen or config it
 * needs, and builds its objects in the Load callback. It then reads the statics or transforms that
 * result.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GlobalsTests
{
	/// <summary>
	/// Writes the config line to Config.txt in a fresh temp folder, sets UseResourceFileConfig so
	/// Globals reads it, and returns isTablet.
	/// </summary>
	static bool TabletAfterAwake (string config, iPhoneGeneration device)
	{
		Player.Reset(null);
		Player.resourcesFolder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(Player.resourcesFolder, "Config.txt"), config + "\n");
		iPhoneSettings.generation = device;
		Player.Load(() => {
			new GameObject("Main Camera").AddComponent<Camera>();
			new GameObject("Globals").AddComponent<Globals>().UseResourceFileConfig = true;
		});
		return Globals.isTablet;
	}

	[Fact]
	public void AnHDConfigMakesATabletBuildAndAnyOtherKeepsTheDevices ()
	{
		Assert.True(TabletAfterAwake("HD", iPhoneGeneration.iPhone4));
		Assert.False(TabletAfterAwake("SD", iPhoneGeneration.iPhone4));
		// An iPad generation counts as a tablet even with an SD config.
		Assert.True(TabletAfterAwake("SD", iPhoneGeneration.iPad2Gen));
	}

	[Fact]
	public void APortraitScreenTurnsTheCameraAQuarterOnce ()
	{
		Player.Reset(null);
		Screen.width = 640;
		Screen.height = 960;
		Player.Load(() => {
			new GameObject("Main Camera").AddComponent<Camera>();
			new GameObject("Globals").AddComponent<Globals>();
		});
		// One frame runs so the portrait check can turn the camera 90 degrees and swap the
		// reported width to 960.
		Player.Frame();
		Assert.Equal(90, Camera.main.transform.eulerAngles.z);
		Assert.Equal(960, Globals.ScreenWidth);
		// Puts the landscape screen and rotateCamera back so later tests don't start turned.
		Globals.rotateCamera = false;
		Screen.width = 960;
		Screen.height = 640;
	}

	[Fact]
	public void ASetScaleOutlivesAwake ()
	{
		Vector3 half = new Vector3(0.5f, 0.5f, 0.5f);
		GlobalScale scale = null;
		GlobalScaleInGame inGame = null;
		Player.Reset(null);
		Player.Load(() => {
			scale = new GameObject("Scaled").AddComponent<GlobalScale>();
			scale.Scale = half;
			inGame = new GameObject("Scaled in game").AddComponent<GlobalScaleInGame>();
			inGame.Scale = half;
		});
		// Scales set inside the Load callback, before the first frame, must survive Awake and that
		// frame.
		Player.Frame();
		Assert.Equal(half, scale.Scale);
		Assert.Equal(half, inGame.transform.localScale);
	}
}
