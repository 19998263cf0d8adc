/*
 * Runs timed surf sessions loaded through Play.Session, then steps frames in tenths of a second
 * with Until and checks the GameManager: player and wave states, score, energy, timer, and the
 * prefs written when a session ends. Touch 0 drives the left on-screen stick around 106,106 and
 * touch 2 a right one around 917,106. Taps at 512,300 and 512,650 start the session. Several tests
 * set the score or the timer directly on gm to skip waiting. They then check what the game does
 * with those values in the frames that follow.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Surf sessions, jobs 9 to 12: the front end's choice loads LOADING, which loads the session.</summary>
public class SessionTests
{
	static GameManager Session(string beach, string pad, bool tilt = false)
	{
		// GameType 1 is the timed session, with no tutorial pages in the way.
		return Play.Session(beach, 1, pad, tilt);
	}

	/// <summary>Runs tenths of a second until the condition holds, at most for the seconds given.</summary>
	static bool Until(Func<bool> done, float seconds)
	{
		// The condition is checked before each tenth of a second, so nothing runs if it already
		// holds. A 15-second limit gives about 150 steps, maybe one more from float rounding. The
		// last check is returned, so a condition met on the final step still counts.
		for (float t = 0f; t < seconds && !done(); t += 0.1f)
			Play.Run("wait 0.1");
		return done();
	}

	static bool WaveNear(GameManager gm)
	{
		// Near means an active wave whose z is less than 5 units ahead of the surfer. A wave that
		// has already passed also counts.
		return gm.wave.state != WaveState.Inactive && gm.wave.transform.position.z - gm.player.workingPosition.z < 5f;
	}

	/// <summary>With the on-screen sticks: into the water, the arrow to the peak, turned to the shore, paddling as
	/// the wave comes, standing up and surfing.</summary>
	static void CatchAWave(GameManager gm)
	{
		// Pushes the left stick up for a second after the start taps, to head out. Once the wave
		// is near, the stick is pushed up again and held until the surfer stands and surfs, then
		// released.
		Play.Run("tap 512 300\nwait 2\ntap 512 650\ndown 0 106 106\nmove 0 106 10\nwait 1\nup 0");
		Assert.True(Until(() => WaveNear(gm), 15f));
		Play.Run("down 0 106 106\nmove 0 106 10");
		Assert.True(Until(() => gm.player.GetState() == EPlayerState.E_PS_SURFING, 10f));
		Play.Run("up 0");
	}

	static string Screen()
	{
		return Play.Run("screen");
	}

	[Fact]
	public void ASessionAtTheChosenBeachRunsItsClockDownAndGoesBackToTheFrontEnd()
	{
		GameManager gm = Session("Uluwatu", null);
		// The environment is an instantiated copy, so "(Clone)" is removed from its name before
		// comparing.
		Assert.Equal("Uluwatu", gm.environment.name.Replace("(Clone)", ""));
		Assert.Equal("Uluw", gm.environment.TutorialSE);
		Assert.False(gm.beach.gameObject.active);
		Assert.Equal(EPlayerState.E_PS_ON_BOAT, gm.player.GetState());

		Play.Run("tap 512 300\nwait 2\ntap 512 650");
		Assert.True(Until(() => gm.wave.state != WaveState.Inactive, 6f));
		// The timer text begins "01:5", that is between 1:50 and 1:59 left once the first wave is
		// active.
		Assert.Contains("text    TimerText \"01:5", Screen());

		// Up to 130 seconds for the clock to run out. The session then leaves through LOADING, and
		// one second later the front end is loaded.
		Assert.True(Until(() => Application.loadedLevelName != "scene_game", 130f));
		Assert.Equal("scene_ipad-LOADING", Application.loadedLevelName);
		Play.Run("wait 1");
		Assert.Equal("scene_ipad-Frontend", Application.loadedLevelName);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void APadAndTiltTakeTheSurferFromTheShoreOntoAWave()
	{
		// A session with tilt control and a named pad connected.
		GameManager gm = Session("BurleighHeads", "Moga Pro HID", true);
		Assert.True(Until(() => gm.player.GetState() == EPlayerState.E_PS_PADDLE, 3f));
		// Y sends the surfer straight out, past z 140.
		Play.Run("button y");
		Assert.True(gm.player.workingPosition.z > 140f);
		// Pulling the stick down while sitting turns the surfer.
		Play.Run("stick left 0 -1\nwait 0.1");
		Assert.Equal(EPlayerState.E_PS_SIT_TURN, gm.player.GetState());
		Play.Run("wait 1\nstick left 0 0");
		Assert.True(Until(() => WaveNear(gm), 15f));
		// Holding the stick at -0.7 as the wave comes makes the surfer stand, then surf.
		Play.Run("stick left 0 -0.7");
		Assert.True(Until(() => gm.player.GetState() == EPlayerState.E_PS_STANDING, 10f));
		Assert.True(Until(() => gm.player.GetState() == EPlayerState.E_PS_SURFING, 3f));
		float x = gm.player.workingPosition.x;
		// With the stick released, the tilt alone carves along the wave, more than 5 units in x
		// within a second.
		Play.Run("stick left 0 0\ntilt 0 -0.6 -0.8\nwait 1");
		Assert.Equal(EPlayerState.E_PS_SURFING, gm.player.GetState());
		Assert.True(gm.player.workingPosition.x > x + 5f);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void AnAerialOffTheLipScoresFillsEnergyAndShowsOnTheHud()
	{
		GameManager gm = Session("BurleighHeads", null);
		CatchAWave(gm);
		// Touch 0 is held to the right along the wave until it breaks. The score is read just
		// before the trick.
		Play.Run("down 0 106 106\nmove 0 190 106");
		Assert.True(Until(() => gm.wave.state == WaveState.Breaking, 5f));
		float score = gm.ui.score.score;
		// Touch 0 moves up while touch 2 pushes the right stick up, which launches the aerial.
		Play.Run("move 0 106 190\ndown 2 917 106\nmove 2 917 190");
		Assert.True(Until(() => gm.player.GetState() == EPlayerState.E_PS_AERIAL, 2f));
		Assert.True(gm.ui.score.score > score + 100f);
		Assert.True(gm.achievements.CheckTrick("Aerial"));
		// SurfingStats.tricks reads 1, so exactly one trick has been counted.
		Assert.Equal(1, SurfingStats.tricks);
		string effects = Screen();
		Assert.Contains("sprite  AchieveIcon", effects);
		Assert.Contains("sprite  ScoreDigit", effects);
		// Two seconds after release, the HUD score text matches the truncated score, and the first
		// energy tab is no longer drawn at zero width.
		Play.Run("up 0\nup 2\nwait 2");
		string screen = Screen();
		Assert.Contains("text    ScoreValue \"" + (int)gm.ui.score.score + "\"", screen);
		Assert.DoesNotContain("sprite  EnergyTab0 [364,222 0x24]", screen);
		Assert.True(gm.ui.energy.currentEnergy > 0.15f);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void ThePauseMenuListsTricksChangesTheRiderAndRetriesOrQuitsWithYesOrNo()
	{
		GameManager gm = Session("BurleighHeads", null);
		// 969,676 is the pause button.
		Play.Run("tap 512 300\nwait 2\ntap 969 676\nwait 0.5");
		Assert.Contains("text    Resume \"Resume\"", Screen());

		// the big head cheat: the left stick left and right three times
		Play.Run("down 0 106 106\nmove 0 10 106\nmove 0 200 106\nmove 0 10 106\nmove 0 200 106\nmove 0 10 106\nmove 0 200 106\nmove 0 10 106\nup 0");
		// Six direction changes on touch 0 while paused turn on the big head.
		Assert.True(gm.player.playerAnimation.bigHead);

		// 830,420 opens the trick list. Two taps at 512,230 show one trick's text, and two taps at
		// 130,60 go back to the pause menu.
		Play.Run("tap 830 420\nwait 0.5");
		string list = Screen();
		Assert.Contains("text    Back \"Back\"", list);
		Assert.Contains("sprite  icon", list);
		Play.Run("tap 512 230\ntap 512 230\nwait 0.5");
		Assert.Contains("text    TrickText \"", Screen());
		Play.Run("tap 130 60\nwait 0.5\ntap 130 60\nwait 0.5");
		Assert.Contains("text    Quit \"Quit\"", Screen());

		// The clock is read while paused. Quit then No at 690,320 must leave it unchanged.
		float clock = gm.ui.timer.currentTime;
		Play.Run("tap 830 120\nwait 0.5");
		Assert.Contains("text    Question \"Quit?\"", Screen());
		Play.Run("tap 690 320\nwait 0.5");
		Assert.Equal(clock, gm.ui.timer.currentTime);
		Assert.False(gm.achievements.CheckTrick("Floater"));
		Play.Run("tap 830 270\nwait 0.5");
		Assert.Contains("text    Question \"Retry?\"", Screen());
		// Retry with Yes at 387,320 reloads scene_game with Load 2.
		Play.Run("tap 387 320\nwait 0.5");
		Assert.Equal("scene_game", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("Load"));

		// The reload built a new GameManager, so the old reference is replaced before checking the
		// new session starts on the shore.
		gm = (GameManager)GameObject.FindWithTag("GameManager").GetComponent(typeof(GameManager));
		Assert.Equal(EPlayerState.E_PS_ON_SHORE, gm.player.GetState());
		// Escape pauses, and Quit then Yes returns to the front end with Mode 0, so no results
		// screen comes up.
		Play.Run("key escape\nwait 0.5\ntap 830 120\nwait 0.5\ntap 387 320\nwait 1");
		Assert.Equal("scene_ipad-Frontend", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("Mode"));
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void TheTimersEndSavesTheScoreAndTheStatsAndLeavesThroughLoading()
	{
		GameManager gm = Session("BurleighHeads", null);
		CatchAWave(gm);
		Play.Run("wait 1");
		int score = (int)gm.ui.score.score;
		Assert.True(score > 0);
		// Setting the timer to zero ends the session within the next tenth of a second.
		gm.ui.timer.currentTime = 0f;
		Play.Run("wait 0.1");
		Assert.Equal("scene_ipad-LOADING", Application.loadedLevelName);
		// Mode 1 and Load 1 make the front end open on the results, as the front-end results test
		// shows.
		Assert.Equal(score, PlayerPrefs.GetInt("LastScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("waves"));
		Assert.True(PlayerPrefs.GetFloat("largestWave") >= 3f);
		Assert.True(PlayerPrefs.GetFloat("totalSurfTime") > 0.5f);
		Assert.Equal(1, PlayerPrefs.GetInt("Mode"));
		Assert.Equal(1, PlayerPrefs.GetInt("Load"));
	}

	[Fact]
	public void AFloaterAlongTheLipAddsScoreAndEnergy()
	{
		GameManager gm = Session("BurleighHeads", null);
		CatchAWave(gm);
		// Two seconds riding to the right, then moving the stick up and right onto the lip, starts
		// the floater.
		Play.Run("down 0 106 106\nmove 0 190 106\nwait 2");
		Play.Run("move 0 180 170");
		Assert.True(Until(() => gm.player.GetState() == EPlayerState.E_PS_FLOATER, 2f));
		Assert.True(gm.achievements.CheckTrick("Floater"));
		Assert.Equal(1, SurfingStats.tricks);
		float score = gm.ui.score.score, energy = gm.ui.energy.currentEnergy;
		// Held for half a second, the floater keeps its state and adds more than 20 to the score,
		// and energy rises.
		Play.Run("wait 0.5");
		Assert.Equal(EPlayerState.E_PS_FLOATER, gm.player.GetState());
		Assert.True(gm.ui.score.score > score + 20f);
		Assert.True(gm.ui.energy.currentEnergy > energy);
	}

	[Fact]
	public void AWipeOutEndsTheRideAndEmptiesTheEnergy()
	{
		GameManager gm = Session("BurleighHeads", null);
		CatchAWave(gm);
		// The timer is paused while a wave is ridden.
		Assert.True(gm.ui.timer.isPaused);
		// Holding the stick fully up makes the surfer fall within six seconds.
		Play.Run("down 0 106 106\nmove 0 106 20");
		Assert.True(Until(() => gm.player.GetState() == EPlayerState.E_PS_FALLING, 6f));
		// Energy is still above zero during the fall and the clock runs again. Energy only empties
		// once the fall is over.
		Assert.True(gm.ui.energy.currentEnergy > 0f);
		Assert.False(gm.ui.timer.isPaused);
		Play.Run("up 0");
		Assert.True(Until(() => gm.player.GetState() != EPlayerState.E_PS_FALLING, 5f));
		Assert.Equal(0f, gm.ui.energy.currentEnergy);
		float score = gm.ui.score.score, time = gm.ui.timer.currentTime;
		// After the wipeout the score stays the same over a second, while the clock drops by more
		// than half a second.
		Play.Run("wait 1");
		Assert.Equal(score, gm.ui.score.score);
		Assert.True(gm.ui.timer.currentTime < time - 0.5f);
	}

	[Fact]
	public void ThePauseFreezesTheClockTheSeaAndTheSurfer()
	{
		GameManager gm = Session("BurleighHeads", null);
		// Escape after the session starts sets Time.timeScale to 0. Two seconds of frames then
		// leave the clock, the wave and the surfer where they were.
		Play.Run("tap 512 300\nwait 2\ntap 512 650\nwait 2\nkey escape\nwait 1");
		Assert.Equal(0f, Time.timeScale);
		float clock = gm.ui.timer.currentTime;
		Vector3 wave = gm.wave.transform.position, surfer = gm.player.transform.position;
		Play.Run("wait 2");
		Assert.Equal(clock, gm.ui.timer.currentTime);
		Assert.Equal(wave, gm.wave.transform.position);
		Assert.Equal(surfer, gm.player.transform.position);
		// 830,583 resumes: the time scale is back to 1, the clock drops by more than 0.9 in a
		// second, and the wave moves again.
		Play.Run("tap 830 583\nwait 1");
		Assert.Equal(1f, Time.timeScale);
		Play.Run("wait 1");
		Assert.True(gm.ui.timer.currentTime < clock - 0.9f);
		Assert.NotEqual(wave, gm.wave.transform.position);
	}
}
