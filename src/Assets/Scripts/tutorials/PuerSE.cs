/*
 * Runs a two-part, coach-led tutorial at the location stored in PlayerPrefs. Start seeds the
 * location's first three trick goals, then launches MainTutorial and EndTutorial together.
 * MainTutorial pauses time and shows the intro pages one at a time until Next is tapped or Skip is
 * pressed, then hands control back to the game through EndMain. EndTutorial waits for
 * MainTutorialFinished and for the timer to run out. It then scores the run, unlocks the next
 * beach on a win, and shows a result page with Retry and Next choices. The two coroutines share
 * state through NextTapped, MainTutorialFinished and the GC element names "Next", "Skip", "Rider"
 * and "Speech".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PuerSE : ControllableGenericBase {
	public GuiController GC;
	public TextAsset[] Page1;
	public TextAsset WinSpeech;
	public TextAsset LoseSpeech;
	public Font font1;
	public Font font2;
	
	private bool InitDone = false;
	/// <summary>
	/// Set by a tap on Next or a fresh A press; cleared whenever a page is shown, changed or faded,
	/// so each wait loop needs a new press.
	/// </summary>
	private bool NextTapped = false;
	/// <summary>
	/// Gates EndTutorial and decides what the B button does: skip the intro before it is set, retry
	/// after.
	/// </summary>
	private bool MainTutorialFinished = false;

	private int MondoPoints;
	/// <summary>
	/// Points earned by this run alone, shown in the end text, while MondoPoints holds the saved
	/// running total.
	/// </summary>
	private int NewMondoPoints;
	private TimeManager timeManager;
	private UI ui;
	private Achievements achievements;
	private LocationManager locationManager;
	private GameManager GM;
	private BoardManager boardManager;

	void Start() {
		MainTutorialFinished = false;
		
		GameObject go = GameObject.FindWithTag("GameManager");		
		timeManager = (TimeManager)go.GetComponent(typeof(TimeManager));
		achievements = (Achievements)go.GetComponent(typeof(Achievements));
		locationManager = (LocationManager)go.GetComponent(typeof(LocationManager));
		GM = (GameManager)go.GetComponent(typeof(GameManager));
		boardManager = (BoardManager)go.GetComponent(typeof(BoardManager));
		
		GameObject go2 = GameObject.FindWithTag("UI");
		ui = (UI)go2.GetComponent(typeof(UI));
		
		locationManager.FullPopulateLocationsArray();
		
		// "BurleighHeads" is used when no location has been stored; CalcScore reads the same key,
		// so both refer to one location.
		string l = PlayerPrefs.GetString("location", "BurleighHeads");
		Location location = locationManager.GetLocation(l);
		
		// Needs at least three entries in LocationTricks, and each one becomes a goal of a single
		// trick.
		location.LocationTricks[0]._num = 1;
		location.LocationTricks[0]._trick = LocationTrick.TricksNum.Carving360;
		
		location.LocationTricks[1]._num = 1;
		location.LocationTricks[1]._trick = LocationTrick.TricksNum.KerruptFlip;
		
		location.LocationTricks[2]._num = 1;
		location.LocationTricks[2]._trick = LocationTrick.TricksNum.Floater360;
		
		// Both start now; EndTutorial only polls until EndMain sets MainTutorialFinished.
		StartCoroutine("MainTutorial");
		StartCoroutine("EndTutorial");
		
		// A press counts only when the previous recorded state is false, so starting at true stops
		// a button already held at scene start from acting as a press.
		LastButtonState = new Dictionary<GamePadButton, bool>() {
			{ GamePadButton.Button_A, true },
			{ GamePadButton.Button_B, true }
		};
		
		FInit();
	}
	void Update() {
		if (!InitDone) {
			InitDone = true;
		}
	}
	
	void InitSkip() {
		// Scales against a 720-pixel-high layout: on a 1080-pixel screen sc is 1.5, so a 200-pixel
		// bar is drawn 300 pixels wide.
		float sc = (float)Screen.height/720.0f;
		
		GC.CreateNew("Skip");
		GC.UseRealTime("Skip", true);
		
		GC.Activate("Skip", true);

		GC.ImageActive("Skip", true);
		GC.TextActive("Skip", true);

		GC.SetText("Skip", Language.Translate("Skip"));
		GC.SetImage("Skip", "whitebar");		
		Vector2 pw = GC.GetImagePixelWH("Skip");
		
		GC.SetImagePixelWH("Skip", pw.x*sc, pw.y*sc);

		GC.SetTextColour("Skip", Color.black);
		GC.SetImageColour("Skip", Color.white);

		GC.TextAlign("Skip", TextAlignment.Right, TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Skip", TextAnchor.MiddleCenter);
		
		GC.SetTextOffset("Skip", new Vector2(-0.1f, 0));
		GC.SetFont("Skip", font1);
		
		// Starts at the right edge (x 1) and slides to x 0.45, near the top of the screen.
		GC.SetPosition("Skip", new Vector3(1, 0.4f, 0));
		GC.SetTarget("Skip", new Vector3(0.45f, 0.4f, 0));
		
		// The pad glyph is added only when a controller is connected; B is shown because
		// GamePadListener treats B as skip or retry.
		if (GamePadController.Instance.CurrentDevice != null) {
			GC.SetControllerButtonTexture("Skip", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B));
		}
	}
	
	void InitNext() {
		float sc = (float)Screen.height/720.0f;
		
		GC.CreateNew("Next");
		GC.UseRealTime("Next", true);
		
		GC.Activate("Next", true);

		GC.ImageActive("Next", true);
		GC.TextActive("Next", true);

		GC.SetText("Next", Language.Translate("Next"));
		GC.SetImage("Next", "whitebar");		
		Vector2 pw = GC.GetImagePixelWH("Next");
		
		GC.SetImagePixelWH("Next", pw.x*sc, pw.y*sc);

		GC.SetTextColour("Next", Color.black);
		GC.SetImageColour("Next", Color.yellow);

		GC.TextAlign("Next", TextAlignment.Right, TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Next", TextAnchor.MiddleCenter);
		
		GC.SetTextOffset("Next", new Vector2(-0.1f, 0));
		GC.SetFont("Next", font1);
		
		GC.SetPosition("Next", new Vector3(1, -0.4f, 0));
		GC.SetTarget("Next", new Vector3(0.45f, -0.4f, 0));
		
		if (GamePadController.Instance.CurrentDevice != null) {
			GC.SetControllerButtonTexture("Next", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A));
		}
	}
	
	void StartRiderPage(string _speech) {
		// Vertical position of the coach image, lowered further when Mathfx.MachineVersion is 1.
		float adjust = -0.11f;
		if (Mathfx.MachineVersion == 1) {
			adjust = -0.2f;
		}
		
		NextTapped = false;
		
		GC.CreateNew("Rider");
		GC.UseRealTime("Rider", true);

		GC.Activate("Rider", true);
		GC.ImageActive("Rider", true);
		GC.TextActive("Rider", false);
		
		GC.SetImage("Rider", "joel");
		GC.SetImageAnchor("Rider", TextAnchor.MiddleCenter);
		
		GC.SetPosition("Rider", new Vector3(-1, adjust, 0));
		// Slides in from the left edge while the speech frame slides in from the right.
		GC.SetTarget("Rider", new Vector3(-0.37f, adjust, 0));
		
		GC.SetImageLayer("Rider", 2);
		GC.SetScale("Rider", 1.0f, 1.0f, true);

		GC.CreateNew("Speech");
		GC.UseRealTime("Speech", true);

		GC.Activate("Speech", true);
		GC.ImageActive("Speech", true);
		GC.TextActive("Speech", true);

		GC.SetText("Speech", _speech);
		GC.SetImage("Speech", "frame");
		
		GC.SetTextColour("Speech", Color.white);
		GC.SetImageColour("Speech", new Color(0, 0, 0, 0.6f));
		
		GC.TextAlign("Speech", TextAlignment.Left, TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Speech", TextAnchor.MiddleCenter);
		GC.SetFont("Speech", font1);
		
		GC.SetPosition("Speech", new Vector3(1, 0, 0));
		GC.SetTarget("Speech", new Vector3(0.1f, 0, 0));
		
		GC.TextShadowActive("Speech", true);
		
		GC.SetTextOffset("Speech", new Vector2(-0.3f, 0));
		GC.SetScale("Speech", 1.5f, 1.5f, false);
		
		// Returns Next to the screen in case FadeRiderPage sent it off to the right.
		GC.SetTarget("Next", new Vector3(0.45f, -0.4f, 0));
	}
	
	void FadeRiderPage() {
		NextTapped = false;
		// Sends both elements back to x 1; the callers wait on PositionAtTarget("Speech") before
		// changing text, so new text never appears mid-slide.
		GC.SetTarget("Speech", new Vector3(1, 0, 0));
		GC.SetTarget("Next", new Vector3(1, -0.4f, 0));
	}
	
	void NextRiderPage(string _speech) {
		NextTapped = false;
		
		GC.SetText("Speech", _speech);
		GC.SetTarget("Speech", new Vector3(0.1f, 0, 0));
		GC.SetTarget("Next", new Vector3(0.45f, -0.4f, 0));
	}
	
	void StopRiderPage() {
		NextTapped = false;
		
		GC.Exit("Rider");
		GC.Exit("Speech");
	}
	
	void RemoveAll() {
		GC.ExitAll();
	}
	void UnlockLocal(string n) {
		locationManager.FullPopulateLocationsArray();
		locationManager.UnlockLocation(n);
		Location location = locationManager.GetLocation(n);
		string unlockText = Language.Translate("Unlocked the beach") + " " + location.locationName + " , " + location.locationCountry + ".";
	}
	
	void CalcScore(bool Win) {
		// Reads the saved total so the new award adds to it, not replaces it.
		MondoPoints = PlayerPrefs.GetInt("mondoPoints", 0);
		
		float multiplier = 0.05f;
		// Takes 0.0003 off the rate for each full 1000 points above 1000. At a score of 5000 it
		// steps four times (5000, 4000, 3000, 2000), giving 0.0488 and 244 points, or 122 on a
		// loss.
		for (float i = ui.score.score; i > 1000 && multiplier > 0.01f; i -= 1000) {
			multiplier -= 0.0003f;
		}
		// The loop can step just below 0.01 on a very high score, so the rate is clamped back to
		// 0.01.
		if (multiplier < 0.01f) {
			multiplier = 0.01f;
		}
		
		if (!Win) {
			multiplier *= 0.5f;
		}
		
		float newPoints = ui.score.score * multiplier;
		// Fractions are dropped by the int cast, so a tiny score can award 0 points.
		MondoPoints += (int)newPoints;
		NewMondoPoints = (int)newPoints;
		PlayerPrefs.SetInt("mondoPoints", MondoPoints);
		
		int s = (int)ui.score.score;
		string l = PlayerPrefs.GetString("location", "BurleighHeads");
		locationManager.SetLocationScore(l, s);
		locationManager.SavePrefabInfo();
		Location location = locationManager.GetLocation(l);
		
		PlayerPrefs.SetInt("LastScore", s);
	}
	
	void TouchTapMain(TouchInformation ti) {
		// Any tap clears the flag first, so only a tap that lands on Next leaves it set.
		NextTapped = false;
		if (GC.IsRegistered("Next")) {
			if (GC.CheckForTap("Next", (int)ti.Position.x, (int)ti.Position.y)) {
				NextTapped = true;
			}
		}
		
		if (GC.IsRegistered("Skip")) {
			if (GC.CheckForTap("Skip", (int)ti.Position.x, (int)ti.Position.y)) {
				// Skip ends the intro at once through EndMain, even in the middle of a page.
				EndMain();
			}
		}
	}
	
	protected void GamePadListener(GamePadDevice device) {
		// A sets NextTapped only on the frame it goes from up to down.
		if (device.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A]) {
			NextTapped = true;
		}
		
		if (device.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B]) {
			// B skips the intro while it is running; once the intro has finished it requests a
			// retry instead.
			if (MainTutorialFinished) {
				GM.tutorialRetry = true;
			} else {
				EndMain();
			}
		}
		
		UpdateButtonStates();
	}
	
	IEnumerator MainTutorial() {
		// Screens narrower than 800 pixels get the small fonts; these must be set before InitNext
		// and InitSkip read font1.
		if (Screen.width<800) {
			font1 = ui.TutorialFont;
			font2 = ui.TutorialLargeFont;
		} else {
			font1 = ui.TutorialFontiPad;
			font2 = ui.TutorialLargeFontiPad;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		ui.ActivateUI(false);

		Messenger<TouchInformation>.AddListener("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
		
		// Time stays paused until EndMain calls UnpauseTime(1).
		timeManager.PauseTime(1);
		
		InitNext();
		InitSkip();
		
		int NumActive = GC.GetNumberActive();
		
		int page = 0;
		for (int i=0; i<Page1.Length; i++) {
			// The last page relabels Next as "Surf", since the next tap starts play.
			if (i == Page1.Length-1) {
				GC.SetText("Next", Language.Translate("Surf"));
			}
			
			if (i == 0) {
				StartRiderPage(Language.GetTextAsset(Page1[page++]));
			} else {
				NextRiderPage(Language.GetTextAsset(Page1[page++]));
			}

			while (!NextTapped) {
				yield return true;
			}
			
			// Each page waits for the tap, then for the speech frame to leave before the next text
			// is set.
			FadeRiderPage();
			while (!GC.PositionAtTarget("Speech", 0.01f)) {
				yield return true;
			}
		}
		
		// With an empty Page1 the loop is skipped and play starts at once.
		StopRiderPage();
		
		EndMain();
	}
	
	IEnumerator WaitForTricks() {
		Debug.Log("WAITING FOR TRICKS");
		ui.HuntingtonSpecialcase = false;
		while (!achievements.CheckAchievementsDone()) {
			yield return true;
		}
		
		// When every trick goal is met, the timer is forced to 0 so EndTutorial stops waiting
		// early.
		ui.timer.currentTime = 0;
	}
	
	void EndMain() {
		// Works only because MainTutorial was started by its string name; this also runs when
		// MainTutorial calls EndMain itself.
		StopCoroutine("MainTutorial");
		StopRiderPage();
		

		// Leaves NextTapped true; StartRiderPage in EndTutorial clears it again before the result
		// page waits on it.
		NextTapped = true;
		ui.HuntingtonSpecialcase = false;
		GM.skipPressed = true;
		
		RemoveAll();
		
		MainTutorialFinished = true;
		
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.RemoveListener("GamePadListener", GamePadListener);
		
		timeManager.UnpauseTime(1);
		
		ui.ActivateUI(true);

		// Starts the check that can end the timed run early.
		StartCoroutine("WaitForTricks");
		
		if (Debug.isDebugBuild) { Debug.Log("End Main"); }
	}
	
	void TouchTapEnd(TouchInformation ti) {
		NextTapped = false;
		if (GC.IsRegistered("Next")) {
			if (GC.CheckForTap("Next", (int)ti.Position.x, (int)ti.Position.y)) {
				NextTapped = true;
				if (Debug.isDebugBuild) { Debug.Log("Next Tapped"); }
			}
		}
		
		if (GC.IsRegistered("Skip")) {
			if (GC.CheckForTap("Skip", (int)ti.Position.x, (int)ti.Position.y)) {
				GM.tutorialRetry = true;
			}
		}
	}

	IEnumerator EndTutorial() {
		
		bool Win = false;
		
		string EndText = Language.GetTextAsset(LoseSpeech);

		while (!MainTutorialFinished) {
			yield return true;
		}
		
		// Polls every 0.1 s until the timer reaches 0, either on its own or through WaitForTricks.
		while (ui.timer.currentTime > 0) {
			yield return new WaitForSeconds(0.1f);
		}
		
		ui.ActivateUI(false);
		
		// The win is decided by the trick goals, not the score; without it the lose text loaded
		// above stays in use.
		if (achievements.CheckAchievementsDone()) {
			Win = true;
			EndText = Language.GetTextAsset(WinSpeech);
			
			UnlockLocal("JBay");
			PlayerPrefs.SetString("NextBeach", "Jeffreys Bay");
		}
		
		CalcScore(Win);
		
		
		string Score = string.Format("{0:0}",(int)ui.score.score);
		string Mondo = string.Format("{0:0}",NewMondoPoints);

		// Fills in the "(SCORE)" and "(MONDO)" placeholders in the speech text.
		EndText = EndText.Replace("(SCORE)", Score);
		EndText = EndText.Replace("(MONDO)", Mondo);
		
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTapEnd);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
			
		timeManager.PauseTime(1);
		
		InitNext();
		InitSkip();
		
		int page = 0;
		// StartRiderPage resets NextTapped, which EndMain left true; without this reset the loop
		// below would finish at once.
		StartRiderPage(EndText);
		// On the result page, Skip becomes Retry, and TouchTapEnd and GamePadListener set
		// GM.tutorialRetry.
		GC.SetText("Skip", Language.Translate("Retry"));
		if (Win) {
			GC.SetText("Next", Language.Translate("Next Beach"));
		} else {
			GC.SetText("Next", Language.Translate("Main Menu"));
		}
			
		while (!NextTapped) {
			yield return true;
		}
		// Set as soon as Next is pressed, before the fade-out ends.
		GM.tutorialComplete = true;
		
		FadeRiderPage();
		while (!GC.PositionAtTarget("Speech", 0.01f)) {
			yield return true;
		}
		
		StopRiderPage();
		
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTapEnd);
		Messenger<GamePadDevice>.RemoveListener("GamePadListener", GamePadListener);
		
		timeManager.UnpauseTime(1);

		RemoveAll();
	}
}
