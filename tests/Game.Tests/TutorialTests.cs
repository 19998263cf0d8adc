using System;
using UnityEngine;
using Xunit;

/// <summary>The beach tutorials, job 13: a career session loads its beach's tutorial, whose pages show on the screen,
/// turn with Next and go with Skip; winning unlocks the next beach.</summary>
public class TutorialTests
{
	// Next and Skip, as the tutorials place them
	const string Next = "tap 950 77\nwait 2\n", Skip = "tap 860 700\nwait 2\n";

	static GameManager Career(string beach, string pad = null)
	{
		return Play.Session(beach, 0, pad, false);
	}

	/// <summary>Runs frames until the tutorial has put up its end page (GameManager then leaves the session at once)
	/// and answers that page's texts.</summary>
	static string EndPage(GameManager gm)
	{
		for (int i = 0; i < 3000 && !gm.tutorialComplete; i++)
			Program.Frames(1);
		Assert.True(gm.tutorialComplete);
		string texts = "";
		foreach (GuiObject o in UnityEngine.Object.FindObjectsOfType(typeof(GuiObject)))
			texts += o.Text.text + "\n";
		return texts;
	}

	[Fact]
	public void ACareerSessionRunsItsTutorialFromTheFirstPageToTheWinPageAndUnlocksTheNextBeach()
	{
		GameManager gm = Career("Mundaka");
		string first = Play.Run("screen");
		Assert.Contains("gui     Speech \"Welcome to Mundaka, Spain!", first);
		Assert.Contains("gui     Next \"Next\"", first);
		Assert.Contains("gui     Skip \"Skip\"", first);
		string last = Play.Run(Next + "screen");
		Assert.Contains("gui     Speech \"To win here: ride the tube", last);
		Assert.Contains("gui     Next \"Surf\"", last);
		Assert.DoesNotContain("gui ", Play.Run(Next + "screen"));

		gm.ui.score.score = 2000f;
		Achievements.CHEATIT();
		gm.ui.timer.currentTime = 10f;
		string win = EndPage(gm);
		Assert.Contains("Olé! You scored 2000 and earned 99 mondo points.\nTamarindo in Costa Rica is open now.", win);
		Assert.Contains("Next Beach", win);
		Play.Run("wait 2");
		Assert.Equal("scene_ipad-Frontend", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("Tamarindounlocked"));
		Assert.Equal("Tamarindo", PlayerPrefs.GetString("NextBeach"));
		Assert.Equal(99, PlayerPrefs.GetInt("mondoPoints"));
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void AtUluwatuTheClockRunsAgainAfterTheCoachsPagesAndTheSessionLeavesAtZero()
	{
		GameManager gm = Career("Uluwatu");
		Play.Run(Next + Next + Next + "wait 3");
		Assert.True(gm.ui.timer.StopTime);
		gm.achievements.UnlockAchievement("Tube Riding");
		Play.Run("wait 7");
		Assert.False(gm.ui.timer.StopTime);
		Assert.Contains("gui     Speech \"Nice barrel!", Play.Run("screen"));
		float clock = gm.ui.timer.currentTime;
		Play.Run(Skip + "wait 1");
		Assert.True(gm.ui.timer.currentTime < clock - 0.5f);
		gm.ui.timer.currentTime = 0f;
		Play.Run("wait 2");
		Assert.Equal("scene_ipad-Frontend", Application.loadedLevelName);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void APadTurnsThePagesAndSkipLeavesThemForTheSurf()
	{
		GameManager gm = Career("BurleighHeads", "NVIDIA Corporation NVIDIA Controller v01.01");
		Assert.Contains("G'day and welcome to Burleigh Heads!", Play.Run("screen"));
		Assert.Contains("gui     Title \"Tap the arrow to go stright to the wave.\"", Play.Run("button a\nwait 2\nscreen"));
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain("gui ", Play.Run("button b\nwait 2\nscreen"));
		Assert.True(gm.skipPressed);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("TimerText", Play.Run("tap 512 300\nwait 2\ntap 512 650\nwait 1\nscreen"));
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void ALostTutorialUnlocksNothing()
	{
		GameManager gm = Career("HuntingtonBeach");
		Play.Run(Skip + "tap 512 300\nwait 2");
		gm.ui.score.score = 1000f;
		gm.ui.timer.currentTime = 0f;
		string lose = EndPage(gm);
		Assert.Contains("You scored 1000 and earned 25 mondo points.\nThe goals of this beach are not all done yet.", lose);
		Assert.Contains("Main Menu", lose);
		Play.Run("wait 2");
		Assert.Equal("scene_ipad-Frontend", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("PuertoEscondidounlocked"));
		Assert.Equal("", PlayerPrefs.GetString("NextBeach"));
		Assert.Equal(1000, PlayerPrefs.GetInt("LastScore"));
		Assert.Equal(25, PlayerPrefs.GetInt("mondoPoints"));
	}

	[Fact]
	public void TheVersionChoosesTheBeachsTutorialSEOrTutorialVE()
	{
		try
		{
			Career("BurleighHeads");
			Assert.Equal(Interface.GameVersion.SEFREE, Interface.Version);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(BurlSE)));
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(Burl)));
			Interface.Version = Interface.GameVersion.DALRADEX;
			Application.LoadLevel("scene_ipad-LOADING");
			Play.Run("wait 1");
			Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(Burl)));
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(BurlSE)));
			Assert.Contains("Welcome to Burleigh Heads!\\nI'm your coach on this surf trip.", Play.Run("screen"));
		}
		finally
		{
			Interface.Version = Interface.GameVersion.SEFREE;
		}
	}
}
