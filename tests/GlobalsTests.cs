using System.IO;
using UnityEngine;
using Xunit;

public class GlobalsTests
{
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
		Assert.True(TabletAfterAwake("SD", iPhoneGeneration.iPad2Gen));
	}
}
