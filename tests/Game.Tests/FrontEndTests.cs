/*
 * Drives the front end with typed command scripts: taps, waits, touches, a typed name, pad buttons
 * and sticks, tilt, keys and `screen` dumps. Each test first calls FrontEnd or Play.Start, which
 * starts the game on a prefs file of its own. Every later Play.Run goes on from the state the
 * previous run left, so a test is one long walk through the screens. The checks read the dumped
 * screen text, Application.loadedLevelName, PlayerPrefs and EngineLoop.ExceptionCount. Tests that
 * change static state (console output, Interface.Version, ad flags, Language.Local) put it back in
 * a finally block, because that state outlives the test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The front end driven by typed commands as a player would: the main menu's bars, Surf Spots, the Surf Trip
/// career, the shop, the options, the results after a session, the upgrade and ads, and the languages.</summary>
public class FrontEndTests
{
	// where the bars stand on a 1024 x 768 screen
	const string SurfTrip = "tap 800 561\nwait 2\n", SurfSpots = "tap 800 423\nwait 2\n", Options = "tap 900 300\nwait 2\n", Upgrade = "tap 877 115\nwait 2\n";
	/// <summary>
	/// Back and Next are the top bar's left and right buttons. Each command fragment ends with a
	/// two-second wait, so the next screen has come in before the next tap lands.
	/// </summary>
	const string Back = "tap 100 77\nwait 2\n", Next = "tap 900 77\nwait 2\n";
	/// <summary>
	/// Reaches the Surf Shop through the Surf Trip menu: the bar at 600,538 (Next Surf Spot in the
	/// career results test), two Next taps, then the button at 900,207, which the career test shows
	/// opens the Surf Shop.
	/// </summary>
	const string Shop = "tap 800 561\nwait 2\ntap 600 538\nwait 2\ntap 900 77\nwait 2\ntap 900 77\nwait 2\ntap 900 207\nwait 2\n";

	/// <summary>
	/// Three seconds of game time carry the splash into scene_ipad-Frontend, as the start tests
	/// check. Most callers drop the returned dump and only need the game started and on the main
	/// menu.
	/// </summary>
	static string FrontEnd()
	{
		Play.Start();
		return Play.Run("wait 3\nscreen");
	}

	[Fact]
	public void MainMenuBarsOpenTheirScreensByTouchAndPad()
	{
		// The dump quotes each element's text, so quoting the bar name matches the bar itself and
		// not some longer text that contains it.
		string menu = FrontEnd();
		foreach (string bar in new[] { "Surf Trip", "Surf Spots", "Options", "Credits", "Upgrade" })
			Assert.Contains("\"" + bar + "\"", menu);
		Assert.Contains("Surf Trip Menu", Play.Run(SurfTrip + "screen"));
		Assert.Contains("Choose Your Surf", Play.Run(Back + SurfSpots + "screen"));
		Assert.Contains("Options Menu", Play.Run(Back + Options + "screen"));
		// Upgrade asserts its own Upgrade entry at x 752, y 683. The dump prints position before
		// size, as in "[0,0 1024x768]".
		Assert.Contains("\"Upgrade\" [752,683", Play.Run(Back + Upgrade + "screen"));
		// Back first returns to the main menu. The pad line connects a pad by name, and its B
		// button on the main menu asks Quit?.
		Assert.Contains("Quit?", Play.Run(Back + "pad NVIDIA Corporation NVIDIA Controller v01.01\nbutton b\nwait 2\nscreen"));
		// A zero count means no exception was counted by the engine loop during any of the runs
		// above.
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void SurfSpotsLoadsTheChosenBeachInFreePlay()
	{
		FrontEnd();
		Assert.Contains("Burleigh Heads", Play.Run(SurfSpots + "screen"));
		// The tap at 870,77 opens Free Play and 283,384 presses Ride It, as the locked-beach test
		// shows by their absence. The three-second wait lets the game scene finish loading before
		// the prefs are read.
		Play.Run("tap 870 77\nwait 2\ntap 283 384\nwait 3");
		Assert.Equal("scene_game", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("Load"));
		// Free play writes GameType 2, next to the 0 for career and 1 for timed that Play.Session
		// uses. The location is stored without spaces.
		Assert.Equal(2, PlayerPrefs.GetInt("GameType"));
		Assert.Equal("BurleighHeads", PlayerPrefs.GetString("location"));
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void SwipesBringEachCareerBeachToTheFrontByItsOwnNameAndRideItLoadsIt()
	{
		FrontEnd();
		// The "<beach>unlocked" pref must be set before the globe is shown, so the swipes can
		// bring Pipeline Masters to the front and Ride It can load it.
		PlayerPrefs.SetInt("PipelineMastersunlocked", 1);
		string globe = Play.Run(SurfSpots + "screen"), seen = globe;
		// Each swipe is a short 20-pixel drag to the right and half a second of settling. Every
		// dump is appended to seen, so a beach counts if it was at the front at any point. The
		// loop stops at Pipeline Masters or after 120 swipes.
		for (int i = 0; i < 120 && !globe.Contains("\"Pipeline Masters\""); i++)
			seen += globe = Play.Run("down 0 500 400\nmove 0 510 400\nmove 0 520 400\nup 0\nwait 0.5\nscreen");
		foreach (string beach in new[] { "Burleigh Heads", "Uluwatu", "Huntington Beach", "Puerto Escondido", "Jeffreys Bay", "Fernando De Noronha", "Isla Ensenada", "Hossegor", "Mundaka", "Tamarindo", "Teahupoo", "Ribeira Ilhas", "Pipeline Masters" })
			Assert.Contains("\"" + beach + "\"", seen);
		// Two seconds let the last swipe settle, so Free Play then Ride It act on Pipeline
		// Masters.
		Play.Run("wait 2\ntap 870 77\nwait 2\ntap 283 384\nwait 3");
		Assert.Equal("scene_game", Application.loadedLevelName);
		Assert.Equal("PipelineMasters", PlayerPrefs.GetString("location"));
	}

	[Fact]
	public void ALockedBeachIsRefused()
	{
		FrontEnd();
		// A 150-pixel drag to the right brings Uluwatu forward. It is still locked on new prefs,
		// so the globe shows its lock picture and no Ride It.
		string globe = Play.Run(SurfSpots + "down 0 300 400\nmove 0 350 400\nmove 0 400 400\nmove 0 450 400\nup 0\nwait 3\nscreen");
		Assert.Contains("Uluwatu", globe);
		Assert.Contains("picture locked", globe);
		Assert.DoesNotContain("Ride It", globe);
		// With the beach locked, the Free Play tap opens nothing and the level stays on the front
		// end.
		Assert.DoesNotContain("Free Play", Play.Run("tap 870 77\nwait 2\nscreen"));
		Assert.Equal("scene_ipad-Frontend", Application.loadedLevelName);
	}

	[Fact]
	public void SurfTripCareerLoadsTheNextBeachInCareerMode()
	{
		FrontEnd();
		// The tap at 600,400 opens the on-screen keyboard. "type" fills the last opened keyboard
		// and marks it done, so the name field reads Kelly after one second.
		Assert.Contains("Name : Kelly", Play.Run(SurfTrip + "tap 600 400\nwait 2\ntype Kelly\nwait 1\nscreen"));
		// Then, in order: the Goofy stance at 240,384, 900,384 and Next to the hair screen,
		// 900,230 to Rookie, and a five-second greeting.
		Assert.Contains("Goofy", Play.Run(Next + "tap 240 384\nwait 2\nscreen"));
		Assert.Contains("HAIRCOLOUR", Play.Run("tap 900 384\nwait 2\n" + Next + "screen"));
		Assert.Contains("Rookie", Play.Run("tap 900 230\nwait 2\nscreen"));
		Assert.Contains("Hi Kelly", Play.Run(Next + "wait 5\nscreen"));
		Assert.Contains("Burleigh Heads", Play.Run(Next + "screen"));
		Assert.Contains("Gold Coast", Play.Run(Next + "screen"));
		Assert.Contains("Surf Shop", Play.Run("tap 900 207\nwait 2\nscreen"));
		// Next and two centre taps start the wax screen. Twelve seconds run it to FINISHED!, and
		// 978,38 leaves it.
		Assert.Contains("FINISHED!", Play.Run(Next + "tap 512 384\ntap 512 384\nwait 12\nscreen"));
		Play.Run("tap 978 38\nwait 0.5");
		Assert.Equal("scene_ipad-LOADING", Application.loadedLevelName);
		// Each GetInt passes -1 as the default, so a 0 can only come from a value that was
		// written, not from a missing key.
		Assert.Equal(0, PlayerPrefs.GetInt("GameType", -1));
		Assert.Equal("Kelly", PlayerPrefs.GetString("PlayerName"));
		Assert.Equal(0, PlayerPrefs.GetInt("currentCharacter", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("goofy", -1));
		Assert.Equal(0, EngineLoop.ExceptionCount);
		// The loading scene needs about two more seconds before scene_game is the loaded level.
		Play.Run("wait 2");
		Assert.Equal("scene_game", Application.loadedLevelName);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void TheFaceScreensArrowsChangeTheFaceByTouchAndPad()
	{
		// The path to the face screen is built once because it is run twice: first by touch, then
		// with a pad connected first.
		string face = SurfTrip + "tap 600 400\nwait 2\ntype Kelly\nwait 1\n" + Next + "tap 240 384\nwait 2\ntap 900 384\nwait 2\n" + Next;
		FrontEnd();
		Play.Run(face);
		Assert.Contains("picture rightArrow", Play.Run("screen"));
		// Two taps on the right arrow at 635,415 and one on the left at 389,415 leave the face one
		// step on, so currentFace reads 1. Then 900,230 goes on, which writes the pref.
		Play.Run("tap 635 415\nwait 1\ntap 635 415\nwait 1\ntap 389 415\nwait 1\ntap 900 230\nwait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("currentFace"));

		// the pad: the stick changes the face, A keeps it and goes on
		FrontEnd();
		// The pad is connected before the path. The left stick is held right for a tenth of a
		// second and released, which moves one face. A then keeps it and goes on to Rookie.
		Play.Run("pad NVIDIA Corporation NVIDIA Controller v01.01\n" + face + "stick left 1 0\nwait 0.1\nstick left 0 0\nwait 1");
		Assert.Contains("Rookie", Play.Run("button a\nwait 2\nscreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentFace"));
	}

	[Fact]
	public void TheCheatNameOpensTheCheatMenu()
	{
		FrontEnd();
		Assert.DoesNotContain("Cheat Menu", Play.Run(Options + "screen"));
		// The name DayAtTheBeach, typed as a player name, sets the Cheat pref. Two Back taps
		// return to the main menu, where Options now lists Cheat Menu, and 800,123 opens it.
		Play.Run(Back + SurfTrip + "tap 600 400\nwait 2\ntype DayAtTheBeach\nwait 1\n" + Back + Back);
		Assert.Equal(1, PlayerPrefs.GetInt("Cheat"));
		Assert.Contains("Cheat Menu", Play.Run(Options + "screen"));
		Assert.Contains("Cheats", Play.Run("tap 800 123\nwait 2\nscreen"));
	}

	[Fact]
	public void ABoardIsBoughtWithEnoughMondosAndStaysBought()
	{
		// Left drags 300 pixels from right to left and Right the other way. Each one turns the
		// board carousel by one board.
		const string Left = "down 0 600 400\nmove 0 450 400\nmove 0 300 400\nup 0\nwait 2\n", Right = "down 0 300 400\nmove 0 450 400\nmove 0 600 400\nup 0\nwait 2\n";
		// The prefs path is kept so the game can later be started again on the same file and show
		// what was saved.
		string prefs = Play.Start();
		PlayerPrefs.SetInt("mondoPoints", 300);
		// With 300 Mondos, the Shop path, a tap at 600,538 and one Right swipe show the Funboard.
		Play.Run("wait 3\n" + Shop + "tap 600 538\nwait 2\n" + Right);
		Assert.Contains("\"Funboard\"", Play.Run("screen"));
		// The tap at 618,300 picks the board and 1000,74 confirms the buy. Mondos go from 300 to
		// 0, so the board cost all 300.
		Play.Run("tap 618 300\nwait 1\ntap 1000 74\nwait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("Funboardowned"));
		Assert.Equal(0, PlayerPrefs.GetInt("mondoPoints"));
		// Two Left swipes reach the Shortboard, priced at 600. With 0 Mondos its tap brings no
		// "Are You Sure?" question and it stays unowned.
		string dear = Play.Run(Left + Left + "screen");
		Assert.Contains("\"Shortboard\"", dear);
		Assert.Contains("Mondos : 600", dear);
		Assert.DoesNotContain("Are You Sure?", Play.Run("tap 618 300\nwait 1\nscreen"));
		Assert.Equal(0, PlayerPrefs.GetInt("Shortboardowned"));
		// Starting on the same prefs file reloads the saved ownership, so the Funboard now shows
		// as My Ride.
		Program.Start(prefs);
		Play.Run("wait 3\n" + Shop + "tap 600 538\nwait 2\n" + Right);
		Assert.Contains("My Ride", Play.Run("screen"));
		Assert.Contains("Outfits", Play.Run(Back + "tap 600 400\nwait 2\nscreen"));
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void RubbingTheBoardWaxesItAndTheWaxIsKept()
	{
		FrontEnd();
		// The Shop path, Next and two centre taps open the wax screen.
		Play.Run(Shop + Next + "tap 512 384\ntap 512 384\nwait 1");
		// Rubbing back and forth over the board with touch 0 must lift BarPercent off "0%".
		string rubbed = Play.Run("down 0 400 380\nmove 0 600 390\nmove 0 400 370\nmove 0 600 390\nmove 0 400 370\nup 0\nscreen");
		Assert.DoesNotContain("BarPercent \"0%\"", rubbed);
		Assert.Contains("BarPercent \"", rubbed);
		// After the twelve-second wax run and the exit tap, BoardWaxed is saved as a fraction, at
		// least 0.005 and at most 1.
		Play.Run("wait 12\ntap 978 38\nwait 0.5");
		Assert.InRange(PlayerPrefs.GetFloat("BoardWaxed"), 0.005f, 1f);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void OptionsKeepTheirSettingsInPlayerPrefs()
	{
		FrontEnd();
		// The screen at 700,530 holds the music slider. Dragging it from x 100 to x 200 leaves the
		// Music pref strictly between the ends, 1 to 99.
		Play.Run(Options + "tap 700 530\nwait 2\ndown 0 100 384\nmove 0 200 384\nup 0\nwait 1\n" + Back);
		Assert.InRange(PlayerPrefs.GetInt("Music"), 1, 99);
		// The taps at 700,392 and 800,460 switch control to Tilt, shown on screen and saved as
		// ControllerMode 1.
		Assert.Contains("Control : Tilt", Play.Run("tap 700 392\nwait 2\ntap 800 460\nwait 1\nscreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("ControllerMode"));
		// The device is tilted to (0,-1,0) before 850,230 and 850,77 calibrate, so the saved
		// calibration Y is exactly -1.
		Play.Run("tilt 0 -1 0\ntap 850 230\nwait 2\ntap 850 77\nwait 2");
		Assert.Equal(-1f, PlayerPrefs.GetFloat("ControllerCalibrationY"));
		// Back twice to the main menu, the pad's B asks Quit?, and 700,530 confirms it, which
		// quits the application.
		Play.Run(Back + Back + "pad NVIDIA Corporation NVIDIA Controller v01.01\nbutton b\nwait 2\ntap 700 530\nwait 1");
		Assert.True(Application.hasQuit);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void ResultsOfASessionLeadToTheUpload()
	{
		Play.Start();
		// One second keeps the game on the splash. The prefs are set before the front end loads
		// three seconds later, so it opens on the results of a timed session (Mode 1, GameType 1).
		Play.Run("wait 1");
		PlayerPrefs.SetInt("Mode", 1);
		PlayerPrefs.SetInt("GameType", 1);
		PlayerPrefs.SetInt("LastScore", 1234);
		PlayerPrefs.SetInt("wipeouts", 7);
		PlayerPrefs.SetFloat("largestWave", 3.5f);
		Assert.Contains("Score 1234", Play.Run("wait 3\nscreen"));
		// Next shows the stats, the wipeouts and the largest wave, each as a quoted text.
		string results = Play.Run(Next + "screen");
		Assert.Contains("\"7\"", results);
		Assert.Contains("\"3.5\"", results);
		Assert.Contains("results to Surf Trip Website?", Play.Run(Next + "screen"));
		// The tap at 330,224 accepts the upload. Five more seconds take the upload screen back to
		// the menu, shown by its Surf Spots bar.
		Assert.Contains("UPLOADING!", Play.Run("tap 330 224\nwait 2\nscreen"));
		Assert.Contains("Surf Spots", Play.Run("wait 5\nscreen"));
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void CareerResultsShowTheTrickIconsATrickAndTheBeachScores()
	{
		FrontEnd();
		// From the Surf Trip menu, 600,538 opens Next Surf Spot, 900,500 shows the trick icons,
		// and two taps at 670,545 show a trick.
		Assert.Contains("Next Surf Spot", Play.Run(SurfTrip + "tap 600 538\nwait 2\nscreen"));
		Assert.Contains("picture icon", Play.Run("tap 900 500\nwait 2\nscreen"));
		Assert.Contains("Energy Level 0 trick", Play.Run("tap 670 545\ntap 670 545\nwait 2\nscreen"));
		// Two Back taps, then 900,384 opens the beach scores page, which names Burleigh Heads,
		// Australia.
		Assert.Contains("Burleigh Heads, Australia", Play.Run(Back + Back + "tap 900 384\nwait 2\nscreen"));
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void UpgradeStaysFreeAndAdsStopOnlyAfterAPurchase()
	{
		// The purchase flow and the ad manager write to Console, so the output is captured to
		// check their lines. The real writer is restored in finally.
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			FrontEnd();
			// 800,77 on the Upgrade screen asks to buy. No purchase is completed here, so the log
			// says "was not bought" and the version stays free.
			Play.Run(Upgrade + "tap 800 77\nwait 2");
			Assert.Contains("was not bought", log.ToString());
			Assert.Equal(Interface.GameVersion.SEFREE, Interface.Version);
			Assert.Equal(0, PlayerPrefs.GetInt("SEPurchased"));
			// Loading a free-play beach in the free version logs an interstitial ad call.
			Play.Run(Back + SurfSpots + "tap 870 77\nwait 2\ntap 283 384\nwait 2");
			Assert.Contains("Chartboost: showInterstitial", log.ToString());

			FrontEnd();
			// A purchase of the upgrade product is reported directly. One second of frames lets
			// the game act on it and write SEPurchased.
			GoogleIABManager.ReportPurchase("com.allelor.bstse.upgrade");
			Play.Run("wait 1");
			Assert.Equal(1, PlayerPrefs.GetInt("SEPurchased"));
			// The log is cleared so only lines from the next load count toward the DoesNotContain
			// check.
			log.GetStringBuilder().Clear();
			Play.Run(SurfSpots + "tap 870 77\nwait 2\ntap 283 384\nwait 3");
			Assert.Equal("scene_game", Application.loadedLevelName);
			Assert.DoesNotContain("showInterstitial", log.ToString());
		}
		finally
		{
			Console.SetOut(console);
			// These statics keep their values across tests, so each one is reset to the free
			// state.
			Intro.IS_FULL_VERSION = false;
			Interface.Version = Interface.GameVersion.SEFREE;
			ChartboostAdsManager.isAdShowing = false;
		}
	}

	[Fact]
	public void TheChosenLanguagesTextAssetsShowOnTheBeachTipsAndTheCoachsPages()
	{
		try
		{
			FrontEnd();
			// Options, then 150,392 opens the language screen. Six centre taps step six languages
			// on, to Chinese, and two Back taps leave it.
			Play.Run(Options + "tap 150 392\nwait 2\n" + string.Concat(System.Linq.Enumerable.Repeat("tap 512 384\nwait 1\n", 6)) + Back + Back);
			Assert.Equal(Language.Languages.Chinese, Language.Local);
			// The same career path as the Surf Trip test, up to the beach pages, now with Chinese
			// chosen.
			Play.Run(SurfTrip + "tap 600 400\nwait 2\ntype Kelly\nwait 1\n" + Next + "tap 240 384\nwait 2\ntap 900 384\nwait 2\n" + Next + "tap 900 230\nwait 2\n" + Next + "wait 5\n" + Next);
			string tips = Play.Run(Next + "screen");
			Assert.Contains("昆士蘭的黃金海岸", tips);
			Assert.DoesNotContain("ERROR", tips);
			// Shop, wax and leave. Three seconds carry the loading scene into the session, whose
			// coach speaks from the Chinese text asset.
			Play.Run("tap 900 207\nwait 2\n" + Next + "tap 512 384\ntap 512 384\nwait 12\ntap 978 38\nwait 3");
			string coach = Play.Run("screen");
			Assert.Contains("gui     Speech \"嘿，你好！歡迎來到伯利角！", coach);
			Assert.DoesNotContain("ERROR", coach);
		}
		finally
		{
			// Language.Local is static, so later tests would otherwise start in Chinese.
			Language.Local = Language.Languages.English;
		}
	}

	[Fact]
	public void ChosenLanguageTranslatesTheTextsAndChineseHasItsFont()
	{
		try
		{
			FrontEnd();
			// One centre tap on the language screen moves to language 1, which is written to the
			// Language pref and turns Surf Spots into its French title.
			Play.Run(Options + "tap 150 392\nwait 2\ntap 512 384\nwait 1");
			Assert.Equal(1, PlayerPrefs.GetInt("Language"));
			Assert.Contains("Spots de surf", Play.Run(Back + Back + "screen"));
			// Five more taps, six in all from English as in the test above, reach the Chinese
			// title.
			Play.Run(Options + "tap 150 392\nwait 2\n" + string.Concat(System.Linq.Enumerable.Repeat("tap 512 384\nwait 1\n", 5)));
			Assert.Contains("語言", Play.Run("screen"));
			GUIText title = null;
			// The GUIText showing the Chinese title is found by its text. Its font must be the one
			// named ChineeseFontSmall.
			foreach (GUIText t in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
				if (t.text == "語言")
					title = t;
			Assert.Equal("ChineeseFontSmall", title.font.name);
		}
		finally
		{
			Language.Local = Language.Languages.English;
		}
	}
}
