/*
 * Drives a tutorial session through two coroutines that coordinate through the NextTapped and
 * MainTutorialFinished fields. The first shows each Page1 speech beside a coach image while time
 * is paused, and Next or gamepad A advances it. Skip or B, or reaching the last page, calls
 * EndMain, which restores time and the UI and starts watching achievements. The second waits for
 * that point and for the session timer to expire. It then awards points, unlocks the next location
 * on a win and shows a final page whose Skip button becomes Retry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tame : ControllableGenericBase
{
	public GuiController GC;
	public TextAsset[] Page1;
	public TextAsset WinSpeech;
	public TextAsset LoseSpeech;
	public Font font1;
	public Font font2;

	private bool InitDone;
	private bool NextTapped;
	private bool MainTutorialFinished;
	
	private int MondoPoints;
	private int NewMondoPoints;
	
	private TimeManager timeManager;
	private UI ui;
	private Achievements achievements;
	private LocationManager locationManager;
	private GameManager GM;
	private BoardManager boardManager;
	
	private void Start ()
	{		
		MainTutorialFinished = false;
		GameObject Manager = GameObject.FindWithTag("GameManager") as GameObject;
		timeManager =  (TimeManager) Manager.GetComponent(typeof(TimeManager));
		achievements = (Achievements)Manager.GetComponent(typeof(Achievements));
		locationManager = (LocationManager) Manager.GetComponent(typeof(LocationManager));
		GM = (GameManager) Manager.GetComponent(typeof(GameManager));
		boardManager = (BoardManager) Manager.GetComponent(typeof(BoardManager));
		
		GameObject UIscript = GameObject.FindWithTag("UI") as GameObject;
		ui = (UI) UIscript.GetComponent(typeof(UI));
		
		// Both coroutines start together. EndTutorial only polls MainTutorialFinished each frame
		// until EndMain sets it.
		StartCoroutine("MainTutorial");
		StartCoroutine("EndTutorial");
		
		LastButtonState = new Dictionary<GamePadButton, bool>() {
			{ GamePadButton.Button_A, true },
			{ GamePadButton.Button_B, true }
		};
		FInit();
	}

	private void Update()
	{
		if(!InitDone)
		{	
			InitDone = true;
		}		
	}

	private void InitSkip()
	{
		// SD is screen height over 720, so at 720 pixels high the bar keeps its pixel size and at
		// 1440 it doubles.
		float SD = (float) Screen.height /720.0f;
		GC.CreateNew("Skip");
		GC.UseRealTime("Skip",true);
		GC.Activate("Skip",true);
		GC.ImageActive("Skip",true);
		GC.TextActive("Skip",true);
		GC.SetText("Skip", Language.Translate("Skip"));
		GC.SetImage("Skip", "whitebar");
		Vector2 wh = GC.GetImagePixelWH("Skip");
		GC.SetImagePixelWH("Skip",wh.x * SD,wh.y * SD);
		GC.SetTextColour("Skip", Color.black);
		GC.SetImageColour("Skip", Color.white);
		GC.TextAlign("Skip",TextAlignment.Center,TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Skip", TextAnchor.MiddleCenter);
		GC.SetTextOffset("Skip",new Vector2(-0.1F,0));
		GC.SetFont("Skip",font1);
		// The bar is placed at x 1.0 with a target of 0.45, so it moves in from the right. Skip
		// sits at y 0.4 above Next at -0.4.
		GC.SetPosition("Skip", new Vector3(1.0F,0.4F,0.0F));
		GC.SetTarget("Skip", new Vector3(0.45F,0.4F,0.0F));
		if(GamePadController.Instance.CurrentDevice != null) {
			GC.SetControllerButtonTexture("Skip", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B));
		}
	}
	
	private void InitNext()
	{
		float SD = (float) Screen.height /720.0f;
		GC.CreateNew("Next");
		GC.UseRealTime("Next",true);
		GC.Activate("Next",true);
		GC.ImageActive("Next",true);
		GC.TextActive("Next",true);
		GC.SetText("Next", Language.Translate("Next"));
		GC.SetImage("Next", "whitebar");
		Vector2 wh = GC.GetImagePixelWH("Next");
		GC.SetImagePixelWH("Next",wh.x * SD,wh.y * SD);
		GC.SetTextColour("Next", Color.black);
		GC.SetImageColour("Next", Color.yellow);
		GC.TextAlign("Next",TextAlignment.Center,TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Next", TextAnchor.MiddleCenter);
		GC.SetTextOffset("Next",new Vector2(-0.1F,0));
		GC.SetFont("Next",font1);
		GC.SetPosition("Next", new Vector3(1.0F,-0.4F,0.0F));
		GC.SetTarget("Next", new Vector3(0.45F,-0.4F,0.0F));
		if(GamePadController.Instance.CurrentDevice != null) {
			GC.SetControllerButtonTexture("Next", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A));
		}
	}
	
	private void StartRiderPage(string _speech)
	{
		float jy = -0.11F;
		if(Mathfx.MachineVersion == 1) jy = -0.2F;
		NextTapped = false;
		GC.CreateNew("Rider");
		GC.UseRealTime("Rider",true);
		GC.Activate("Rider",true);
		GC.ImageActive("Rider",true);
		GC.TextActive("Rider",false);
		GC.SetImage("Rider", "coach");
		GC.SetImageAnchor("Rider", TextAnchor.MiddleCenter);            
		// The coach moves from x -1.0 to -0.37 on image layer 2, entering from the left while the
		// speech panel enters from the right.
		GC.SetPosition("Rider", new Vector3(-1.0F,jy,0.0F));
		GC.SetTarget("Rider", new Vector3(-0.37F,jy,0.0F));
		GC.SetImageLayer("Rider",2);
		GC.SetScale("Rider",1.0f,1.0f,true);
		
		GC.CreateNew("Speech");
		GC.UseRealTime("Speech",true);
		GC.Activate("Speech",true);
		GC.ImageActive("Speech",true);
		GC.TextActive("Speech",true);
		GC.SetText("Speech", _speech);
		GC.SetImage("Speech", "frame");
		GC.SetTextColour("Speech", Color.white);
		GC.SetImageColour("Speech", new Color(0,0,0,0.6F));
		GC.TextAlign("Speech",TextAlignment.Left,TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Speech", TextAnchor.MiddleCenter);
		GC.SetFont("Speech",font1);
		GC.SetPosition("Speech", new Vector3(1.0F,0.0F,0.0F));
		GC.SetTarget("Speech", new Vector3(0.1F,0.0F,0.0F));
		GC.TextShadowActive("Speech",true);
		GC.SetTextOffset("Speech",new Vector2(-0.3F,0));
		GC.SetScale("Speech",1.5F,1.5F,false);

		// Next is retargeted on screen here because a prior FadeRiderPage may have sent it out to
		// x 1.0.
		GC.SetTarget("Next", new Vector3(0.45F,-0.4F,0.0F));
	}
	private void FadeRiderPage()
	{
		NextTapped = false;
		GC.SetTarget("Speech", new Vector3(1.0F,0.0F,0.0F));
		GC.SetTarget("Next", new Vector3(1.0F,-0.4F,0.0F));
	}
	
	private void NextRiderPage(string _speech)
	{
		NextTapped = false;
		GC.SetText("Speech", _speech);
		GC.SetTarget("Speech", new Vector3(0.1F,0.0F,0.0F));
		GC.SetTarget("Next", new Vector3(0.45F,-0.4F,0.0F));
	}
	
	private void StopRiderPage()
	{
		NextTapped = false;
		GC.Exit("Rider");
		GC.Exit("Speech");	
	}
	
	private void RemoveAll()
	{
		GC.ExitAll();	
	}
	
	private void UnlockLocal(string n)
	{
		// The location list is fully populated before unlocking by name, and the location is then
		// fetched for its name and country.
		locationManager.FullPopulateLocationsArray();
		locationManager.UnlockLocation(n);
		Location I = locationManager.GetLocation(n);
		string unlockedString = "Unlocked the beach " + I.locationName + " , " +I.locationCountry + ".";
	}
		
	private void CalcScore(bool Win)
	{
		MondoPoints = PlayerPrefs.GetInt("mondoPoints", 0);
		float Mondo = 0.05F;
		// For a score of 2500 the loop runs twice, taking the rate from 0.05 to 0.0494, which
		// gives 123 points on a win and 61 on a loss. Scores of 1000 or less keep the full 0.05.
		for(float ms = ui.score.score; ms > 1000F && Mondo > 0.01F; ms -= 1000F, Mondo -= 0.0003F) { }; 
		if(Mondo < 0.01F) Mondo = 0.01F;
        if(!Win) Mondo *= 0.5F; 
		float newMondoFloat = ui.score.score * Mondo;
		MondoPoints += (int)newMondoFloat;
		NewMondoPoints = (int)newMondoFloat;
		PlayerPrefs.SetInt("mondoPoints", MondoPoints);
        int LastScore = (int)(ui.score.score);
		// The run's score is saved against the location stored in PlayerPrefs, falling back to
		// BurleighHeads, and is also kept as LastScore.
		string LocName = PlayerPrefs.GetString("location", "BurleighHeads");
		locationManager.SetLocationScore(LocName, LastScore);
		locationManager.SavePrefabInfo();
		Location L = locationManager.GetLocation(LocName);
		PlayerPrefs.SetInt("LastScore",LastScore);
	}
	
	
	private void TouchTapMain(TouchInformation ti )
	{
		// Clearing NextTapped first means a tap outside Next does not advance. A tap on Skip ends
		// the main part at once.
		NextTapped = false;
		if(GC.IsRegistered("Next") && GC.CheckForTap("Next", (int)ti.Position.x,(int)ti.Position.y))
		{
			NextTapped = true;
		}//end if
		if(GC.IsRegistered("Skip") && GC.CheckForTap("Skip",(int)ti.Position.x,(int)ti.Position.y))
		{
			EndMain();
		}//end if 
	}

	private void GamePadListener(GamePadDevice device) {
		if(device.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A]) {
			NextTapped = true;
		}
		if(device.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B]) {
			// After the main part, B sets both skipPressed and tutorialRetry. Before it, B does
			// what Skip does.
			if(MainTutorialFinished) {
				GM.skipPressed = true;
				GM.tutorialRetry = true;
			} else {
				EndMain();
			}
		}
		UpdateButtonStates();
	}
	
	private IEnumerator MainTutorial()
	{
		// Screens narrower than 800 pixels get the smaller tutorial fonts. This runs before the
		// first yield, so the fonts are set before any button is built.
		if(Screen.width < 800) {
			font1 = ui.TutorialFont;
			font2 = ui.TutorialLargeFont;
		} else {
			font1 = ui.TutorialFontiPad;
			font2 = ui.TutorialLargeFontiPad;
		}
		yield return new WaitForSeconds(0.1F);
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTapMain);		
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
		timeManager.PauseTime(1.0f);
		InitNext();
		InitSkip();
		int NumActive = GC.GetNumberActive();
		int page = 0;
		// The last page relabels Next as Surf. Page 0 builds the coach and panel, and later pages
		// only swap the text.
		for(int i = 0; i < Page1.Length; i++, page++)
		{
			if(i == (Page1.Length-1))
			{
				GC.SetText("Next",Language.Translate("Surf"));
			}//end if
			if(i == 0)
			{
				StartRiderPage(Language.GetTextAsset(Page1[page]));	
			}
			else
			{
				NextRiderPage(Language.GetTextAsset(Page1[page]));
			}
			while(!NextTapped)
			{
				yield return true;
			}//loop
			FadeRiderPage();
			// Waits for the panel to reach its off-screen target within 0.01 before the next page
			// is set.
			while(!GC.PositionAtTarget("Speech", 0.01F))
			{
				yield return true;
			}//loop	
		}//next
		StopRiderPage();
		EndMain();
	}

	private IEnumerator WaitForTricks()
	{
		Debug.Log("WAITING FOR TRICKS");
		ui.HuntingtonSpecialcase = false;
		while(!achievements.CheckAchievementsDone())
		{
			yield return true;
		}	
		// Zeroing the timer once achievements are done ends EndTutorial's timer wait early.
		ui.timer.currentTime = 0;
	}
	
	private void EndMain()
	{
		// EndMain is reached from Skip or from the end of the page loop. Stopping MainTutorial by
		// name works because it was started by name. NextTapped is left true and the flag is set
		// only after the overlay and listeners are removed.
		StopCoroutine("MainTutorial");
		StopRiderPage();
		
		NextTapped = true;
		ui.HuntingtonSpecialcase = false;
		GM.skipPressed = true;
		
		RemoveAll();
		MainTutorialFinished = true;
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.RemoveListener("GamePadListener", GamePadListener);
		timeManager.UnpauseTime(1.0f);
		
		ui.ActivateUI(true);
		StartCoroutine("WaitForTricks");
		if(Debug.isDebugBuild) Debug.Log("End Main");
	}
	
	private void TouchTapEnd(TouchInformation ti )
	{
		NextTapped = false;
		if(GC.IsRegistered("Next") && GC.CheckForTap("Next", (int)ti.Position.x,(int)ti.Position.y))
		{
			NextTapped = true;
			if(Debug.isDebugBuild) Debug.Log("Next Tapped");
		}//end if
		if(GC.IsRegistered("Skip") && GC.CheckForTap("Skip",(int)ti.Position.x,(int)ti.Position.y))
		{
			// Retry sets both skipPressed and tutorialRetry.
			GM.skipPressed = true;
			GM.tutorialRetry = true;	
		}//end if 
	}

	private IEnumerator EndTutorial()
	{
		bool Win = false;
		string EndText = Language.GetTextAsset(LoseSpeech);
		while(!MainTutorialFinished)
		{
			yield return true;
		}
		// Polls every 0.1 seconds until the timer is at or below zero.
		while(ui.timer.currentTime > 0)
		{	
			yield return new WaitForSeconds(0.1F);
		}	
		ui.ActivateUI(false);	

		if(achievements.CheckAchievementsDone())
		{	
			Win = true;
			EndText = Language.GetTextAsset(WinSpeech);
			// A win unlocks Teahupoo, points NextBeach at it and calls UnlockShirt(4) on
			// characters[1].
			UnlockLocal("Teahupoo");
			PlayerPrefs.SetString("NextBeach","Teahupoo");
        	Character CurrentCharacter = ui.characterManager.characters[1];
        	CurrentCharacter.UnlockShirt(4);
		}
		// Scoring runs on both outcomes, and a loss halves the rate inside CalcScore.
		CalcScore(Win);
		string Score = string.Format("{0:0}",(int)ui.score.score);
		string Mondo = string.Format("{0:0}",NewMondoPoints);
		EndText = EndText.Replace("(SCORE)", Score);
		EndText = EndText.Replace("(MONDO)", Mondo);	
		
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTapEnd);		
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
		timeManager.PauseTime(1.0f);

		InitNext();
		InitSkip();
		int page = 0;
		// The page is built first and then relabeled: Skip reads Retry, and Next reads Next Beach
		// on a win or Main Menu otherwise.
		StartRiderPage(EndText);
		GC.SetText("Skip", Language.Translate("Retry"));
		if(Win)
		{
			GC.SetText("Next", Language.Translate("Next Beach"));
		}
		else
		{
			GC.SetText("Next", Language.Translate("Main Menu"));
		}    
		while(!NextTapped)
		{
			yield return true;
		}//loop
		// tutorialComplete is set as soon as Next is pressed, before the panel slides out and the
		// overlay is cleared.
		GM.tutorialComplete = true;
		FadeRiderPage();
		while(!GC.PositionAtTarget("Speech", 0.01F))
		{
			yield return true;
		}//loop	
		StopRiderPage();
		
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTapEnd);
		Messenger<GamePadDevice>.RemoveListener("GamePadListener", GamePadListener);
		timeManager.UnpauseTime(1.0f);
		RemoveAll();
	}
}
