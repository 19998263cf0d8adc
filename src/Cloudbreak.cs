/*
 * Runs a beach tutorial as two coroutines started together. MainTutorial pages through rider
 * speech with time paused and the gameplay UI hidden, then EndMain restores play. EndTutorial
 * waits for EndMain and for the round timer to reach zero, then judges the result by achievements
 * and shows the win or lose text with the score and earned mondo points filled in. Input handlers
 * only raise NextTapped or call EndMain, while the coroutines poll that flag every frame.
 * WaitForTricks cuts the round short by zeroing the timer once all achievements are done.
 */
using UnityEngine;
using System.Collections;
using System;

public class Cloudbreak : ControllableGenericBase {

	/// <summary>
	/// Elements are looked up in GC by the keys "Skip", "Next", "Rider" and "Speech", and each is
	/// made with CreateNew before it is styled.
	/// </summary>
	public GuiController GC;
	/// <summary>
	/// One speech asset per page, shown in order; the final page labels Next as "Surf".
	/// </summary>
	public TextAsset[] Page1;
	/// <summary>
	/// Each result text may hold the markers (SCORE) and (MONDO), which EndTutorial fills in.
	/// </summary>
	public TextAsset WinSpeech;
	public TextAsset LoseSpeech;	
	
	public Font font1;
	public Font font2;
	

	
	private bool InitDone;
	/// <summary>
	/// Set by touch or gamepad handlers and polled by the coroutines; each page change resets it so
	/// one press moves one page.
	/// </summary>
	private bool NextTapped;
	
	/// <summary>
	/// EndTutorial waits on this flag, and it also decides what gamepad B does.
	/// </summary>
	bool MainTutorialFinished;
	
	/// <summary>
	/// MondoPoints mirrors the saved total; NewMondoPoints holds just the bonus from this round for
	/// the result text.
	/// </summary>
	int MondoPoints;
	int NewMondoPoints;
	
	// script references
	private TimeManager timeManager;
	private UI ui;
	private Achievements achievements;
	private LocationManager locationManager;
	private GameManager GM;
	private BoardManager boardManager;
	
	void Start () {
		
		MainTutorialFinished = false; 
	
		
		// All references come from the GameManager and UI tagged objects, and the coroutines start
		// only after these lookups.
		GameObject x = GameObject.FindWithTag ("GameManager");
        timeManager = (TimeManager)x.GetComponent(typeof(TimeManager));
		achievements = (Achievements)x.GetComponent(typeof(Achievements));
		locationManager = (LocationManager)x.GetComponent(typeof(LocationManager));
		GM = (GameManager)x.GetComponent(typeof(GameManager));
		boardManager = (BoardManager)x.GetComponent(typeof(BoardManager));
		
		GameObject y = GameObject.FindWithTag ("UI");
        ui = (UI)y.GetComponent(typeof(UI));
		
		
        // start main tutorial
        StartCoroutine("MainTutorial");
		
		// start end tutorial
		StartCoroutine("EndTutorial");
		
		// gamepad
		LastButtonState = new System.Collections.Generic.Dictionary<GamePadButton, bool>()
		{
			{GamePadButton.Button_A, true},
			{GamePadButton.Button_B, true}
		};
		FInit();
    }
	
	void Update () {
		
		if (!InitDone)
		{
			
		InitDone = true;
		}
	}
	
	void InitSkip()
	{
		// Button size follows screen height relative to 720 pixels; on a 1440-pixel screen hmod is
		// 2, doubling the bar.
		float hmod = (float)Screen.height / 720;
		
		GC.CreateNew("Skip");
		GC.UseRealTime("Skip",true);
		GC.Activate("Skip",true);
		GC.ImageActive("Skip",true);
		GC.TextActive("Skip",true);
		GC.SetText("Skip",Language.Translate("Skip"));
		GC.SetImage("Skip","whitebar");
		
		Vector2 pwh = GC.GetImagePixelWH("Skip");
		GC.SetImagePixelWH("Skip",pwh.x*hmod,pwh.y*hmod);
		
		GC.SetTextColour("Skip",Color.black);
		GC.SetImageColour("Skip",Color.white);
		GC.TextAlign("Skip",TextAlignment.Center,TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Skip",TextAnchor.MiddleCenter);
		GC.SetTextOffset("Skip",new Vector2(-0.1f,0.0f));
		GC.SetFont("Skip",font1);
		
		
		// Slides in from x 1.0 to 0.45 at y 0.4, above Next at y -0.4.
		GC.SetPosition("Skip",new Vector3(1.0f,0.4f,0.0f));
		GC.SetTarget("Skip",new Vector3(0.45f,0.4f,0.0f));
		
		// Shows the B glyph only when a gamepad is present, matching the skip or retry branch of
		// GamePadListener.
		if(GamePadController.Instance.CurrentDevice != null)
		{
            GC.SetControllerButtonTexture("Skip", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B));
		}
	}
	
	void InitNext()
	{
		float hmod = (float)Screen.height / 720;
		
		GC.CreateNew("Next");
		GC.UseRealTime("Next",true);
		GC.Activate("Next",true);
		GC.ImageActive("Next",true);
		GC.TextActive("Next",true);
		GC.SetText("Next",Language.Translate("Next"));
		GC.SetImage("Next","whitebar");
		
		Vector2 pwh = GC.GetImagePixelWH("Next");
		GC.SetImagePixelWH("Next",pwh.x*hmod,pwh.y*hmod);
		
		GC.SetTextColour("Next",Color.black);
		GC.SetImageColour("Next",Color.yellow);
		GC.TextAlign("Next",TextAlignment.Center,TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Next",TextAnchor.MiddleCenter);
		GC.SetTextOffset("Next",new Vector2(-0.1f,0.0f));
		GC.SetFont("Next",font1);
		
		
		GC.SetPosition("Next",new Vector3(1.0f,-0.4f,0.0f));
		GC.SetTarget("Next",new Vector3(0.45f,-0.4f,0.0f));
		
		if(GamePadController.Instance.CurrentDevice != null)
		{
            // A is the button that raises NextTapped in GamePadListener.
            GC.SetControllerButtonTexture("Next", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A));
		}
	}
	
	
	void StartRiderPage(string _speech)
	{
		// Rider's vertical offset, placed lower when Mathfx.MachineVersion is 1.
		float moveup = -0.11f;
		if(Mathfx.MachineVersion == 1)
		{
			moveup = -0.2f;	
		}
		// Reset so an earlier press cannot skip this page.
		NextTapped = false;
		GC.CreateNew("Rider");
		GC.UseRealTime("Rider",true);
		GC.Activate("Rider",true);
		GC.ImageActive("Rider",true);
		GC.TextActive("Rider",false);
		GC.SetImage("Rider","joel");
		GC.SetImageAnchor("Rider",TextAnchor.MiddleCenter);
		GC.SetPosition("Rider",new Vector3(-1.0f,moveup,0.0f));
		GC.SetTarget("Rider",new Vector3(-0.37f,moveup,0.0f));
		GC.SetImageLayer("Rider",2);
		GC.SetScale("Rider",1.0f,1.0f,true);
		
		GC.CreateNew("Speech");
		GC.UseRealTime("Speech",true);
		GC.Activate("Speech",true);
		GC.ImageActive("Speech",true);
		GC.TextActive("Speech",true);
		GC.SetText("Speech",_speech);
		GC.SetImage("Speech","frame");
		GC.SetTextColour("Speech",Color.white);
		GC.SetImageColour("Speech",new Color(0.0f,0.0f,0.0f,0.6f));
		GC.TextAlign("Speech",TextAlignment.Left,TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Speech",TextAnchor.MiddleCenter);
		GC.SetFont("Speech",font1);
		GC.SetPosition("Speech",new Vector3(1.0f,0.0f,0.0f));
		GC.SetTarget("Speech",new Vector3(0.1f,0.0f,0.0f));
		GC.TextShadowActive("Speech",true);
		GC.SetTextOffset("Speech",new Vector2(-0.3f,0.0f));
		GC.SetScale("Speech",1.5f,1.5f,false);
		
		// Returns Next to its resting x after FadeRiderPage has pushed it off to 1.0.
		GC.SetTarget("Next",new Vector3(0.45f,-0.4f,0.0f));
		
	}
	
	void FadeRiderPage()
	{
		NextTapped = false;
		// Moves the speech box and Next off to x 1.0; callers wait for Speech to reach it before
		// continuing.
		GC.SetTarget("Speech",new Vector3(1.0f,0.0f,0.0f));
		GC.SetTarget("Next",new Vector3(1.0f,-0.4f,0.0f));
			
	}
	void NextRiderPage(string _speech)
	{
		NextTapped = false;
		// Changes text on the existing Speech element, so StartRiderPage must have made it first.
		GC.SetText("Speech",_speech);
		GC.SetTarget("Speech",new Vector3(0.1f,0.0f,0.0f));
		GC.SetTarget("Next",new Vector3(0.45f,-0.4f,0.0f));
	}
	void StopRiderPage()
	{
		NextTapped = false;
		// Rider and speech go; Next and Skip remain until RemoveAll.
		GC.Exit("Rider");
		GC.Exit("Speech");
	}
	
	void RemoveAll()
	{
		GC.ExitAll();
	}
	
	void UnlockLocal(string n) {
        
        // Refreshes the locations before unlocking n and reading its name and country into the
        // notice.
        locationManager.FullPopulateLocationsArray();
        locationManager.UnlockLocation(n);
		Location l = locationManager.GetLocation(n);
		
		string unlocknotice = Language.Translate("Unlocked the beach") + " " + l.locationName + " , " + l.locationCountry + ".";
		
    } 
	
	void CalcScore(bool Win) {
		// Adds this round's bonus to the saved total, so repeated calls keep adding.
		MondoPoints = PlayerPrefs.GetInt("mondoPoints", 0);
		
		// gets a multiplier from 5% to 1% based on the score achieved
		float scoremod = 0.05f;
		
		// The body is empty; every full 1000 above 1000 takes 0.0003 off scoremod while it is
		// above 0.01. A score of 2500 steps twice (2500, 1500) and leaves 0.0494.
		for (float oscore = ui.score.score; oscore > 1000.0f && scoremod > 0.01f ; oscore -= 1000.0f, scoremod -= 0.0003f) {
		}
		
		// A final step can land just under 0.01, so the rate is clamped back up to 0.01 for very
		// high scores, around 134,000 and above.
		if (scoremod < 0.01) {
			scoremod = 0.01f;
		}
		
		// if didnt win apply 50% penalty
		if (Win == false) {
			// Applied after the clamp, so a loss can halve the rate to 0.005.
			scoremod *= 0.5f;	
		}
		
		// For 2500 with a win, 2500 × 0.0494 = 123.5, stored as 123 after truncation; a loss gives
		// 61.
		float bonusmondo = ui.score.score * scoremod;
		
		MondoPoints += (int)bonusmondo;
		NewMondoPoints = (int)bonusmondo;
		PlayerPrefs.SetInt("mondoPoints", MondoPoints);
		
		int realscore = (int)ui.score.score;
		
		string cl = PlayerPrefs.GetString("location", "BurleighHeads");
		
		// The truncated score is saved for the current location and as LastScore.
		locationManager.SetLocationScore(cl, realscore);
		locationManager.SavePrefabInfo();
				
		Location l = locationManager.GetLocation(cl);
		
		PlayerPrefs.SetInt("LastScore", realscore);
		
	}
	
	void TouchTapMain(TouchInformation ti)
	{
		// Each tap resets the flag and sets it again only if it hits Next.
		NextTapped = false;
		if(GC.IsRegistered("Next"))
		{
		if(GC.CheckForTap("Next",(int)ti.Position.x,(int)ti.Position.y))
		{
			NextTapped = true;
		}
		}
		if(GC.IsRegistered("Skip"))
		{
		// A Skip tap goes straight to EndMain, which also stops MainTutorial.
		if(GC.CheckForTap("Skip",(int)ti.Position.x,(int)ti.Position.y))
		{
			// end thing
			EndMain();
		}
		}
	
	}

	void GamePadListener(GamePadDevice device)
    {
		// Only a press whose stored last state is false counts; UpdateButtonStates is called after
		// both checks.
		if(device.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
		{
			NextTapped = true;
		}
		if(device.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
		{
			// end thing
			if(MainTutorialFinished)
				GM.tutorialRetry = true;
			else
				EndMain();
		}
		UpdateButtonStates();
	}
	
	
	IEnumerator MainTutorial()
	{
		// Font choice by screen width must happen before InitNext, InitSkip and StartRiderPage
		// read font1.
		if (Screen.width < 800) {
			font1 = ui.TutorialFont;
			font2 = ui.TutorialLargeFont;

		} else {		
			font1 = ui.TutorialFontiPad;
			font2 = ui.TutorialLargeFontiPad;
		}	
	
		// pause time for a second while creating stuff
		yield return new WaitForSeconds(0.1f);
		// UI hidden, input hooked and time paused here are all reversed in EndMain.
		ui.ActivateUI(false);
		
		Messenger<TouchInformation>.AddListener("TouchTap",TouchTapMain);
		Messenger<GamePadDevice>.AddListener("GamePadListener",GamePadListener);
		timeManager.PauseTime (1.0f);
		InitNext ();
		InitSkip ();
		
		int NumActive = GC.GetNumberActive();
		
		int page = 0;
		for(int i=0;i<Page1.Length;i++)
		{
			
			// The last page gets its "Surf" label before it is shown.
			if (i == Page1.Length - 1) {
				GC.SetText("Next",Language.Translate("Surf"));
			}
			// The first page builds the rider and speech elements; the rest only swap the text.
			if(i==0)
			{
				StartRiderPage(Language.GetTextAsset(Page1[page++]));	
			} else {
				NextRiderPage(Language.GetTextAsset(Page1[page++]));	
			}
			while(!NextTapped)
			{
				yield return true;	
			}
			
			FadeRiderPage();
			// Holds until the speech box is within 0.01 of its off-screen target.
			while(!GC.PositionAtTarget("Speech",0.01f))
			{
				yield return true;	
			}
			
		}
		
		
		// Reached after the last page, or straight away if Page1 is empty.
		StopRiderPage();
		EndMain ();
		
	}
    
    IEnumerator WaitForTricks()
    {
		Debug.Log ("WAITING FOR TRICKS");
        
		
		// disable huntingtons special case!!
		ui.HuntingtonSpecialcase=false;
		// Checked every frame; setting the timer to 0 ends EndTutorial's timer wait ahead of time.
		while(!achievements.CheckAchievementsDone())
        {
            
            yield return true;
        }

        ui.timer.currentTime = 0;
    }
	
	
	void EndMain()
	{
		// Called from a Skip tap, gamepad B or the end of MainTutorial, so it stops the coroutine
		// and clears all elements on any path.
		StopCoroutine("MainTutorial");
		StopRiderPage ();
		NextTapped = true;
		ui.HuntingtonSpecialcase=false;
		GM.skipPressed = true;
		RemoveAll ();
		// Lets EndTutorial proceed and makes B mean retry.
		MainTutorialFinished = true;
		Messenger<TouchInformation>.RemoveListener("TouchTap",TouchTapMain);
		Messenger<GamePadDevice>.RemoveListener("GamePadListener",GamePadListener);
		timeManager.UnpauseTime (1.0f);
		ui.ActivateUI(true);
		// Play continues unpaused until the timer ends or WaitForTricks zeroes it.
		StartCoroutine("WaitForTricks");
		
		if(Debug.isDebugBuild)
		Debug.Log ("End Main");
	}
	
	IEnumerator EndTutorial()
	{
		
		// waiting to start
		
		bool Win = false;
		
		// Starts as the lose text and switches only on a win.
		string EndText = Language.GetTextAsset(LoseSpeech);

			
		while(!MainTutorialFinished)
		{
			yield return true;
		}
		
		
		// Polled every 0.1 s until the timer runs out or is zeroed by WaitForTricks.
		while (ui.timer.currentTime > 0.0f) {	
			yield return new WaitForSeconds(0.1f);
		
		}			
		
		ui.ActivateUI(false);
		
		
		// tutorial win
		if(achievements.CheckAchievementsDone())
		{
			Win = true;
			EndText = Language.GetTextAsset(WinSpeech);
			
			// unlock beach!
			UnlockLocal("SnapperRocks");
			PlayerPrefs.SetString("NextBeach", "Snapper Rocks");
		}
		
		
		// calc score for mondo savings
		CalcScore(Win);
		

		//Fill string
		
		// SCORE
		string Score = String.Format("{0:0}", (int)ui.score.score);
		// Every marker occurrence is replaced, and text without the marker stays as it is.
		EndText = EndText.Replace ("(SCORE)", Score);
		
		// MONDO
		string Mondo =  String.Format("{0:0}",NewMondoPoints);
		EndText = EndText.Replace ("(MONDO)", Mondo);
		
		
        Messenger<TouchInformation>.AddListener("TouchTap",TouchTapEnd);
		// Registered again; now that MainTutorialFinished is true, B sets tutorialRetry.
		Messenger<GamePadDevice>.AddListener("GamePadListener",GamePadListener);
		timeManager.PauseTime (1.0f);
		InitNext();
		InitSkip();
		int page = 0;
		StartRiderPage(EndText);
		
		GC.SetText("Skip",Language.Translate("Retry"));
		
		if (Win == true) {
			GC.SetText("Next",Language.Translate("Next Beach"));
		} else {
			GC.SetText("Next",Language.Translate("Main Menu"));
		}
		
		// Only Next, by tap or A, ends this wait; Retry sets GM.tutorialRetry while the wait
		// continues.
		while(!NextTapped)
		{
			yield return true;	
		}
		GM.tutorialComplete = true;
		
		FadeRiderPage();
		while(!GC.PositionAtTarget("Speech",0.01f))
		{
			yield return true;	
		}
		
		StopRiderPage();
		Messenger<TouchInformation>.RemoveListener("TouchTap",TouchTapEnd);
		Messenger<GamePadDevice>.RemoveListener("GamePadListener",GamePadListener);
		timeManager.UnpauseTime (1.0f);
		// Clears the remaining Next and Skip buttons once the listeners are gone.
		RemoveAll ();
		
	}
	

	
	void TouchTapEnd(TouchInformation ti)
	{
		// Same hit test as TouchTapMain, except Skip, shown as Retry, sets GM.tutorialRetry.
		NextTapped = false;
		if(GC.IsRegistered("Next"))
		{
		if(GC.CheckForTap("Next",(int)ti.Position.x,(int)ti.Position.y))
		{
			NextTapped = true;
if (Debug.isDebugBuild) {
			Debug.Log ("Next Tapped");
}
		}
		}
		if(GC.IsRegistered("Skip"))
		{
		if(GC.CheckForTap("Skip",(int)ti.Position.x,(int)ti.Position.y))
		{
			GM.tutorialRetry = true;
		}
		}
	}

}
