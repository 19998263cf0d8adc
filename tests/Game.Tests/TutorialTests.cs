/*
 * Runs career sessions (GameType 0), where each beach loads its tutorial coach, and walks its
 * pages with the Next and Skip taps or a pad. EndPage steps single frames until the end page's
 * texts appear, so wins, losses and retries can be read right away. Tests force the outcome by
 * setting the score or timer on gm, or by unlocking achievements, then check the unlock, NextBeach
 * and mondoPoints prefs. The version test changes Interface.Version and resets it in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
		// GameType 0 makes Play.Session load a career session with its beach's tutorial.
		return Play.Session(beach, 0, pad, false);
	}

	/// <summary>Runs frames until the tutorial has put up its end page and its buttons have come in, and answers that
	/// page's texts; the session goes on until that page's Next.</summary>
	static string EndPage(GameManager gm)
	{
		// Every frame the texts are rebuilt from all GuiObjects, so only the current page counts.
		// The loop stops when "Next Beach" (win) or "Main Menu" (loss) shows, or after 3000
		// frames. tutorialComplete is still false after the extra two seconds, because only that
		// page's Next completes it.
		string texts = "";
		for (int i = 0; i < 3000 && !texts.Contains("Next Beach") && !texts.Contains("Main Menu"); i++)
		{
			Program.Frames(1);
			texts = "";
			foreach (GuiObject o in UnityEngine.Object.FindObjectsOfType(typeof(GuiObject)))
				texts += o.Text.text + "\n";
		}
		Play.Run("wait 2");
		Assert.False(gm.tutorialComplete);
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
		// The third Next, on the Surf page, removes every gui element.
		Assert.DoesNotContain("gui ", Play.Run(Next + "screen"));

		// With a score of 2000, CHEATIT, and the timer set to 10 seconds, the session ends in a
		// win. The page reports 99 mondo points and opens Tamarindo.
		gm.ui.score.score = 2000f;
		Achievements.CHEATIT();
		gm.ui.timer.currentTime = 10f;
		string win = EndPage(gm);
		Assert.Contains("Olé! You scored 2000 and earned 99 mondo points.\nTamarindo in Costa Rica is open now.", win);
		Assert.Contains("Next Beach", win);
		Assert.Contains("gui     Speech \"Olé!", Play.Run("screen"));
		// That page's Next goes back to the front end and saves the unlock, the next beach and the
		// 99 mondo points.
		Play.Run(Next);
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
		// Three pages, then three seconds in which the timer stays stopped.
		Play.Run(Next + Next + Next + "wait 3");
		Assert.True(gm.ui.timer.StopTime);
		// Unlocking Tube Riding makes the coach come back with "Nice barrel!" and lets the clock
		// run again within seven seconds.
		gm.achievements.UnlockAchievement("Tube Riding");
		Play.Run("wait 7");
		Assert.False(gm.ui.timer.StopTime);
		Assert.Contains("gui     Speech \"Nice barrel!", Play.Run("screen"));
		float clock = gm.ui.timer.currentTime;
		Play.Run(Skip + "wait 1");
		Assert.True(gm.ui.timer.currentTime < clock - 0.5f);
		// A zero timer ends the session, and the end page's Next returns to the front end.
		gm.ui.timer.currentTime = 0f;
		EndPage(gm);
		Play.Run(Next);
		Assert.Equal("scene_ipad-Frontend", Application.loadedLevelName);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void AtBurleighHeadsThePagesLeadToTheSurfUntilAnAerialThenToTheLastPages()
	{
		GameManager gm = Career("BurleighHeads");
		// Eleven Next taps go through every opening page. The surf then runs at full time scale
		// with skipPressed set.
		Play.Run(string.Concat(Enumerable.Repeat(Next, 11)));
		Assert.DoesNotContain("gui ", Play.Run("screen"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(gm.skipPressed);
		// An aerial brings up the coach's next page within three seconds. Its Next returns to full
		// speed with the clock running.
		gm.achievements.UnlockAchievement("Aerial");
		Assert.Contains("gui     Speech \"Great Aerial!", Play.Run("wait 3\nscreen"));
		float clock = gm.ui.timer.currentTime;
		Play.Run(Next);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(gm.ui.timer.currentTime < clock - 0.5f);
	}

	[Fact]
	public void TheOlderTutorialShowsItsPageThenItsEndPageUntilNext()
	{
		// This tutorial has its Next at 960,24. The first tap shows the welcome and the second
		// starts the surf.
		const string OlderNext = "tap 960 24\nwait 2\n";
		GameManager gm = Career("FernandoDeNoronha");
		Assert.Contains("Welcome to Fernando de Noronha", Play.Run(OlderNext + "screen"));
		Play.Run(OlderNext);
		Assert.Equal(1f, Time.timeScale);
		gm.ui.timer.currentTime = 0f;
		// A zero timer puts up "Time is up!" with a score of 0, and a Main Menu button whose Next
		// returns to the front end.
		string end = Play.Run("wait 2\nscreen");
		Assert.Contains("Time is up! You scored 0", end);
		Assert.Contains("nextButtonText \"Main Menu\"", end);
		Play.Run(OlderNext);
		Assert.Equal("scene_ipad-Frontend", Application.loadedLevelName);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void APadTurnsThePagesAndSkipLeavesThemForTheSurf()
	{
		GameManager gm = Career("BurleighHeads", "NVIDIA Corporation NVIDIA Controller v01.01");
		Assert.Contains("G'day and welcome to Burleigh Heads!", Play.Run("screen"));
		// A turns the page, and the game stays paused at time scale 0 while pages show.
		Assert.Contains("gui     Title \"Tap the arrow to go stright to the wave.\"", Play.Run("button a\nwait 2\nscreen"));
		Assert.Equal(0f, Time.timeScale);
		// B skips the remaining pages, sets skipPressed and restores time scale 1. The start taps
		// then bring up the timer.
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
		// Skip, then the start tap. A score of 1000 at time zero loses, earning 25 mondo points
		// and no unlock.
		Play.Run(Skip + "tap 512 300\nwait 2");
		gm.ui.score.score = 1000f;
		gm.ui.timer.currentTime = 0f;
		string lose = EndPage(gm);
		Assert.Contains("You scored 1000 and earned 25 mondo points.\nThe goals of this beach are not all done yet.", lose);
		Assert.Contains("Main Menu", lose);
		Play.Run(Next);
		Assert.Equal("scene_ipad-Frontend", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("PuertoEscondidounlocked"));
		// NextBeach stays empty, and the score and mondo points are still saved.
		Assert.Equal("", PlayerPrefs.GetString("NextBeach"));
		Assert.Equal(1000, PlayerPrefs.GetInt("LastScore"));
		Assert.Equal(25, PlayerPrefs.GetInt("mondoPoints"));
	}

	[Fact]
	public void RetryOnTheLosePageBringsTheSameBeachBackWithItsCoach()
	{
		GameManager gm = Career("BurleighHeads");
		Play.Run(Skip);
		gm.ui.timer.currentTime = 0f;
		// On the lose page, Retry sits where Skip does, so the Skip tap reloads the same beach
		// with its first coach page.
		Assert.Contains("Retry", EndPage(gm));
		Play.Run(Skip + "wait 1");
		Assert.Equal("scene_game", Application.loadedLevelName);
		Assert.Equal("BurleighHeads", PlayerPrefs.GetString("location"));
		Assert.Contains("G'day and welcome to Burleigh Heads!", Play.Run("screen"));
		Assert.Equal(0, PlayerPrefs.GetInt("Uluwatuunlocked"));
		Assert.Equal(0, EngineLoop.ExceptionCount);

		// the pad's B is Skip on the coach's pages and Retry on the end page
		gm = Career("Mundaka", "NVIDIA Corporation NVIDIA Controller v01.01");
		Play.Run("button b\nwait 2");
		Assert.True(gm.skipPressed);
		gm.ui.timer.currentTime = 0f;
		Assert.Contains("Retry", EndPage(gm));
		Play.Run("button b\nwait 3");
		Assert.Equal("scene_game", Application.loadedLevelName);
		Assert.Contains("Welcome to Mundaka, Spain!", Play.Run("screen"));
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void AtEachCareerBeachTheEnergyFillsToTheLevelThatItsGoalsTricksAskFor()
	{
		// the energy level that a trick asks for (AerialState, TrickState, FloaterTrickState); the others ask for 1
		Dictionary<LocationTrick.TricksNum, float> level = new Dictionary<LocationTrick.TricksNum, float>();
		// Tricks not listed in the table ask for an energy level of 1.
		foreach (LocationTrick.TricksNum trick in new[] { LocationTrick.TricksNum.AirReverse, LocationTrick.TricksNum.BacksideAirReverse, LocationTrick.TricksNum.Roll, LocationTrick.TricksNum.AlleyOop, LocationTrick.TricksNum.BacksideAlleyOop, LocationTrick.TricksNum.NoseRiding, LocationTrick.TricksNum.FloaterNoseRiding })
			level[trick] = 2f;
		foreach (LocationTrick.TricksNum trick in new[] { LocationTrick.TricksNum.Superman, LocationTrick.TricksNum.Backflip, LocationTrick.TricksNum.Kickflip, LocationTrick.TricksNum.RodeoFlip })
			level[trick] = 3f;
		// The 17 career beaches come from the first session's LocationManager list.
		string[] beaches = Career("BurleighHeads").GetComponent<LocationManager>().locations.Select(l => l.name).ToArray();
		Assert.Equal(17, beaches.Length);
		foreach (string beach in beaches)
		{
			GameManager gm = Career(beach);
			// Each beach starts its own session, gets 3 energy, and must then reach every goal
			// trick's level. A failure names the beach and the trick.
			gm.ui.energy.IncrementEnergy(3f);
			foreach (LocationTrick goal in gm.GetComponent<LocationManager>().GetLocation(beach).LocationTricks)
				Assert.True(gm.ui.energy.currentEnergy >= (level.ContainsKey(goal._trick) ? level[goal._trick] : 1f), beach + ": " + goal._trick);
		}
	}

	[Fact]
	public void TheVersionChoosesTheBeachsTutorialSEOrTutorialVE()
	{
		try
		{
			// In the free SE version, Burleigh Heads loads its BurlSE tutorial and no Burl.
			Career("BurleighHeads");
			Assert.Equal(Interface.GameVersion.SEFREE, Interface.Version);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(BurlSE)));
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(Burl)));
			// Switching to DALRADEX and reloading through LOADING brings in Burl instead. Its
			// first page text holds a literal backslash-n.
			Interface.Version = Interface.GameVersion.DALRADEX;
			Application.LoadLevel("scene_ipad-LOADING");
			Play.Run("wait 1");
			Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(Burl)));
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(BurlSE)));
			Assert.Contains("Welcome to Burleigh Heads!\\nI'm your coach on this surf trip.", Play.Run("screen"));
		}
		finally
		{
			// Interface.Version is static, so it is reset to the free version for later tests.
			Interface.Version = Interface.GameVersion.SEFREE;
		}
	}
}
