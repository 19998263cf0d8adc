/*
 * Checks the splash: left alone it loads the free front end after three seconds, and its quit
 * button ends the game without leaving the splash scene.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashLoadsTheFrontEndInTheFreeVersion()
	{
		Play.Start();
		Assert.Equal("scene_ipad-Intro", Application.loadedLevelName);
		// The splash is a full-screen 1024 x 768 picture at the origin.
		Assert.Contains("picture Intro [0,0 1024x768]", Play.Run("screen"));
		Play.Run("wait 3");
		Assert.Equal("scene_ipad-Frontend", Application.loadedLevelName);
		Assert.Equal(Interface.GameVersion.SEFREE, Interface.Version);
		Assert.Equal(0, PlayerPrefs.GetInt("SEPurchased", 0));
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void TapOnTheSplashQuitEndsTheGame()
	{
		Play.Start();
		// The tap at 942,46 is the splash's quit button. Five seconds pass with the level
		// unchanged, so it stays on scene_ipad-Intro.
		Play.Run("tap 942 46\nwait 5");
		Assert.True(Application.hasQuit);
		Assert.Equal("scene_ipad-Intro", Application.loadedLevelName);
	}
}
