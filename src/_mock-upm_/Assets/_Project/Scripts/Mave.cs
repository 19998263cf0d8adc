/*
 * Runs a tutorial in two coroutines started together. MainTutorial pauses game time, hides the
 * regular UI and steps a rider and speech panel through Page1, while EndTutorial waits until
 * MainTutorialFinished becomes true. EndMain, triggered by the final page, a Skip tap or gamepad
 * B, removes the panels, resumes time and starts WaitForTricks, which clears the UI timer once
 * achievements complete. After the timer ends, EndTutorial chooses win or lose text, unlocks a
 * beach on a win, computes points in CalcScore and shows a closing page. On that page, Next sets
 * tutorialComplete and Retry sets tutorialRetry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mave : ControllableGenericBase 
{
	public GuiController GC;	
	
	// English for Indo Main Tut
	public TextAsset[] Page1;
	public TextAsset WinSpeech;
	public TextAsset LoseSpeech;
	
	// Fonts
	public Font font1;
	public Font font2;
	private bool InitDone = false;
	/// <summary>
	/// Raised by the touch and gamepad handlers when Next or A is pressed, and cleared by the page
	/// methods before each wait loop reads it.
	/// </summary>
	private bool NextTapped = false;
	/// <summary>
	/// Becomes true in EndMain. EndTutorial waits on it, and GamePadListener uses it to decide what
	/// B does.
	/// </summary>
	private bool MainTutorialFinished = false;
	private int MondoPoints;	
	/// <summary>
	/// Only the points earned this round, shown through (MONDO); the stored total lives in
	/// MondoPoints and PlayerPrefs.
	/// </summary>
	private int NewMondoPoints;		
	private TimeManager timeManager;
	private UI ui;
	private Achievements achievements;
	private LocationManager locationManager;
	private GameManager GM;
	private BoardManager boardManager;
	
	/// <summary>
	/// ui and the managers must be cached before StartCoroutine, because MainTutorial uses ui
	/// before its first yield. String names allow StopCoroutine by name in EndMain.
	/// </summary>
	void Start () 
	{
		MainTutorialFinished = false;
		GameObject GameManager = GameObject.FindWithTag("GameManager");		
		timeManager = (TimeManager) GameManager.GetComponent(typeof(TimeManager));	
		achievements = (Achievements) GameManager.GetComponent(typeof(Achievements));	
		locationManager = (LocationManager) GameManager.GetComponent(typeof(LocationManager));	
		GM = (global::GameManager) GameManager.GetComponent(typeof(global::GameManager));
		boardManager = (BoardManager) GameManager.GetComponent(typeof(BoardManager));
		GameObject UIObject = GameObject.FindWithTag("UI");
		ui = (UI) UIObject.GetComponent(typeof(UI));
		StartCoroutine("MainTutorial");	
		StartCoroutine("EndTutorial");
		
		// Starting at true means a held button cannot count until its recorded state has become
		// false.
		LastButtonState = new Dictionary<GamePadButton, bool>() {	
			{GamePadButton.Button_A, true}, 
			{GamePadButton.Button_B, true}, 
		};

		FInit();
	}
	
	void Update () 
	{	
		if (!InitDone)
		{
			InitDone = true;		
		}
	}
	
	
	void InitSkip()
	{
		// The reference height is 720 pixels: a 1440-pixel screen gives a factor of 2, doubling
		// the bar's pixel size.
		float heightFactor = (Screen.height / 720f);

		GC.CreateNew("Skip");
		GC.UseRealTime("Skip", true);
		GC.Activate("Skip", true);		
		GC.ImageActive("Skip", true);
		GC.TextActive("Skip", true);
		GC.SetText("Skip", Language.Translate("Skip"));	
		GC.SetImage("Skip", "whitebar");
		
		var pixelSize = GC.GetImagePixelWH("Skip");
		GC.SetImagePixelWH("Skip", (pixelSize.x * heightFactor), (pixelSize.y * heightFactor));	
		GC.SetTextColour("Skip", Color.black);   
		GC.SetImageColour("Skip", Color.white);		
		GC.TextAlign("Skip", TextAlignment.Center, TextAnchor.MiddleLeft);		
		GC.SetImageAnchor("Skip", TextAnchor.MiddleCenter);					
		GC.SetTextOffset("Skip", new Vector2(-0.1f, 0));	// text offset
		GC.SetFont("Skip", font1);
		
		GC.SetPosition("Skip", new Vector3(1f, 0.4f, 0f));
		GC.SetTarget("Skip", new Vector3(0.45f, 0.4f, 0f));

		// The B glyph is added only if a gamepad is connected.
		if (GamePadController.Instance.CurrentDevice != null) {
			GC.SetControllerButtonTexture("Skip", GamePadController.Instance.CurrentDevice.GetButtonTexture( GamePadButton.Button_B));
		}
	}
	
	
	
	void InitNext()
	{
		float heightFactor = (Screen.height / 720f);

		// Next sits below Skip at y -0.4 and is given x 0.45 as its target from x 1.
		GC.CreateNew("Next");
		GC.UseRealTime("Next", true);
		GC.Activate("Next", true);		
		GC.ImageActive("Next", true);
		GC.TextActive("Next", true);
		GC.SetText("Next", Language.Translate("Next"));			
		GC.SetImage("Next", "whitebar");
		
		var pixelSize = GC.GetImagePixelWH("Next");
		GC.SetImagePixelWH("Next", (pixelSize.x * heightFactor), (pixelSize.y * heightFactor));			
		GC.SetTextColour("Next", Color.black); 
		GC.SetImageColour("Next", Color.yellow);
		GC.TextAlign("Next", TextAlignment.Center, TextAnchor.MiddleLeft);		
		GC.SetImageAnchor("Next", TextAnchor.MiddleCenter);					
		GC.SetTextOffset("Next", new Vector2(-0.1f, 0));	// text offset
		GC.SetFont("Next", font1);						
		
		GC.SetPosition("Next", new Vector3(1f, -0.4f, 0f));
		GC.SetTarget("Next", new Vector3(0.45f, -0.4f, 0f));

		if (GamePadController.Instance.CurrentDevice != null) {
			GC.SetControllerButtonTexture("Next", GamePadController.Instance.CurrentDevice.GetButtonTexture( GamePadButton.Button_A));
		}	
	}
	
	
	/// <summary>
	/// Must precede the first NextTapped wait because it creates Rider and Speech and resets the
	/// flag; subsequent pages only change text through NextRiderPage.
	/// </summary>
	void StartRiderPage( string _speech)
	{
		// Rider
		float thisheight = -0.11f;		
		// MachineVersion 1 moves the rider down to y -0.2 from -0.11.
		if (Mathfx.MachineVersion == 1)
        {
			thisheight = -0.2f;
		}			
		
		NextTapped = false;		
		GC.CreateNew("Rider");
		GC.UseRealTime("Rider", true);
		GC.Activate("Rider", true);
		GC.ImageActive("Rider", true);	
		GC.TextActive("Rider", false);
		GC.SetImage("Rider", "rider_a");
		GC.SetImageAnchor("Rider", TextAnchor.MiddleCenter);	
		GC.SetPosition("Rider", new Vector3(-1f, thisheight, 0f));
		GC.SetTarget("Rider", new Vector3(-0.37f, thisheight, 0f));		
		GC.SetImageLayer("Rider", 2);
		GC.SetScale("Rider", 1f, 1f, true);
			
		
		// Rider dialouge
		GC.CreateNew("Speech");
		GC.UseRealTime("Speech", true);
		GC.Activate("Speech", true);
		GC.ImageActive("Speech", true);	
		GC.TextActive("Speech", true);
		GC.SetText("Speech", _speech);
		GC.SetImage("Speech", "frame");
		GC.SetTextColour("Speech", Color.white); 
		GC.SetImageColour("Speech", new Color(0,0,0,0.6f));	
		GC.TextAlign("Speech", TextAlignment.Left, TextAnchor.MiddleLeft);	
		GC.SetImageAnchor("Speech", TextAnchor.MiddleCenter);	
		GC.SetFont("Speech", font1);		
		GC.SetPosition("Speech", new Vector3(1f, 0f, 0f));
		GC.SetTarget("Speech", new Vector3(0.1f, 0f, 0f));	
		GC.TextShadowActive("Speech", true);
		GC.SetTextOffset("Speech", new Vector2(-0.3f, 0));	// text offset	
		GC.SetScale("Speech", 1.5f, 1.5f, false);		
				
		// Restores the Next target after a previous fade moved it to x 1.
		GC.SetTarget("Next", new Vector3(0.45f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Moves Speech and Next off to x 1 while the rider stays; the coroutines then wait for Speech
	/// to arrive.
	/// </summary>
	void FadeRiderPage()
	{
		NextTapped = false;			
		GC.SetTarget("Speech", new Vector3(1f, 0f, 0f));
		GC.SetTarget("Next", new Vector3(1f, -0.4f, 0f));
	}
	
	void NextRiderPage(string _speech)
	{
		NextTapped = false;				
		GC.SetText("Speech", _speech);
		GC.SetTarget("Speech", new Vector3(0.1f, 0f, 0f));
		GC.SetTarget("Next", new Vector3(0.45f, -0.4f, 0f));
	}	
	
	/// <summary>
	/// Leaves Next and Skip in place; RemoveAll removes every element.
	/// </summary>
	void StopRiderPage()
	{
		NextTapped = false;		
		GC.Exit("Rider");
		GC.Exit("Speech");
	}
	
	void RemoveAll()
	{			
		GC.ExitAll();
	}
	
	void UnlockLocal(string n){

			locationManager.FullPopulateLocationsArray();
			locationManager.UnlockLocation(n);
			Location location = locationManager.GetLocation(n);
			string Notes = "Unlocked the beach " + location.locationName +  " , " + location.locationCountry + ".";

	}	
	
				
	/// <summary>
	/// The rate starts at 0.05 and drops 0.0003 for each 1000 points above 1000, stopping at a
	/// floor of 0.01. For a score of 2500, two steps give a rate of about 0.0494 and 123 points on
	/// a win, or about 61 on a loss.
	/// </summary>
	void CalcScore(bool Win)
	{
		MondoPoints= PlayerPrefs.GetInt("mondoPoints", 0);			
					
		float mp = 0.05f;	
		// The body is empty; the loop condition and step expressions do the work on mp.
		for (float i = ui.score.score; i > 1000 && mp > 0.01f; i-=1000, mp-=0.0003f)
		{
		}				
		// The rate only reaches the floor for scores above roughly 134,000.
		if (mp < 0.01f) { 
			mp= 0.01f;
		}
		if (!Win) {
			mp *= 0.5f;
		}
		float NewPoints = (ui.score.score * mp);			
						
					
		// Truncating casts drop any fraction before the award is added and saved.
		MondoPoints += (int) NewPoints;			
		NewMondoPoints = (int) NewPoints;			
		PlayerPrefs.SetInt("mondoPoints", MondoPoints);				
		int score = (int) ui.score.score;		
		// With no stored location, the score is recorded under BurleighHeads.
		string  loc = PlayerPrefs.GetString("location", "BurleighHeads");		
		locationManager.SetLocationScore(loc, score);
		locationManager.SavePrefabInfo();			
		Location location = locationManager.GetLocation (loc);		
		PlayerPrefs.SetInt("LastScore", score);	
	}
	
	// Touch
	void TouchTapMain( TouchInformation ti)
	{
		// A tap anywhere first resets NextTapped, so only a tap on Next leaves it set.
		NextTapped = false;		
		if (GC.IsRegistered("Next") && GC.CheckForTap("Next", (int) ti.Position.x, (int) ti.Position.y)) {
			NextTapped = true;
		}		
		// Skip during the main part calls EndMain directly.
		if ( GC.IsRegistered("Skip") && GC.CheckForTap( "Skip", ( int)ti.Position.x, ( int)ti.Position.y)) {
			EndMain();
		}					
	}

	void GamePadListener( GamePadDevice device)
	{
		// A press counts only on the change from up to down, using the state kept in
		// LastButtonState.
		if ( device.IsButtonDown( GamePadButton.Button_A) && !LastButtonState[ GamePadButton.Button_A]) {
			NextTapped = true;
		}		
		if ( device.IsButtonDown( GamePadButton.Button_B) && !LastButtonState[ GamePadButton.Button_B]) {
			// B ends the main part before MainTutorialFinished is set, and requests a retry after.
			if (MainTutorialFinished) {
				GM.tutorialRetry = true;
			} else {
				EndMain();
			}
		}
		UpdateButtonStates();
	}
	
	
	IEnumerator MainTutorial()
	{
		// Width below 800 pixels selects the smaller tutorial fonts.
		if (Screen.width < 800)
		{
			font1 = ui.TutorialFont;
			font2 = ui.TutorialLargeFont;
		} else
		{
			font1 = ui.TutorialFontiPad;
			font2 = ui.TutorialLargeFontiPad;
		}
	
		yield return new WaitForSeconds(0.1f);	
		ui.ActivateUI(false);	
				
		
		Messenger<TouchInformation>.AddListener( "TouchTap", new Callback<TouchInformation>(this.TouchTapMain));
		Messenger<GamePadDevice>.AddListener( "GamePadListener", new Callback<GamePadDevice>( this.GamePadListener));
		// Time stays paused until EndMain calls UnpauseTime.
		timeManager.PauseTime(1.0f);	
		
		InitNext();				
		InitSkip();			
		int NumActive = GC.GetNumberActive();
		int page = 0;
		// page always equals i here, indexing Page1 in order.
		for (int i=0; i<Page1.Length ; i++)
		{		
			// The final page's Next button reads Surf.
			if (i == Page1.Length -1)
			{
				GC.SetText("Next", Language.Translate("Surf"));
			}
						
			if (i==0){				
				StartRiderPage(Language.GetTextAsset(Page1[page++]) );	
			} else {				
				NextRiderPage( Language.GetTextAsset(Page1[page++]));	
			}					
			// Yields a frame at a time until a handler reports Next.
			while (!NextTapped) 
			{
				yield return true;	
			}																			
			FadeRiderPage();					
			// The text only changes once Speech has reached x 1, within 0.01.
			while (!GC.PositionAtTarget("Speech", 0.01f))
			{
				yield return true;
			}				
		}
		// If Page1 is empty, this runs straight away and the tutorial ends.
		StopRiderPage();
		EndMain();
		
	}	
	
	IEnumerator WaitForTricks()
	{
		Debug.Log ("WAITING FOR TRICKS");		
		ui.HuntingtonSpecialcase = false;
		// Once achievements finish, setting the timer to zero ends EndTutorial's timer wait early.
		while (!(achievements.CheckAchievementsDone())) 
		{				
			yield return true;
		}		
		ui.timer.currentTime = 0f;		
	}
	
	
	void EndMain()
	{
		// This only affects coroutines started with a string, as MainTutorial is.
		StopCoroutine("MainTutorial");
		StopRiderPage();
		// Stays true until EndTutorial's StartRiderPage clears it.
		NextTapped = true;	
		ui.HuntingtonSpecialcase = false;
		GM.skipPressed = true;			

		RemoveAll();		
		MainTutorialFinished = true;
			
		// Removal matches the added listener because delegates for the same method and target are
		// equal.
		Messenger<TouchInformation>.RemoveListener( "TouchTap", new Callback<TouchInformation>(this.TouchTapMain));
		Messenger<GamePadDevice>.RemoveListener( "GamePadListener", new Callback<GamePadDevice>( this.GamePadListener));

		timeManager.UnpauseTime(1f);		
		ui.ActivateUI( true);	
		// WaitForTricks runs alongside EndTutorial, which is now past its first wait.
		StartCoroutine("WaitForTricks");
		
		if (Debug.isDebugBuild)
			Debug.Log ("End Main");
	}	
	
	void TouchTapEnd( TouchInformation ti)
	{
		// The end page's Skip button reads Retry and sets tutorialRetry instead of ending
		// anything.
		NextTapped = false;		
		if (GC.IsRegistered("Next") && GC.CheckForTap("Next", (int) ti.Position.x, (int) ti.Position.y)) {
			NextTapped = true;
			if (Debug.isDebugBuild)
				Debug.Log ("Next Tapped");
		}		
		if ( GC.IsRegistered("Skip") && GC.CheckForTap( "Skip", ( int)ti.Position.x, ( int)ti.Position.y)) {
			GM.tutorialRetry = true;
		}	
	}
	
	IEnumerator EndTutorial()
	{
		bool Win = false;
		string EndText = Language.GetTextAsset(LoseSpeech);
		// Released once EndMain sets MainTutorialFinished.
		while (!MainTutorialFinished) {
			yield return true;
		}				
		// Checks every 0.1 seconds until the timer reaches zero.
		while (ui.timer.currentTime > 0) {
			yield return new WaitForSeconds(0.1f);
		}
		ui.ActivateUI(false);	
		
		// The achievement state when the timer ends decides Win; without it the lose text stays.
		if ( achievements.CheckAchievementsDone())
		{
			Win = true;
			EndText = Language.GetTextAsset(WinSpeech);			
			// protection in case ftue was not given
			if (Interface.Version == Interface.GameVersion.Indo) 
			{
				// The Indo build unlocks SnapperRocks, and any other version unlocks Cloudbreak.
				// NextBeach stores a spaced display name, not the key passed to UnlockLocal.
				UnlockLocal("SnapperRocks");					
				PlayerPrefs.SetString("NextBeach", "Snapper Rocks");								
			} else {
				UnlockLocal("Cloudbreak");					
				PlayerPrefs.SetString("NextBeach", "Cloud Break");						
			}			
		}
		
		CalcScore(Win);
					
		string Score =  string.Format("{0:0}", (int) ui.score.score);
		string Mondo = string.Format("{0:0}", NewMondoPoints);			
		// The placeholders are replaced with the truncated score and this round's award.
		EndText = EndText.Replace("(SCORE)", Score); 		
		EndText = EndText.Replace("(MONDO)", Mondo); 		
					
		// Uses TouchTapEnd, so Skip now signals a retry.
		Messenger<TouchInformation>.AddListener( "TouchTap", new Callback<TouchInformation>( this.TouchTapEnd));
		Messenger<GamePadDevice>.AddListener( "GamePadListener", new Callback<GamePadDevice>( this.GamePadListener));
		timeManager.PauseTime(1.0f);
						
		InitNext();
		InitSkip();
		
		StartRiderPage(EndText );				
		// Skip is relabelled Retry, and Next shows where pressing it leads.
		GC.SetText("Skip", Language.Translate("Retry"));
		if (Win) {
			GC.SetText("Next", Language.Translate("Next Beach"));
		} else {
			GC.SetText("Next", Language.Translate("Main Menu"));
		}
		while (!NextTapped)
		{
			yield return true;
		}
		// Set on the Next press, before the speech panel has left.
		GM.tutorialComplete = true;
		FadeRiderPage();

		while (!GC.PositionAtTarget("Speech", 0.01f))
		{
			yield return true;
		}
	
		StopRiderPage();
		
		// Unregisters the end-screen handlers before removing all elements.
		Messenger<TouchInformation>.RemoveListener( "TouchTap", new Callback<TouchInformation>( this.TouchTapEnd));
		Messenger<GamePadDevice>.RemoveListener( "GamePadListener", new Callback<GamePadDevice>( this.GamePadListener));
		timeManager.UnpauseTime(1.0f);		
		RemoveAll();
		
	}	
	
}
