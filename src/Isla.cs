/*
 * Drives a scripted session for one beach: rider speech pages read while play time is paused, a
 * stretch of free play, then a result page showing the score and Mondo points. Start fetches its
 * managers and runs MainTutorial and EndTutorial together. EndTutorial stalls until EndMain sets
 * MainTutorialFinished, which happens after the last page or on a Skip tap or B press. Play ends
 * when the timer hits zero, and WaitForTricks forces that once achievements are done. A win
 * unlocks a next beach chosen by game version, plus the Shortboard board, and CalcScore saves the
 * earned points and the score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Isla : ControllableGenericBase {

	public GuiController GC;	
	/// <summary>
	/// Intro texts, read in order; the final one turns the Next label into Surf.
	/// </summary>
	public TextAsset[] Page1;
	public TextAsset WinSpeech;
	public TextAsset LoseSpeech;
	public Font font1;
	public Font font2;

	private bool InitDone = false;
	/// <summary>
	/// Shared advance signal: Next taps and A presses set it, the page loops poll it, and each page
	/// helper clears it.
	/// </summary>
	private bool NextTapped = false;
	/// <summary>
	/// EndTutorial waits on this, and GamePadListener reads it to choose between ending the intro
	/// and asking for a retry when B is pressed.
	/// </summary>
	private bool MainTutorialFinished = false;
	
	private int MondoPoints = 0;
	/// <summary>
	/// Points from the latest CalcScore only, used for the (MONDO) placeholder; MondoPoints is the
	/// saved total.
	/// </summary>
	private int NewMondoPoints = 0;
	
	private TimeManager timeManager;
	private UI ui;
	private Achievements achievements;
	private LocationManager locationManager;
	private GameManager GM;
	private BoardManager boardManager;
	
	void Start () {

		MainTutorialFinished = false;
		
		GameObject an = GameObject.FindWithTag("GameManager");
		timeManager = (TimeManager)an.GetComponent(typeof(TimeManager));
		achievements = (Achievements)an.GetComponent(typeof(Achievements));
		locationManager = (LocationManager)an.GetComponent(typeof(LocationManager));
		GM = (GameManager)an.GetComponent(typeof(GameManager));
		boardManager = (BoardManager)an.GetComponent(typeof(BoardManager));

		GameObject huds = GameObject.FindWithTag("UI");
		ui = (UI)huds.GetComponent(typeof(UI));

		// Started by name so that EndMain can stop MainTutorial by name; EndTutorial does nothing
		// until MainTutorialFinished is set.
		StartCoroutine("MainTutorial");
		StartCoroutine("EndTutorial");

        // With both buttons marked pressed, neither A nor B acts until its stored state is false,
        // so a press already held at scene start is not taken as input.
        LastButtonState = new Dictionary<GamePadButton, bool>()
        {
            { GamePadButton.Button_A, true },
            { GamePadButton.Button_B, true }
        };

		FInit();
	}
	
	void Update () {
		if(!InitDone)
		{
			InitDone = true;
		}
	}
	
	void InitSkip()
	{	
		// Height factor against 720 px: on a 540 px screen it is 0.75, so a 200 by 60 bar shrinks
		// to 150 by 45.
		float fheight = (float)Screen.height/720;
		
		GC.CreateNew("Skip");
		GC.UseRealTime("Skip",true);	
		GC.Activate("Skip",true);
		GC.ImageActive("Skip",true);
		GC.TextActive("Skip",true);
		GC.SetText("Skip", Language.Translate("Skip"));
		GC.SetImage("Skip","whitebar");
		Vector2 g = GC.GetImagePixelWH("Skip");
		GC.SetImagePixelWH("Skip",g.x*fheight,g.y*fheight);
		GC.SetTextColour("Skip",Color.black);
		GC.SetImageColour("Skip",Color.white);
		GC.TextAlign("Skip",TextAlignment.Center,TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Skip", TextAnchor.MiddleCenter);
		GC.SetTextOffset("Skip", new Vector2(-0.1f,0f));
		GC.SetFont("Skip", font1);
		// Placed at x = 1 with a target of 0.45 at the top right; Next uses the same x values at y
		// = -0.4.
		GC.SetPosition("Skip", new Vector3(1,0.4f,0));
		GC.SetTarget("Skip", new Vector3(0.45f,0.4f,0));
	    if (GamePadController.Instance.CurrentDevice != null)
	    {
	        // With no pad connected the button shows no glyph; B is the key GamePadListener maps
	        // to skip and retry.
	        GC.SetControllerButtonTexture("Skip", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B));
	    }
	}
	
	void InitNext()
	{	
		float fheight = (float)Screen.height/720; 
		GC.CreateNew("Next");
		GC.UseRealTime("Next",true);	
		GC.Activate("Next",true);
		GC.ImageActive("Next",true);
		GC.TextActive("Next",true);
		GC.SetText("Next", Language.Translate("Next"));
		GC.SetImage("Next","whitebar");
		Vector2 g = GC.GetImagePixelWH("Next");
		GC.SetImagePixelWH("Next",g.x*fheight,g.y*fheight);
		GC.SetTextColour("Next",Color.black);
		GC.SetImageColour("Next",Color.yellow);
		GC.TextAlign("Next",TextAlignment.Center,TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Next", TextAnchor.MiddleCenter);
		GC.SetTextOffset("Next", new Vector2(-0.1f,0f));
		GC.SetFont("Next", font1);
		GC.SetPosition("Next", new Vector3(1,-0.4f,0));
		GC.SetTarget("Next", new Vector3(0.45f,-0.4f,0));

	    if (GamePadController.Instance.CurrentDevice != null)
	    {
	        GC.SetControllerButtonTexture("Next", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A));
	    }
	}
	
	void StartRiderPage(string _speech)
	{
		float tajOffset= -0.11f;
		// The rider image's y is -0.2 when MachineVersion is 1 and -0.11 otherwise.
		if (Mathfx.MachineVersion==1)
			tajOffset= -0.2f;
		
		NextTapped = false;
		//RIDER	
		this.GC.CreateNew("Rider");
		this.GC.UseRealTime("Rider",true);	
		this.GC.Activate("Rider",true);
		this.GC.ImageActive("Rider",true);
		this.GC.TextActive("Rider",false);
		this.GC.SetImage("Rider","taj");
		this.GC.SetImageAnchor("Rider", TextAnchor.MiddleCenter);
		this.GC.SetPosition("Rider", new Vector3(-1,tajOffset,0));
		this.GC.SetTarget("Rider", new Vector3(-0.37f,tajOffset,0));
		this.GC.SetImageLayer("Rider",2);
		this.GC.SetScale("Rider",1f,1f,true);
		
		//Speech
		this.GC.CreateNew("Speech");
		this.GC.UseRealTime("Speech",true);	
		this.GC.Activate("Speech",true);
		this.GC.ImageActive("Speech",true);
		this.GC.TextActive("Speech",true);
		// Speech starts at x = 1 and targets 0.1, the same on-screen spot NextRiderPage returns it
		// to.
		this.GC.SetText("Speech", _speech);
		this.GC.SetImage("Speech","frame");
		this.GC.SetTextColour("Speech",Color.white);
		this.GC.SetImageColour("Speech",new Color(0,0,0,0.6f));
		this.GC.TextAlign("Speech",TextAlignment.Left,TextAnchor.MiddleLeft);
		this.GC.SetImageAnchor("Speech", TextAnchor.MiddleCenter);
		this.GC.SetFont("Speech", font1);
		this.GC.SetPosition("Speech", new Vector3(1,0,0));
		this.GC.SetTarget("Speech", new Vector3(0.1f,0,0));
		this.GC.TextShadowActive("Speech",true);
		this.GC.SetTextOffset("Speech", new Vector2(-0.3f,0));
		this.GC.SetScale("Speech",1.5f,1.5f,false);
		
		// Brings Next back on screen; InitNext must have run first.
		this.GC.SetTarget("Next", new Vector3(0.45f,-0.4f,0));	
	}	
	
	void FadeRiderPage()
	{
		NextTapped = false;
		// Both move to x = 1 at the right; callers wait for Speech to reach it before changing
		// text or removing the page.
		this.GC.SetTarget("Speech", new Vector3(1,0,0));
		this.GC.SetTarget("Next", new Vector3(1.0f,-0.4f,0));		
	}	
	
	void NextRiderPage(string _speech)
	{
		NextTapped = false;
		// Valid only after StartRiderPage has created Speech; the text is swapped while Speech
		// sits off screen.
		this.GC.SetText("Speech", _speech);
		this.GC.SetTarget("Speech", new Vector3(0.1f,0,0));	
		this.GC.SetTarget("Next", new Vector3(0.45f,-0.4f,0));
	}

	void StopRiderPage()
	{
		NextTapped = false;
		this.GC.Exit("Rider");
		this.GC.Exit("Speech");	
	}	

	void RemoveAll()
	{
		GC.ExitAll();				
	}
	
	
	void UnlockLocal(string n)
	{
		// Fills the location array again before unlocking and looking up n.
		locationManager.FullPopulateLocationsArray();
		locationManager.UnlockLocation(n);
		Location loc = locationManager.GetLocation(n);	
						
		string s = "Unlocked the beach "+loc.locationName+" , "+loc.locationCountry+".";
					
	}
	
    void CalcScore(bool Win)
    {
		// Running total from saved preferences, or 0 if none exists.
		MondoPoints = PlayerPrefs.GetInt("mondoPoints",0);
		
		// The rate is 0.05 minus 0.0003 for each full 1000 above 1000, with a floor of 0.01. A
		// score of 2500 loops at 2500 and 1500, giving 0.0494 and 123 points (123.5 truncated); a
		// loss halves the rate to 0.0247, which gives 61. Scores up to 1000 stay at 0.05.
		float muliplier= 0.05f;
		for (float sc=ui.score.score; sc > 1000 && muliplier>0.01f ;sc-=1000)
			muliplier-=0.0003f;
		// Above about 134000 the decrements pass 0.01, and this clamp sets the rate back to
		// exactly 0.01.
		if (muliplier<0.01f)
			muliplier= 0.01f;
		if (!Win)
			muliplier*=0.5f;
		float newPoints=(float)ui.score.score*muliplier;
		MondoPoints+=(int)(newPoints);
		NewMondoPoints=(int)(newPoints);
		
		PlayerPrefs.SetInt("mondoPoints",MondoPoints);

		int score = (int)ui.score.score;
		
		string LocationName = PlayerPrefs.GetString("location", "BurleighHeads");
		// Stores the truncated score for the current beach, defaulting to BurleighHeads, saves it,
		// and keeps it as LastScore.
		locationManager.SetLocationScore(LocationName, score);
		locationManager.SavePrefabInfo();
		Location loc = locationManager.GetLocation(LocationName);
		PlayerPrefs.SetInt("LastScore", score);
    }	
    
	void TouchTapMain(TouchInformation ti)
	{
		// Cleared on each tap, so the flag tracks only whether this latest tap hit Next.
		NextTapped = false;
		if (GC.IsRegistered("Next"))
		{
			if (GC.CheckForTap("Next", (int)ti.Position.x, (int)ti.Position.y))
			{	
				NextTapped = true;
			}
		}
		
		// A Skip hit ends the intro at once through EndMain, which also unregisters this handler.
		if (GC.IsRegistered("Skip"))
		{
			if (GC.CheckForTap("Skip", (int)ti.Position.x, (int)ti.Position.y))
			{	
				EndMain();		// Just skip the whole thing			
			}
		}
	}
	
    void GamePadListener(GamePadDevice device)
    {
        // A counts only on the press edge: down now and not down in the stored state, which
        // UpdateButtonStates refreshes afterwards.
        if (device.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
        {
            // A
            NextTapped = true;
        }
        
        // B ends the intro while it runs, and requests a retry once the result phase has begun.
        if (device.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
        {
            // B
            if (MainTutorialFinished)
                GM.tutorialRetry = true;
            else
                this.EndMain();
        }

        UpdateButtonStates();
    }

	IEnumerator MainTutorial () 
	{
		// Screens under 800 px wide use the smaller tutorial fonts; wider ones use the iPad fonts.
		if (Screen.width<800)
		{
			font1 = ui.TutorialFont;
			font2 = ui.TutorialLargeFont;
		}		
		else
		{
			font1 = ui.TutorialFontiPad;
			font2 = ui.TutorialLargeFontiPad;
		}

		// GC cache font sizes on first fram, so wait
		
		yield return new WaitForSeconds(0.1f);
		
		// Hides the HUD and pauses time for the intro; EndMain restores both.
		ui.ActivateUI(false);

		Messenger<TouchInformation>.AddListener("TouchTap", new Callback<TouchInformation>(TouchTapMain));
        Messenger<GamePadDevice>.AddListener("GamePadListener", new Callback<GamePadDevice>(GamePadListener));

        timeManager.PauseTime(1);
		InitNext();
		InitSkip();

		int NumActive = this.GC.GetNumberActive();
		int page=0;
		for (int i=0;i<Page1.Length;i++)
		{
		
			// Next is relabelled before the last page shows, so it reads Surf on that page only.
			if (i==(Page1.Length-1))
			{
				this.GC.SetText("Next", Language.Translate("Surf"));
			}

			// Page 0 builds Rider and Speech; later pages reuse Speech.
			if (i==0)
				this.StartRiderPage(Language.GetTextAsset(Page1[page++]));
			else
				this.NextRiderPage(Language.GetTextAsset(Page1[page++]));
			
			// Yields a frame at a time until Next or A is registered.
			while (NextTapped == false)
			{
				yield return true;
			}				

			this.FadeRiderPage();
			// Holds until Speech is within 0.01 of its off-screen target, then lets the next page
			// text replace it.
			while (!GC.PositionAtTarget("Speech",0.01f))
			{
				yield return true;
			}					
		}


		// Only reached after all pages; a skip ends through EndMain directly.
		this.StopRiderPage();

		// End Tutorial here jump to SUCCESS or FAIL by meeting the skip conditions		
		this.EndMain();
	}
	
	IEnumerator WaitForTricks()
	{
		Debug.Log("WAITING FOR TRICKS");
		ui.HuntingtonSpecialcase=false;
		// Zeroing the timer once achievements are done ends EndTutorial's wait without waiting out
		// the clock.
		while(!achievements.CheckAchievementsDone())
			yield return true;
		ui.timer.currentTime=0;
	}	
	
	void EndMain()
	{	
		
		// Stopping by name matches the StartCoroutine call in Start.
		StopCoroutine("MainTutorial");
		
		this.StopRiderPage();
		NextTapped = true;
		ui.HuntingtonSpecialcase=false;
		GM.skipPressed=true;
		this.RemoveAll();
		// Releases EndTutorial and switches B over to retry.
		MainTutorialFinished=true;
		Messenger<TouchInformation>.RemoveListener("TouchTap", new Callback<TouchInformation>(this.TouchTapMain));
        Messenger<GamePadDevice>.RemoveListener("GamePadListener", new Callback<GamePadDevice>(GamePadListener));

		timeManager.UnpauseTime(1);	
		ui.ActivateUI(true);
		
		// Runs in parallel with play, so the result can come before the timer runs out.
		StartCoroutine("WaitForTricks");	

		if (Debug.isDebugBuild)
      		Debug.Log("End Main");		
	}
	
	void TouchTapEnd(TouchInformation ti)
	{
		// On the result page, a Next hit sets the flag EndTutorial waits for; a Skip hit, shown as
		// Retry, only sets the retry request.
		NextTapped = false;	
		
		if (this.GC.IsRegistered("Next"))
		{
			if (this.GC.CheckForTap("Next", (int)ti.Position.x, (int)ti.Position.y))
			{	
				NextTapped = true;
				
			
				
				if (Debug.isDebugBuild == true)
	      			Debug.Log("Next Tapped");
			
			}		
		}
		if (this.GC.IsRegistered("Skip"))
		{
			if (this.GC.CheckForTap("Skip", (int)ti.Position.x, (int)ti.Position.y))
			{	
				GM.tutorialRetry = true;
				
				
			}
		}		
	}	
	
	IEnumerator EndTutorial ()
	{
		bool Win= false;		
		// Lose text, unless achievements are done when play ends.
		string EndText=Language.GetTextAsset(LoseSpeech);

		while (!MainTutorialFinished)
		{
			yield return true;
		}		

		// Checked every 0.1 s; ends when the time runs out or WaitForTricks zeroes it.
		while (ui.timer.currentTime > 0)
		{
			yield return new WaitForSeconds(0.1f);
		}	
				
		ui.ActivateUI(false);

		if (achievements.CheckAchievementsDone())
		{	
			Win= true;
			EndText=Language.GetTextAsset(WinSpeech);
			
		
            // SE and SEFREE versions unlock Hossegor and the others unlock BurleighHeads;
            // NextBeach keeps the display name, written with a space for Burleigh Heads.
            if (Interface.Version == Interface.GameVersion.SE || Interface.Version == Interface.GameVersion.SEFREE)
			{
				UnlockLocal( "Hossegor" );
				PlayerPrefs.SetString("NextBeach", "Hossegor");
			}
			else
			{
				UnlockLocal( "BurleighHeads" );
				PlayerPrefs.SetString("NextBeach", "Burleigh Heads");
			}
			// Any win also unlocks the Shortboard board.
			boardManager.UnlockBoard("Shortboard");
		}
			
        CalcScore(Win);
		
        // Fills (SCORE) and (MONDO); both values are ints, so {0:0} prints whole numbers such as
        // 2500 and 123.
        string Score= string.Format("{0:0}", (int)ui.score.score);
		string Mondo= string.Format("{0:0}", NewMondoPoints);			
		
		EndText=EndText.Replace("(SCORE)", (Score));		
		EndText=EndText.Replace("(MONDO)", (Mondo));		
		
		
		Messenger<TouchInformation>.AddListener("TouchTap", new Callback<TouchInformation>(this.TouchTapEnd));
        Messenger<GamePadDevice>.AddListener("GamePadListener", new Callback<GamePadDevice>(GamePadListener));

		// EndMain removed all elements, so the buttons are rebuilt and play time is paused again.
		timeManager.PauseTime(1);
		InitNext();
		InitSkip();
		int page=0;
		this.StartRiderPage(EndText);
		
		// On the result page Skip reads Retry, and Next reads Next Beach on a win and Main Menu on
		// a loss.
		GC.SetText("Skip",Language.Translate("Retry"));
		
		if (Win)
		{
			GC.SetText("Next", Language.Translate("Next Beach"));
		}
		else
		{
			GC.SetText("Next", Language.Translate("Main Menu"));
		}
		
		
		while (NextTapped == false)
		{
			yield return true;
		}				
		// Set on the Next press, before the slide-out ends.
		GM.tutorialComplete = true;

		this.FadeRiderPage();
		while (!GC.PositionAtTarget("Speech",0.01f))
		{
			yield return true;
		}

		this.StopRiderPage();

		
		
		// The handlers stay registered through the slide-out, then are removed along with every
		// element.
		Messenger<TouchInformation>.RemoveListener("TouchTap", new Callback<TouchInformation>(this.TouchTapEnd));
        Messenger<GamePadDevice>.RemoveListener("GamePadListener", new Callback<GamePadDevice>(GamePadListener));
		
		timeManager.UnpauseTime(1);	
		this.RemoveAll();
	}
}
