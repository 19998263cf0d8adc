/*
 * Runs a scripted surfing tutorial: it pauses game time, hides the normal UI, and shows rider
 * speech pages between illustrated control screens. Every screen is a set of named GC elements
 * that slide from off-screen positions to targets. Start launches two coroutines that share flags.
 * MainTutorial shows the pages, lets the player try an aerial, and finishes through EndMain, which
 * sets MainTutorialFinished. EndTutorial waits for that flag and for the round timer to run out,
 * then scores the run and shows a win or lose page. Touch and gamepad input arrive through
 * Messenger events that set NextTapped, which the page loops poll and each screen method clears.
 */
using UnityEngine;
using System.Collections;

public class Hunt : ControllableGenericBase {
	/// <summary>
	/// Owns every on-screen element, keyed by string. Keys such as "Title", "iphone" and
	/// "GreenArrow" are reused by several screens, so each Stop method exits its keys before a
	/// later screen creates them again.
	/// </summary>
	public GuiController GC;
	/// <summary>
	/// Speech pages shown in order before the first illustrated screen. Each asset goes through
	/// Language.GetTextAsset. Page2 to Page6 each come before the next screen, and Page7 is shown
	/// after the aerial practice.
	/// </summary>
	public TextAsset[] Page1;
	public TextAsset[] Page2;
	public TextAsset[] Page3;
	public TextAsset[] Page4;
	public TextAsset[] Page5;
	public TextAsset[] Page6;
	public TextAsset[] Page7;
	/// <summary>
	/// End-of-tutorial texts. EndTutorial replaces the "(SCORE)" and "(MONDO)" markers in whichever
	/// one is chosen.
	/// </summary>
	public TextAsset WinSpeech;
	public TextAsset LoseSpeech;
	/// <summary>
	/// MainTutorial overwrites both fonts from the UI, based on screen width, before any element
	/// that uses them is built.
	/// </summary>
	public Font font1;
	public Font font2;
	
	bool InitDone = false;
	/// <summary>
	/// Set by a Next tap or a fresh gamepad A press, and polled by the page loops. Every page or
	/// screen setup resets it, so a press meant for one page does not carry over to the next.
	/// </summary>
	bool NextTapped = false;
	/// <summary>
	/// Set only by EndMain. It releases EndTutorial's wait and switches gamepad B from skipping the
	/// tutorial to requesting a retry.
	/// </summary>
	bool MainTutorialFinished = false;
	
	/// <summary>
	/// Running total loaded from and saved back to PlayerPrefs "mondoPoints". NewMondoPoints holds
	/// only this run's gain, which is shown in the end text.
	/// </summary>
	int MondoPoints;
	int NewMondoPoints;
	/// <summary>
	/// Set by TrickDone; MainTutorial waits on it during the aerial practice.
	/// </summary>
	bool AerialDone = false;
	
	TimeManager timeManager;
	UI ui;
	Achievements achievements;
	
	LocationManager locationManager;
	GameManager GM;
	/// <summary>
	/// Looks up the managers on the GameManager-tagged object and the UI component, then rigs the
	/// current location's trick goals before the tutorial coroutines start.
	/// </summary>
	void Start () {
		MainTutorialFinished = false;
		
		GameObject gameManager = GameObject.FindWithTag("GameManager");
		timeManager = (TimeManager)gameManager.GetComponent (typeof(TimeManager));
		achievements = (Achievements)gameManager.GetComponent (typeof(Achievements));
		locationManager = (LocationManager)gameManager.GetComponent (typeof(LocationManager));
		GM = (GameManager)gameManager.GetComponent (typeof(GameManager));
		
		GameObject uiObject = GameObject.FindWithTag("UI");
		ui = (UI)uiObject.GetComponent (typeof(UI));
		
		// The locations array is filled before GetLocation is called. The location name falls back
		// to "Hossegor" when none is saved.
		locationManager.FullPopulateLocationsArray ();
		string currLoc = PlayerPrefs.GetString ("location", "Hossegor");
		Location lScript = locationManager.GetLocation (currLoc);
		// Overwrites the first three trick goals of the current location with Aerial, using _num
		// values 3, 2 and 1. The location must have at least three LocationTricks entries.
		lScript.LocationTricks[0]._num = 3;
		lScript.LocationTricks[0]._trick = LocationTrick.TricksNum.Aerial;
		lScript.LocationTricks[1]._num = 2;
		lScript.LocationTricks[1]._trick = LocationTrick.TricksNum.Aerial;
		lScript.LocationTricks[2]._num = 1;
		lScript.LocationTricks[2]._trick = LocationTrick.TricksNum.Aerial;
		
		// Both coroutines are started by name because EndMain stops MainTutorial with
		// StopCoroutine("MainTutorial"). Unity's string form of StopCoroutine only reaches
		// coroutines started by that same string. EndTutorial runs from the start and idles until
		// MainTutorialFinished is set.
		StartCoroutine("MainTutorial");
		StartCoroutine("EndTutorial");
		
		// Setup gamepad button states
		LastButtonState = new System.Collections.Generic.Dictionary<GamePadButton, bool> {
			{GamePadButton.Button_A, true},
			{GamePadButton.Button_B, true},
		};
		
		FInit ();
	}
	
	void Update () {
		if (!InitDone) {
			InitDone = true;
		}
	}
	
	/// <summary>
	/// Builds the Skip button. It starts off-screen right at x = 1 and slides to x = 0.43 at y =
	/// 0.4. Its image is resized by Screen.height / 720, so a 1080-pixel-tall screen scales it by
	/// 1.5.
	/// </summary>
	void InitSkip ()
	{
		float SizeOffset = Screen.height / 720f;
		GC.CreateNew ("Skip");
		// Every element is switched to real time, because these screens are shown while
		// timeManager has game time paused.
		GC.UseRealTime ("Skip", true);
		GC.Activate ("Skip", true);
		GC.ImageActive ("Skip", true);
		GC.TextActive ("Skip", true);
		GC.SetText ("Skip", Language.Translate("Skip"));
		GC.SetImage ("Skip", "whitebar");
		Vector2 Size = GC.GetImagePixelWH("Skip");
		GC.SetImagePixelWH("Skip", Size.x * SizeOffset, Size.y * SizeOffset);
		GC.SetTextColour ("Skip", Color.black);
		GC.SetImageColour ("Skip", Color.white);
		GC.TextAlign ("Skip", TextAlignment.Center, TextAnchor.MiddleLeft);
		GC.SetImageAnchor ("Skip", TextAnchor.MiddleCenter);
		GC.SetTextOffset ("Skip", new Vector2(-0.1f, 0f));
		GC.SetFont ("Skip", this.font1);
		GC.SetPosition ("Skip", new Vector3 (1f, 0.4f, 0f));
		GC.SetTarget ("Skip",  new Vector3 (0.43f, 0.4f, 0f));
		// Shows the B-button glyph only when a gamepad is connected, matching GamePadListener's
		// use of B for skip.
		if(GamePadController.Instance.CurrentDevice != null)
			GC.SetControllerButtonTexture ("Skip", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B));
	}
	
	/// <summary>
	/// Builds the Next button in the same way as Skip, but in yellow and at y = -0.4. Its A glyph
	/// matches GamePadListener's use of A for advancing. Page methods later move its target between
	/// 0.45 (shown) and 1 (parked off-screen).
	/// </summary>
	void InitNext ()
	{
		float SizeOffset = Screen.height / 720f;
		GC.CreateNew ("Next");
		GC.UseRealTime ("Next", true);
		GC.Activate ("Next", true);
		GC.ImageActive ("Next", true);
		GC.TextActive ("Next", true);
		GC.SetText ("Next", Language.Translate("Next"));
		GC.SetImage ("Next", "whitebar");
		Vector2 Size = GC.GetImagePixelWH("Next");
		GC.SetImagePixelWH("Next", Size.x * SizeOffset, Size.y * SizeOffset);
		GC.SetTextColour ("Next", Color.black);
		GC.SetImageColour ("Next", Color.yellow);
		GC.TextAlign ("Next", TextAlignment.Center, TextAnchor.MiddleLeft);
		GC.SetImageAnchor ("Next", TextAnchor.MiddleCenter);
		GC.SetTextOffset ("Next", new Vector2(-0.1f, 0f));
		GC.SetFont ("Next", this.font1);
		GC.SetPosition ("Next", new Vector3 (1f, -0.4f, 0f));
		GC.SetTarget ("Next",  new Vector3 (0.43f, -0.4f, 0f));
		if(GamePadController.Instance.CurrentDevice != null)
			GC.SetControllerButtonTexture ("Next", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A));
	}
	
	/// <summary>
	/// Creates the rider portrait sliding in from the left and the speech frame sliding in from the
	/// right, then brings Next back on-screen. When Mathfx.MachineVersion is 1, the rider sits
	/// lower: y = -0.2 instead of -0.11. This must run before NextRiderPage, which only changes the
	/// existing "Speech" element.
	/// </summary>
	void StartRiderPage (string _speech)
	{
		float BackOffset = -0.11f;
		if (Mathfx.MachineVersion == 1) {
			BackOffset = -0.2f;
		}
		NextTapped = false;
		GC.CreateNew ("Rider");
		GC.UseRealTime ("Rider", true);
		GC.Activate ("Rider", true);
		GC.ImageActive ("Rider", true);
		GC.TextActive ("Rider", false);
		GC.SetImage ("Rider", "irons");
		GC.SetImageAnchor ("Rider", TextAnchor.MiddleCenter);
		GC.SetPosition ("Rider", new Vector3 (-1, BackOffset, 0f));
		GC.SetTarget ("Rider",  new Vector3 (-0.37f, BackOffset, 0f));
		GC.SetImageLayer ("Rider", 2);
		GC.SetScale ("Rider", 1f, 1f, true);
		
		GC.CreateNew ("Speech");
		GC.UseRealTime ("Speech", true);
		GC.Activate ("Speech", true);
		GC.ImageActive ("Speech", true);
		GC.TextActive ("Speech", true);
		GC.SetText ("Speech", _speech);
		GC.SetImage ("Speech", "frame");
		GC.SetTextColour ("Speech", Color.white);
		GC.SetImageColour ("Speech", new Color(0f, 0f, 0f, 0.6f));
		GC.TextAlign ("Speech", TextAlignment.Left, TextAnchor.MiddleLeft);
		GC.SetImageAnchor ("Speech", TextAnchor.MiddleCenter);
		GC.SetFont ("Speech", this.font1);
		GC.SetPosition ("Speech", new Vector3 (1f, 0f, 0f));
		GC.SetTarget ("Speech",  new Vector3 (0.08f, 0f, 0f));
		GC.TextShadowActive ("Speech", true);
		GC.SetTextOffset ("Speech", new Vector2(-0.3f, 0f));
		GC.SetScale("Speech", 1.5f, 1.5f, false);
		
		GC.SetTarget ("Next",  new Vector3 (0.45f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Slides Speech and Next off to x = 1 but leaves Rider in place. MainTutorial waits for Speech
	/// to reach this target before it calls NextRiderPage, so the text is never swapped while on
	/// screen.
	/// </summary>
	void FadeRiderPage ()
	{																																									
		NextTapped = false;
		GC.SetTarget ("Speech",  new Vector3 (1f, 0f, 0f));
		GC.SetTarget ("Next",  new Vector3 (1f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Reuses the "Speech" element built by StartRiderPage, replacing its text and sliding it back
	/// in. Its target x is 0.1 here, while StartRiderPage uses 0.08.
	/// </summary>
	void NextRiderPage (string _speech)
	{
		NextTapped = false;
		GC.SetText ("Speech", _speech);
		GC.SetTarget ("Speech",  new Vector3 (0.1f, 0f, 0f));
		GC.SetTarget ("Next",  new Vector3 (0.45f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Exits only the rider and speech elements. Next stays registered, and its position is left
	/// unchanged.
	/// </summary>
	void StopRiderPage ()
	{
		NextTapped = false;
		GC.Exit ("Rider");
		GC.Exit ("Speech");
	}
	
	/// <summary>
	/// Screen explaining the tap-to-go arrow. Its four elements start below the screen at y = -1
	/// and rise to their targets. The image layers put the green arrow (2) above the phone image
	/// (1).
	/// </summary>
	void InitTapScreen ()
	{
		NextTapped = false;
		GC.CreateNew ("iphone");
		GC.UseRealTime ("iphone", true);
		GC.Activate ("iphone", true);
		GC.ImageActive ("iphone", true);
		GC.TextActive ("iphone", false);
		GC.SetImage ("iphone", "frame");
		GC.SetScale ("iphone", 1.2f, 1.2f);
		GC.SetPosition ("iphone", new Vector3 (0f, -1, 0f));
		GC.SetTarget ("iphone",  new Vector3 (0f, -0f, 0f));
		
		GC.CreateNew ("GreenArrow");
		GC.UseRealTime ("GreenArrow", true);
		GC.Activate ("GreenArrow", true);
		GC.ImageActive ("GreenArrow", true);
		GC.TextActive ("GreenArrow", false);
		GC.SetImage ("GreenArrow", "green_arrow_02");
		GC.SetScale ("GreenArrow", 1.5f, 1.5f);
		GC.SetPosition ("GreenArrow", new Vector3 (0f, -1, 0f));
		GC.SetTarget ("GreenArrow",  new Vector3 (0f, 0.1f, 0f));
		GC.SetImageLayer ("GreenArrow", 2);
		
		
		GC.CreateNew ("iphoneimage");
		GC.UseRealTime ("iphoneimage", true);
		GC.Activate ("iphoneimage", true);
		GC.ImageActive ("iphoneimage", true);
		GC.TextActive ("iphoneimage", true);
		GC.SetImage ("iphoneimage", "img_01");
		GC.SetScale ("iphoneimage", 1.2f, 1.2f);
		GC.SetPosition ("iphoneimage", new Vector3 (0f, -1, 0f));
		GC.SetTarget ("iphoneimage",  new Vector3 (0f, -0f, 0f));
		GC.SetFont ("iphoneimage", this.font1);
		GC.SetText ("iphoneimage", Language.Translate("Tap To Go!"));
		GC.SetTextOffset ("iphoneimage", new Vector2(0f, -0.15f));
		GC.TextShadowActive ("iphoneimage", true);
		
		GC.SetImageLayer ("iphoneimage", 1);
		
		GC.CreateNew ("Title");
		GC.UseRealTime ("Title", true);
		GC.Activate ("Title", true);
		GC.ImageActive ("Title", false);
		GC.TextActive ("Title", true);
		
		GC.SetPosition ("Title", new Vector3 (0, -1, 0f));
		GC.SetTarget ("Title",  new Vector3 (0f, -0.4f, 0f));
		GC.SetText ("Title", Language.Translate("Tap the arrow to go stright to the wave."));
		GC.SetFont ("Title", this.font1);
		GC.TextShadowActive ("Title", true);
		
		GC.SetTarget ("Next",  new Vector3 (0.45f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Exits the four tap-screen keys and parks Next off-screen. MainTutorial then waits for GC's
	/// active count to fall back before building the next rider page.
	/// </summary>
	void StopTapScreen ()
	{
		GC.Exit ("iphone");
		GC.Exit ("GreenArrow");
		GC.Exit ("iphoneimage");
		GC.Exit ("Title");
		GC.SetTarget ("Next",  new Vector3 (1f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Three wave-size arrows come in from the left, the bottom and the right. Each arrow's caption
	/// is two translated lines joined by a newline.
	/// </summary>
	void InitArrowScreen ()
	{
		NextTapped = false;
		GC.CreateNew ("GreenArrow");
		GC.UseRealTime ("GreenArrow", true);
		GC.Activate ("GreenArrow", true);
		GC.ImageActive ("GreenArrow", true);
		GC.TextActive ("GreenArrow", true);
		GC.SetImage ("GreenArrow", "green_arrow");
		GC.SetScale ("GreenArrow", 1.5f, 1.5f);
		GC.SetPosition ("GreenArrow", new Vector3 (-1f, 0, 0f));
		GC.SetTarget ("GreenArrow",  new Vector3 (-0.3f, 0.1f, 0f));
		GC.SetImageLayer ("GreenArrow", 1);
		GC.SetText ("GreenArrow", Language.Translate("Massive wave.") + "\n" + Language.Translate("Supersonic Manouvers!"));
		GC.SetTextOffset ("GreenArrow", new Vector2(0f, 0.2f));
		GC.SetFont ("GreenArrow", this.font1);
		GC.TextShadowActive ("GreenArrow", true);
		
		GC.CreateNew ("YellowArrow");
		GC.UseRealTime ("YellowArrow", true);
		GC.Activate ("YellowArrow", true);
		GC.ImageActive ("YellowArrow", true);
		GC.TextActive ("YellowArrow", true);
		GC.SetImage ("YellowArrow", "yellow_arrow");
		GC.SetScale ("YellowArrow", 1.5f, 1.5f);
		GC.SetPosition ("YellowArrow", new Vector3 (0f, -1, 0f));
		GC.SetTarget ("YellowArrow",  new Vector3 (0f, -0.04f, 0f));
		GC.SetImageLayer ("YellowArrow", 1);
		GC.SetText ("YellowArrow", Language.Translate("Medium wave.") + "\n" + Language.Translate("OK Manouvers!"));
		GC.SetTextOffset ("YellowArrow", new Vector2(0f, 0.2f));
		GC.SetFont ("YellowArrow", this.font1);
		GC.TextShadowActive ("YellowArrow", true);
		
		GC.CreateNew ("RedArrow");
		GC.UseRealTime ("RedArrow", true);
		GC.Activate ("RedArrow", true);
		GC.ImageActive ("RedArrow", true);
		GC.TextActive ("RedArrow", true);
		GC.SetImage ("RedArrow", "red_arrow");
		GC.SetScale ("RedArrow", 1.5f, 1.5f);
		GC.SetPosition ("RedArrow", new Vector3 (1f, 0, 0f));
		GC.SetTarget ("RedArrow",  new Vector3 (0.3f, -0.14f, 0f));
		GC.SetImageLayer ("RedArrow", 1);
		GC.SetText ("RedArrow", Language.Translate("Small wave.") + "\n" + Language.Translate("Poor for Manouvers!"));
		GC.SetTextOffset ("RedArrow", new Vector2(0f, 0.2f));
		GC.SetFont ("RedArrow", this.font1);
		GC.TextShadowActive ("RedArrow", true);
		
		GC.SetTarget ("Next",  new Vector3 (0.45f, -0.4f, 0f));
	}
	
	void StopArrowScreen ()
	{
		GC.Exit ("GreenArrow");
		GC.Exit ("YellowArrow");
		GC.Exit ("RedArrow");
		GC.SetTarget ("Next",  new Vector3 (1f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Controls screen that highlights the right stick. The small phone and stick icons sit left of
	/// centre, at x -0.28 and -0.12.
	/// </summary>
	void InitRightStickScreen ()
	{
		NextTapped = false;
		GC.CreateNew ("Title");
		GC.UseRealTime ("Title", true);
		GC.Activate ("Title", true);
		GC.ImageActive ("Title", false);
		GC.TextActive ("Title", true);
		
		GC.SetPosition ("Title", new Vector3 (0, -1, 0f));
		GC.SetTarget ("Title",  new Vector3 (0f, -0.4f, 0f));
		GC.SetText ("Title", Language.Translate("Controls"));
		GC.SetFont ("Title", this.font2);
		GC.TextShadowActive ("Title", true);
		
		GC.CreateNew ("iphone");
		GC.UseRealTime ("iphone", true);
		GC.Activate ("iphone", true);
		GC.ImageActive ("iphone", true);
		GC.TextActive ("iphone", false);
		GC.SetImage ("iphone", "frame");
		GC.SetScale ("iphone", 0.6f, 0.6f);
		GC.SetPosition ("iphone", new Vector3 (-0.2f, -1, 0f));
		GC.SetTarget ("iphone",  new Vector3 (-0.2f, 0.15f, 0f));
		
		GC.CreateNew ("iphoneimage");
		GC.UseRealTime ("iphoneimage", true);
		GC.Activate ("iphoneimage", true);
		GC.ImageActive ("iphoneimage", true);
		GC.TextActive ("iphoneimage", false);
		GC.SetImage ("iphoneimage", "img_01");
		GC.SetScale ("iphoneimage", 0.6f, 0.6f);
		GC.SetPosition ("iphoneimage", new Vector3 (-0.2f, -1, 0f));
		GC.SetTarget ("iphoneimage",  new Vector3 (-0.2f, 0.15f, 0f));
		GC.SetImageLayer ("iphoneimage", 1);
		
		GC.CreateNew ("SmallLeftStick");
		GC.UseRealTime ("SmallLeftStick", true);
		GC.Activate ("SmallLeftStick", true);
		GC.ImageActive ("SmallLeftStick", true);
		GC.TextActive ("SmallLeftStick", false);
		GC.SetImage ("SmallLeftStick", "leftPad");
		GC.SetScale ("SmallLeftStick", 0.4f, 0.4f);
		GC.SetPosition ("SmallLeftStick", new Vector3 (-0.28f, -1, 0f));
		GC.SetTarget ("SmallLeftStick",  new Vector3 (-0.28f, 0.1f, 0f));
		GC.SetImageLayer ("SmallLeftStick", 2);
		
		GC.CreateNew ("SmallRightStick");
		GC.UseRealTime ("SmallRightStick", true);
		GC.Activate ("SmallRightStick", true);
		GC.ImageActive ("SmallRightStick", true);
		GC.TextActive ("SmallRightStick", false);
		GC.SetImage ("SmallRightStick", "rightPad");
		GC.SetScale ("SmallRightStick", 0.4f, 0.4f);
		GC.SetPosition ("SmallRightStick", new Vector3 (-0.12f, -1, 0f));
		GC.SetTarget ("SmallRightStick",  new Vector3 (-0.12f, 0.1f, 0f));
		GC.SetImageLayer ("SmallRightStick", 2);
		
		GC.CreateNew ("selection");
		GC.UseRealTime ("selection", true);
		GC.Activate ("selection", true);
		GC.ImageActive ("selection", true);
		GC.TextActive ("selection", false);
		GC.SetImage ("selection", "selection");
		// The negative x scale mirrors the selection image. The left-stick screen uses +1.5 with
		// mirrored positions.
		GC.SetScale ("selection", -1.5f, 1.5f);
		GC.SetPosition ("selection", new Vector3 (0.02f, -1, 0f));
		GC.SetImageLayer ("selection", 3);
		GC.SetTarget ("selection", new Vector3 (0.02f, -0.01f, 0f));
		// On MachineVersion 1 the selection and large pad targets are nudged slightly, as they are
		// on the left-stick screen.
		if (Mathfx.MachineVersion == 1) {
			GC.SetTarget ("selection", new Vector3 (0.013f, 0.005f, 0f));
		}

		GC.CreateNew ("LargeRight");
		GC.UseRealTime ("LargeRight", true);
		GC.Activate ("LargeRight", true);
		GC.ImageActive ("LargeRight", true);
		GC.TextActive ("LargeRight", true);
		GC.SetImage ("LargeRight", "rightPad");
		GC.SetScale ("LargeRight", 1.3f, 1.3f);
		GC.SetPosition ("LargeRight", new Vector3 (0.09f, -1, 0f));
		GC.SetFont ("LargeRight", this.font1);
		GC.SetText ("LargeRight", Language.Translate("Right stick to perform manouvers."));
		GC.SetTextOffset ("LargeRight", new Vector2(0f, -0.2f));
		GC.TextShadowActive ("LargeRight", true);
		GC.SetTarget ("LargeRight",  new Vector3 (0.09f, -0.02f, 0f));
		if (Mathfx.MachineVersion == 1) {
			GC.SetTarget ("LargeRight",  new Vector3 (0.08f, -0.009f, 0f));
		}
		GC.SetTarget ("Next",  new Vector3 (0.45f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Exits all seven keys created by InitRightStickScreen and parks Next.
	/// </summary>
	void StopRightStickScreen ()
	{
		GC.Exit ("Title");
		GC.Exit ("iphone");
		GC.Exit ("iphoneimage");
		GC.Exit ("SmallLeftStick");
		GC.Exit ("SmallRightStick");
		GC.Exit ("selection");
		GC.Exit ("LargeRight");
		GC.SetTarget ("Next",  new Vector3 (1f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Mirror image of InitRightStickScreen. The phone and small sticks sit right of centre, and
	/// the large left pad explains surfer control.
	/// </summary>
	void InitLeftStickScreen ()
	{
		NextTapped = false;
		GC.CreateNew ("Title");
		GC.UseRealTime ("Title", true);
		GC.Activate ("Title", true);
		GC.ImageActive ("Title", false);
		GC.TextActive ("Title", true);
		
		GC.SetPosition ("Title", new Vector3 (0, -1, 0f));
		GC.SetTarget ("Title",  new Vector3 (0f, -0.4f, 0f));
		GC.SetText ("Title", Language.Translate("Controls"));
		GC.SetFont ("Title", this.font2);
		GC.TextShadowActive ("Title", true);
		
		GC.CreateNew ("iphone");
		GC.UseRealTime ("iphone", true);
		GC.Activate ("iphone", true);
		GC.ImageActive ("iphone", true);
		GC.TextActive ("iphone", false);
		GC.SetImage ("iphone", "frame");
		GC.SetScale ("iphone", 0.6f, 0.6f);
		GC.SetPosition ("iphone", new Vector3 (0.2f, -1, 0f));
		GC.SetTarget ("iphone",  new Vector3 (0.2f, 0.15f, 0f));
		GC.CreateNew ("iphoneimage");
		GC.UseRealTime ("iphoneimage", true);
		GC.Activate ("iphoneimage", true);
		GC.ImageActive ("iphoneimage", true);
		GC.TextActive ("iphoneimage", false);
		GC.SetImage ("iphoneimage", "img_01");
		GC.SetScale ("iphoneimage", 0.6f, 0.6f);
		GC.SetPosition ("iphoneimage", new Vector3 (0.2f, -1, 0f));
		GC.SetTarget ("iphoneimage",  new Vector3 (0.2f, 0.15f, 0f));
		GC.SetImageLayer ("iphoneimage", 1);
		
		GC.CreateNew ("SmallLeftStick");
		GC.UseRealTime ("SmallLeftStick", true);
		GC.Activate ("SmallLeftStick", true);
		GC.ImageActive ("SmallLeftStick", true);
		GC.TextActive ("SmallLeftStick", false);
		GC.SetImage ("SmallLeftStick", "leftPad");
		GC.SetScale ("SmallLeftStick", 0.4f, 0.4f);
		GC.SetPosition ("SmallLeftStick", new Vector3 (0.12f, -1, 0f));
		GC.SetTarget ("SmallLeftStick",  new Vector3 (0.12f, 0.1f, 0f));
		GC.SetImageLayer ("SmallLeftStick", 2);
		
		GC.CreateNew ("SmallRightStick");
		GC.UseRealTime ("SmallRightStick", true);
		GC.Activate ("SmallRightStick", true);
		GC.ImageActive ("SmallRightStick", true);
		GC.TextActive ("SmallRightStick", false);
		GC.SetImage ("SmallRightStick", "rightPad");
		GC.SetScale ("SmallRightStick", 0.4f, 0.4f);
		GC.SetPosition ("SmallRightStick", new Vector3 (0.28f, -1, 0f));
		GC.SetTarget ("SmallRightStick",  new Vector3 (0.28f, 0.1f, 0f));
		GC.SetImageLayer ("SmallRightStick", 2);
		
		GC.CreateNew ("selection");
		GC.UseRealTime ("selection", true);
		GC.Activate ("selection", true);
		GC.ImageActive ("selection", true);
		GC.TextActive ("selection", false);
		GC.SetImage ("selection", "selection");
		GC.SetScale ("selection", 1.5f, 1.5f);
		GC.SetPosition ("selection", new Vector3 (-0.02f, -1, 0f));
		GC.SetTarget ("selection", new Vector3 (-0.02f, -0.01f, 0f));
		if (Mathfx.MachineVersion == 1) {
			GC.SetTarget ("selection", new Vector3 (-0.013f, 0.005f, 0f));
		}
		GC.SetImageLayer ("selection", 3);
		
		GC.CreateNew ("LargeLeft");
		GC.UseRealTime ("LargeLeft", true);
		GC.Activate ("LargeLeft", true);
		GC.ImageActive ("LargeLeft", true);
		GC.TextActive ("LargeLeft", true);
		GC.SetImage ("LargeLeft", "leftPad");
		GC.SetScale ("LargeLeft", 1.3f, 1.3f);
		GC.SetPosition ("LargeLeft", new Vector3 (-0.09f, -1, 0f));
		GC.SetFont ("LargeLeft", this.font1);
		GC.SetText ("LargeLeft", Language.Translate("Left stick to control surfer."));
		GC.SetTextOffset ("LargeLeft", new Vector2(0f, -0.2f));
		GC.TextShadowActive ("LargeLeft", true);
		GC.SetTarget ("LargeLeft",  new Vector3 (-0.09f, -0.02f, 0f));
		if (Mathfx.MachineVersion == 1) {
			GC.SetTarget ("LargeLeft",  new Vector3 (-0.08f, -0.009f, 0f));
		}
		GC.SetTarget ("Next",  new Vector3 (0.45f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Exits all seven keys created by InitLeftStickScreen and parks Next.
	/// </summary>
	void StopLeftStickScreen ()
	{
		GC.Exit ("Title");
		GC.Exit ("iphone");
		GC.Exit ("iphoneimage");
		GC.Exit ("SmallLeftStick");
		GC.Exit ("SmallRightStick");
		GC.Exit ("selection");
		GC.Exit ("LargeLeft");
		GC.SetTarget ("Next",  new Vector3 (1f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Three-step aerial diagram with flashing step numbers. moveY is added to each target's x
	/// coordinate and moveX to its y coordinate. For example, "two" ends at (-0.18 - 0.05, 0 +
	/// 0.05) = (-0.23, 0.05).
	/// </summary>
	void InitAerialScreen ()
	{
		NextTapped = false;
		float moveX = 0.05f;
		float moveY = -0.05f;
		GC.CreateNew ("Title");
		GC.UseRealTime ("Title", true);
		GC.Activate ("Title", true);
		GC.ImageActive ("Title", false);
		GC.TextActive ("Title", true);
		
		GC.SetPosition ("Title", new Vector3 (0, -1, 0f));
		GC.SetTarget ("Title",  new Vector3 (0f, -0.4f, 0f));
		GC.SetText ("Title", Language.Translate("Perform an Aerial"));
		GC.SetFont ("Title", this.font2);
		GC.TextShadowActive ("Title", true);
		
		
		GC.CreateNew ("one");
		GC.UseRealTime ("one", true);
		GC.Activate ("one", true);
		GC.ImageActive ("one", true);
		GC.TextActive ("one", false);
		GC.SetImage ("one", "n1");
		GC.SetScale ("one", 0.6f, 0.6f);
		GC.SetPosition ("one", new Vector3 (-1, 0.3f, 0f));
		GC.SetTarget ("one",  new Vector3 (-0.37f, 0.3f, 0f));
		// The Flash delays of 0, 20 and 40 frames make the step numbers start pulsing one after
		// another.
		StartCoroutine(Flash("one", 0, 0.6f));
		
		GC.CreateNew ("GreenArrow");
		GC.UseRealTime ("GreenArrow", true);
		GC.Activate ("GreenArrow", true);
		GC.ImageActive ("GreenArrow", true);
		GC.TextActive ("GreenArrow", true);
		GC.SetImage ("GreenArrow", "green_arrow");
		GC.SetScale ("GreenArrow", 1f, 1f);
		GC.SetPosition ("GreenArrow", new Vector3 (-1f, 0, 0f));
		GC.SetTarget ("GreenArrow",  new Vector3 (-0.3f, 0.3f, 0f));
		GC.SetImageLayer ("GreenArrow", 1);
		GC.SetText ("GreenArrow", Language.Translate("Catch the wave."));
		GC.SetTextOffset ("GreenArrow", new Vector2(0f, -0.12f));
		GC.SetFont ("GreenArrow", this.font1);
		GC.TextShadowActive ("GreenArrow", true);


		GC.CreateNew ("two");
		GC.UseRealTime ("two", true);
		GC.Activate ("two", true);
		GC.ImageActive ("two", true);
		GC.TextActive ("two", false);
		GC.SetImage ("two", "n2");
		GC.SetScale ("two", 0.6f, 0.6f);
		GC.SetPosition ("two", new Vector3 (-0.18f, -1, 0f));
		GC.SetTarget ("two",  new Vector3 (-0.18f + moveY, -0f + moveX, 0f));
		StartCoroutine(Flash("two", 20, 0.6f));
		
		GC.CreateNew ("Image2");
		GC.UseRealTime ("Image2", true);
		GC.Activate ("Image2", true);
		GC.ImageActive ("Image2", true);
		GC.TextActive ("Image2", true);
		GC.SetImage ("Image2", "img_5");
		GC.SetScale ("Image2", 0.8f, 0.8f);
		GC.SetPosition ("Image2", new Vector3 (-0f, -1, 0f));
		GC.SetTarget ("Image2",  new Vector3 (-0f + moveY, -0.1f + moveX, 0f));
		GC.SetImageLayer ("Image2", 0);
		GC.SetText ("Image2", Language.Translate("Build speed at") + "\n" + Language.Translate("bottom of wave."));
		GC.SetTextOffset ("Image2", new Vector2(-0.05f, -0.2f));
		GC.SetFont ("Image2", this.font1);
		GC.TextAlign ("Image2", TextAlignment.Left, TextAnchor.MiddleLeft);
		GC.TextShadowActive ("Image2", true);
		
		GC.CreateNew ("2Left");
		GC.UseRealTime ("2Left", true);
		GC.Activate ("2Left", true);
		GC.ImageActive ("2Left", true);
		GC.TextActive ("2Left", false);
		GC.SetImage ("2Left", "leftPad");
		GC.SetScale ("2Left", 1f, 1f);
		GC.SetPosition ("2Left", new Vector3 (-0.15f, -1, 0f));
		GC.SetTarget ("2Left",  new Vector3 (-0.15f + moveY, -0.22f + moveX, 0f));
		GC.SetImageLayer ("2Left", 1);
		
		GC.CreateNew ("2LeftSel");
		GC.UseRealTime ("2LeftSel", true);
		GC.Activate ("2LeftSel", true);
		GC.ImageActive ("2LeftSel", true);
		GC.TextActive ("2LeftSel", false);
		GC.SetImage ("2LeftSel", "selection_arrow");
		GC.SetScale ("2LeftSel", 1f, 1f);
		GC.SetPosition ("2LeftSel", new Vector3 (-0.15f, -1, 0f));
		GC.SetTarget ("2LeftSel",  new Vector3 (-0.15f + moveY, -0.28f + moveX, 0f));
		GC.SetRotation ("2LeftSel", 90f);
		GC.SetImageLayer ("2LeftSel", 2);
		
		GC.CreateNew ("2Chap");
		GC.UseRealTime ("2Chap", true);
		GC.Activate ("2Chap", true);
		GC.ImageActive ("2Chap", true);
		GC.TextActive ("2Chap", false);
		GC.SetImage ("2Chap", "man_1");
		GC.SetScale ("2Chap", 0.6f, 0.6f);
		GC.SetPosition ("2Chap", new Vector3 (-0.02f, -1, 0f));
		GC.SetTarget ("2Chap",  new Vector3 (-0.02f + moveY, -0.14f + moveX, 0f));
		GC.SetImageLayer ("2Chap", 3);
		
		// Step three shifts only 0.03 left instead of 0.05. The 0.05 upward shift is unchanged.
		moveY = -0.03f;
		GC.CreateNew ("three");
		GC.UseRealTime ("three", true);
		GC.Activate ("three", true);
		GC.ImageActive ("three", true);
		GC.TextActive ("three", false);
		GC.SetImage ("three", "n3");
		GC.SetScale ("three", 0.6f, 0.6f);
		GC.SetPosition ("three", new Vector3 (0.07f, -1, 0f));
		GC.SetTarget ("three",  new Vector3 (0.07f + moveY, 0.2f + moveX, 0f));
		StartCoroutine(Flash("three", 40, 0.6f));
		
		GC.CreateNew ("Image3");
		GC.UseRealTime ("Image3", true);
		GC.Activate ("Image3", true);
		GC.ImageActive ("Image3", true);
		GC.TextActive ("Image3", true);
		GC.SetImage ("Image3", "img_5");
		GC.SetScale ("Image3", 0.8f, 0.8f);
		GC.SetPosition ("Image3", new Vector3 (0.25f, -1, 0f));
		GC.SetTarget ("Image3",  new Vector3 (0.25f + moveY, 0.1f + moveX, 0f));
		GC.SetImageLayer ("Image3", 0);
		GC.SetText ("Image3", Language.Translate("Push both sticks up!") + "\n" + Language.Translate("Try it!"));
		GC.SetTextOffset ("Image3", new Vector2(-0.1f, -0.2f));
		GC.SetFont ("Image3", this.font1);
		GC.TextAlign ("Image3", TextAlignment.Left, TextAnchor.MiddleLeft);
		GC.TextShadowActive ("Image3", true);
		
		GC.SetImageLayer ("Image3", 1);
	
		GC.CreateNew ("3Left");
		GC.UseRealTime ("3Left", true);
		GC.Activate ("3Left", true);
		GC.ImageActive ("3Left", true);
		GC.TextActive ("3Left", false);
		GC.SetImage ("3Left", "leftPad");
		GC.SetScale ("3Left", 0.5f, 0.5f);
		GC.SetPosition ("3Left", new Vector3 (0.15f, -1, 0f));
		GC.SetTarget ("3Left",  new Vector3 (0.15f + moveY, 0.05f + moveX, 0f));
		GC.SetImageLayer ("3Left", 2);
		
		GC.CreateNew ("3LeftSel");
		GC.UseRealTime ("3LeftSel", true);
		GC.Activate ("3LeftSel", true);
		GC.ImageActive ("3LeftSel", true);
		GC.TextActive ("3LeftSel", false);
		GC.SetImage ("3LeftSel", "selection_arrow");
		GC.SetScale ("3LeftSel", 0.5f, 0.5f);
		GC.SetPosition ("3LeftSel", new Vector3 (0.15f, -1, 0f));
		GC.SetTarget ("3LeftSel",  new Vector3 (0.15f + moveY, 0.08f + moveX, 0f));
		GC.SetRotation ("3LeftSel", -90f);
		GC.SetImageLayer ("3LeftSel", 3);
		
		GC.CreateNew ("3Right");
		GC.UseRealTime ("3Right", true);
		GC.Activate ("3Right", true);
		GC.ImageActive ("3Right", true);
		GC.TextActive ("3Right", false);
		GC.SetImage ("3Right", "rightPad");
		GC.SetScale ("3Right", 0.5f, 0.5f);
		GC.SetPosition ("3Right", new Vector3 (0.35f, -1, 0f));
		GC.SetTarget ("3Right",  new Vector3 (0.35f + moveY, 0.05f + moveX, 0f));
		GC.SetImageLayer ("3Right", 2);
		
		GC.CreateNew ("3RightSel");
		GC.UseRealTime ("3RightSel", true);
		GC.Activate ("3RightSel", true);
		GC.ImageActive ("3RightSel", true);
		GC.TextActive ("3RightSel", false);
		GC.SetImage ("3RightSel", "selection_arrow");
		GC.SetScale ("3RightSel", 0.5f, 0.5f);
		GC.SetPosition ("3RightSel", new Vector3 (0.35f, -1, 0f));
		GC.SetTarget ("3RightSel",  new Vector3 (0.35f + moveY, 0.08f + moveX, 0f));
		GC.SetRotation ("3RightSel", -90f);
		GC.SetImageLayer ("3RightSel", 3);
		
		GC.CreateNew ("3Chap");
		GC.UseRealTime ("3Chap", true);
		GC.Activate ("3Chap", true);
		GC.ImageActive ("3Chap", true);
		GC.TextActive ("3Chap", false);
		GC.SetImage ("3Chap", "man_2");
		GC.SetScale ("3Chap", 0.6f, 0.6f);
		GC.SetPosition ("3Chap", new Vector3 (0.3f, -1, 0f));
		GC.SetTarget ("3Chap",  new Vector3 (0.3f + moveY, 0.14f + moveX, 0f));
		GC.SetImageLayer ("3Chap", 3);
		
		GC.SetTarget ("Next",  new Vector3 (0.45f, -0.4f, 0f));
	}
	
	/// <summary>
	/// Exits all fifteen keys created by InitAerialScreen. Once their elements stop being
	/// registered, the Flash coroutines stop looping.
	/// </summary>
	void StopAerialScreen ()
	{
		GC.Exit ("Title");
		GC.Exit ("one");
		GC.Exit ("GreenArrow");
		GC.Exit ("two");
		GC.Exit ("Image2");
		GC.Exit ("2Left");
		GC.Exit ("2LeftSel");
		GC.Exit ("2Chap");
		GC.Exit ("three");
		GC.Exit ("Image3");
		GC.Exit ("3Left");
		GC.Exit ("3LeftSel");
		GC.Exit ("3Right");
		GC.Exit ("3RightSel");
		GC.Exit ("3Chap");
		GC.SetTarget ("Next",  new Vector3 (1f, -0.4f, 0f));
	}
	
	void RemoveAll ()
	{
		GC.ExitAll ();
	}
	
	IEnumerator Wiggle (string _name, float _minAngle, float _maxAngle) {
		GC.SetRotation (_name, -_minAngle);
		GC.SetTargetRotation (_name, 20f);
		bool Direction = true; // true - forwards false - backwards
		
		while (GC.IsRegistered(_name)) {
			if (Direction) { 
				if (GC.RotationAtTarget(_name, 10f)) {
					GC.SetTargetRotation (_name, _minAngle);
					Direction = false;
				}
			} else {
				if (GC.RotationAtTarget(_name, 10f)) {
					GC.SetTargetRotation (_name, _maxAngle);
					Direction = true;
				}
			}
			
			yield return true;
		}
	}
	
	/// <summary>
	/// Pulses an element's scale. First it waits _Delay frames. Then each cycle snaps the scale to
	/// _scale, targets _scale + 0.5 (0.6 grows toward 1.1), waits 20 frames, snaps back and idles
	/// 60 frames. Whether the element is still registered is checked only once per 80-frame cycle.
	/// </summary>
	IEnumerator Flash (string _name, int _Delay, float _scale) {
		while (_Delay > 0) {
			_Delay --;
			yield return true;
		}
		while (GC.IsRegistered(_name)) {
			GC.SetScale (_name, _scale, _scale);
			GC.SetTargetScale (_name, _scale + 0.5f, _scale + 0.5f);
			int Time = 0;
			while (Time < 20) {
				Time ++;
				yield return true;
			}
			GC.SetScale (_name, _scale, _scale);
			Time = 0;
			while (Time < 60) {
				Time ++;
				yield return true;
			}
		}
	}
	
	/// <summary>
	/// Fills the locations array before unlocking the named beach and looking it up, so GetLocation
	/// sees the current data.
	/// </summary>
	void UnlockLocal(string n)
	{
		locationManager.FullPopulateLocationsArray ();
		locationManager.UnlockLocation (n);
		Location l = locationManager.GetLocation (n);
		string UnlockedText = "Unlocked the beach "+l.locationName+" , "+l.locationCountry+".";
	}
	
	/// <summary>
	/// Converts the run's score into mondo points, adds them to the saved total, and records the
	/// score for the current location and as "LastScore".
	/// </summary>
	private void CalcScore(bool Win)
	{
		MondoPoints = PlayerPrefs.GetInt ("mondoPoints", 0);
		
		float scaleFactor = 0.05f;
		
		// Each full 1000 above 1000 lowers the rate by 0.0003. For a score of 5500, the loop runs
		// five times (5500 to 500), giving 0.0485 and 266 points. The 0.01 floor is reached only
		// at roughly 134,000 points.
		for (float i = ui.score.score; (i > 1000) && (scaleFactor > 0.01f); i-=1000, scaleFactor-=0.0003f) {}
		// The clamp catches float steps that land just under 0.01.
		if (scaleFactor < 0.01f)
			scaleFactor = 0.01f;
		// A loss halves the rate. With the 5500 example, 0.02425 × 5500 truncates to 133 points.
		if (!Win)
			scaleFactor *= 0.5f;
		
		float mondoPoints = ui.score.score * scaleFactor;
		
		// The cast truncates toward zero, so fractional points are dropped from both the total and
		// this run's gain.
		MondoPoints += (int)mondoPoints;
		NewMondoPoints = (int)mondoPoints;
		PlayerPrefs.SetInt ("mondoPoints", MondoPoints);
		
		int newscore = (int)ui.score.score;
		string currLoc = PlayerPrefs.GetString ("location", "Hossegor");
		locationManager.SetLocationScore(currLoc, (int)newscore);
		locationManager.SavePrefabInfo();
		Location lScript = locationManager.GetLocation (currLoc);
		PlayerPrefs.SetInt("LastScore", (int)newscore);
	}
	
	/// <summary>
	/// Touch handler for the main tutorial. It clears NextTapped on every tap, so only a tap inside
	/// the Next button advances a page. A tap on Skip ends the main tutorial at once through
	/// EndMain.
	/// </summary>
	void TouchTapMain (TouchInformation ti) {
		NextTapped = false;
		if (GC.IsRegistered("Next")) {
			if (GC.CheckForTap("Next", (int)ti.Position.x, (int)ti.Position.y)) {
				ui.HuntingtonSpecialcase = false;
				NextTapped=true;
				if (Debug.isDebugBuild)
					Debug.Log ("Next Tapped");
			}
		}
		if (GC.IsRegistered("Skip")) {
			if (GC.CheckForTap("Skip", (int)ti.Position.x, (int)ti.Position.y)) {
				EndMain ();
			}
		}
	}
	
	/// <summary>
	/// Edge-detected gamepad input. A press counts only if LastButtonState does not record that
	/// button as already down. A advances like the Next button. B skips the tutorial, or asks the
	/// game manager for a retry once the main tutorial has finished.
	/// </summary>
	void GamePadListener(GamePadDevice device)
	{
		if(device.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
			NextTapped = true;
		if(device.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B]) {
			if (MainTutorialFinished)
				GM.tutorialRetry = true;
			else
				EndMain ();
		}
		
		UpdateButtonStates();
	}
	
	/// <summary>
	/// Counts an aerial only while Time.timeScale is exactly 1, so a trick reported while time is
	/// paused or otherwise scaled is ignored.
	/// </summary>
	void TrickDone(string trick)
	{
		if (Time.timeScale == 1 && trick == "Aerial")
			AerialDone = true;
	}
	
	/// <summary>
	/// Started by EndMain once play resumes. It polls the achievements every frame, and when they
	/// are complete it zeroes the round timer, which ends EndTutorial's wait for the timer early.
	/// </summary>
	IEnumerator WaitForTricks()
	{
		Debug.Log("WAITING FOR TRICKS");
		ui.HuntingtonSpecialcase = false;
		while (!achievements.CheckAchievementsDone ()) {
			yield return true;
		}
		ui.timer.currentTime = 0f;
	}
	
	/// <summary>
	/// Shared exit from the main tutorial, reached either by the Skip button or B, or after the
	/// last Page7 page. It stops MainTutorial, clears all GUI elements and input listeners,
	/// unpauses time and restores the game UI. Setting MainTutorialFinished releases EndTutorial.
	/// </summary>
	void EndMain ()
	{
		StopCoroutine("MainTutorial");
		StopRiderPage ();
		NextTapped = true;
		ui.HuntingtonSpecialcase = false;
		GM.skipPressed = true;
		RemoveAll ();
		MainTutorialFinished = true;
		
		Messenger<TouchInformation>.RemoveListener ("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.RemoveListener ("GamePadListener", GamePadListener);
		timeManager.UnpauseTime (1f);
		ui.ActivateUI (true);
		
		StartCoroutine ("WaitForTricks");
		if (Debug.isDebugBuild)
			Debug.Log("End Main");
	}
	
	/// <summary>
	/// Drives the whole guided sequence: Page1 to Page6, each followed by its illustrated screen;
	/// then a live aerial practice; then Page7 before EndMain. Any step can be cut short by Skip.
	/// </summary>
	IEnumerator MainTutorial () {
		
		// Screens narrower than 800 pixels get the smaller tutorial fonts; wider ones get the iPad
		// fonts.
		if (Screen.width < 800)
		{
			font1 = ui.TutorialFont;
			font2 = ui.TutorialLargeFont;
		}
		else
		{
			font1 = ui.TutorialFontiPad;
			font2 = ui.TutorialLargeFontiPad;
		}
		
		// Waits a short moment before hiding the UI, hooking input and pausing time.
		yield return new WaitForSeconds(0.1f);
		
		ui.ActivateUI(false);
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.AddListener ("GamePadListener", GamePadListener);
		timeManager.PauseTime (1f);
		
		InitNext ();
		InitSkip ();
		
		// Records how many elements are active once Next and Skip exist. After each Stop screen
		// call, the loops wait for the count to return to this value, so exiting elements finish
		// before reused keys are created again.
		int NumActive = GC.GetNumberActive ();
		int page = 0;
		// Because i and page advance together, the first page builds the rider with StartRiderPage
		// and later pages only swap the text.
		for (int i = 0; i < Page1.Length; i++) {
			if (i==0) {
				StartRiderPage (Language.GetTextAsset(Page1[page++]));
			} else {
				NextRiderPage (Language.GetTextAsset(Page1[page++]));
			}
			
			while (!NextTapped) {
				yield return true;
			}
			
			FadeRiderPage ();
			
			// Waits for the speech frame to leave the screen within 0.01 before showing the next
			// page's text.
			while (!GC.PositionAtTarget ("Speech", 0.01f)) {
				yield return true;
			}
		}
		
		StopRiderPage ();
		
		InitTapScreen ();
		while (!NextTapped) { yield return true; }
		StopTapScreen ();
		

		
		while (NumActive != GC.GetNumberActive()) {yield return true;}
		
		page = 0;
		for (int i = 0; i < Page2.Length; i++) {
			if (i==0) {
				StartRiderPage (Language.GetTextAsset(Page2[page++]));
			} else {
				NextRiderPage (Language.GetTextAsset(Page2[page++]));
			}
			
			while (!NextTapped) {
				yield return true;
			}
			
			FadeRiderPage ();
			
			while (!GC.PositionAtTarget ("Speech", 0.01f)) {
				yield return true;
			}
		}
		
		StopRiderPage ();
		
		InitArrowScreen ();
		while (!NextTapped) { yield return true; }
		StopArrowScreen ();

		while (NumActive != GC.GetNumberActive()) {yield return true;}
		
		page = 0;
		for (int i = 0; i < Page3.Length; i++) {
			if (i==0) {
				StartRiderPage (Language.GetTextAsset(Page3[page++]));
			} else {
				NextRiderPage (Language.GetTextAsset(Page3[page++]));
			}
			while (!NextTapped) {
				yield return true;
			}
			
			FadeRiderPage ();
			
			while (!GC.PositionAtTarget ("Speech", 0.01f)) {
				yield return true;
			}
		}
		
		StopRiderPage ();
		
		InitLeftStickScreen ();
		while (!NextTapped) { yield return true; }
		StopLeftStickScreen ();

		while (NumActive != GC.GetNumberActive()) {yield return true;}
		
		page = 0;
		for (int i = 0; i < Page4.Length; i++) {
			if (i==0) {
				StartRiderPage (Language.GetTextAsset(Page4[page++]));
			} else {
				NextRiderPage (Language.GetTextAsset(Page4[page++]));
			}
			
			while (!NextTapped) {
				yield return true;
			}
			
			FadeRiderPage ();
			
			while (!GC.PositionAtTarget ("Speech", 0.01f)) {
				yield return true;
			}
		}
		
		StopRiderPage ();
		
		InitRightStickScreen ();
		while (!NextTapped) { yield return true; }
		StopRightStickScreen ();

		while (NumActive != GC.GetNumberActive()) {yield return true;}

		page = 0;
		for (int i = 0; i < Page5.Length; i++) {
			if (i==0) {
				StartRiderPage (Language.GetTextAsset(Page5[page++]));
			} else {
				NextRiderPage (Language.GetTextAsset(Page5[page++]));
			}
			
			while (!NextTapped) {
				yield return true;
			}
			
			FadeRiderPage ();
			
			while (!GC.PositionAtTarget ("Speech", 0.01f)) {
				yield return true;
			}
		}
		
		StopRiderPage ();
		
		InitAerialScreen ();
		while (!NextTapped) { yield return true; }
		StopAerialScreen ();

		while (NumActive != GC.GetNumberActive()) {yield return true;}
		
		page = 0;
		for (int i = 0; i < Page6.Length; i++) {
			if (i==0) {
				StartRiderPage (Language.GetTextAsset(Page6[page++]));
			} else {
				NextRiderPage (Language.GetTextAsset(Page6[page++]));
			}
			
			while (!NextTapped) {
				yield return true;
			}
			
			FadeRiderPage ();
			
			while (!GC.PositionAtTarget ("Speech", 0.01f)) {
				yield return true;
			}
		}
		
		StopRiderPage ();
		
		// Live practice segment. Every element, including Next and Skip, is removed, and touch and
		// gamepad listeners are dropped. The timer is held and time unpaused, and the player surfs
		// until TrickDone reports an aerial.
		ui.HuntingtonSpecialcase = true;
		ui.timer.StopTime = true;
		Messenger<string>.AddListener ("TrickDone", TrickDone);
		AerialDone = false;
		GM.skipPressed = true;
		RemoveAll ();
		Messenger<TouchInformation>.RemoveListener ("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.RemoveListener ("GamePadListener", GamePadListener);
		timeManager.UnpauseTime (1f);
		ui.ActivateUI (true);
		while (!AerialDone) { yield return true; }
		Messenger<string>.RemoveListener ("TrickDone", TrickDone);
		// WaitForSeconds uses scaled time, which is running again here, so the player keeps
		// surfing for one more second before the tutorial pauses again.
		yield return new WaitForSeconds(1f);
		ui.timer.StopTime = false;
		ui.HuntingtonSpecialcase = false;
		
		ui.ActivateUI(false);
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.AddListener ("GamePadListener", GamePadListener);
		timeManager.PauseTime (1f);
		
		InitNext ();
		InitSkip ();
		
		// Next and Skip were rebuilt after RemoveAll, so the active-element baseline is taken
		// again.
		NumActive = GC.GetNumberActive ();
		page = 0;
		for (int i = 0; i < Page7.Length; i++) {
			// The last Page7 page relabels Next as "Surf", because advancing past it calls EndMain
			// and returns control to the player.
			if (i == Page7.Length - 1) {
				GC.SetText ("Next", Language.Translate ("Surf"));
			}
			if (i==0) {
				StartRiderPage (Language.GetTextAsset(Page7[page++]));
			} else {
				NextRiderPage (Language.GetTextAsset(Page7[page++]));
			}
			
			while (!NextTapped) {
				yield return true;
			}
			
			FadeRiderPage ();
			
			while (!GC.PositionAtTarget ("Speech", 0.01f)) {
				yield return true;
			}
		}
		
		EndMain();
		yield break;
	}
	
	/// <summary>
	/// Touch handler for the end page. Next advances as before, but Skip, now labelled "Retry",
	/// only sets GM.tutorialRetry.
	/// </summary>
	void TouchTapEnd (TouchInformation ti) {
		NextTapped = false;
		if (GC.IsRegistered("Next")) {
			if (GC.CheckForTap("Next", (int)ti.Position.x, (int)ti.Position.y)) {
				ui.HuntingtonSpecialcase = false;
				NextTapped=true;
			}
		}
		if (GC.IsRegistered("Skip")) {
			if (GC.CheckForTap("Skip", (int)ti.Position.x, (int)ti.Position.y)) {
				GM.tutorialRetry = true;
			}
		}
	}
	
	/// <summary>
	/// Shows the result page. It waits for MainTutorialFinished, then for the round timer to reach
	/// zero, checked every 0.1 seconds. The lose text is the default until the achievement check
	/// passes.
	/// </summary>
	IEnumerator EndTutorial () {
		bool Win = false;
		string EndText = Language.GetTextAsset(LoseSpeech);
		while (!MainTutorialFinished) {
			yield return true;
		}
		while (ui.timer.currentTime > 0) {
			yield return new WaitForSeconds(0.1f);
		}
		
		ui.ActivateUI(false);
		
		// A win unlocks the PuertoEscondido location and stores "Puerto Escondido" as the next
		// beach, before scoring with the full rate.
		if (achievements.CheckAchievementsDone()) {
			Win = true;
			EndText = Language.GetTextAsset(WinSpeech);
			UnlockLocal("PuertoEscondido");
			PlayerPrefs.SetString("NextBeach", "Puerto Escondido");
		}
		// calculate mondopoints earned
		CalcScore(Win);
		// The score is truncated to an integer before formatting, so 5500.9 shows as 5500.
		string Score = string.Format("{0:0}", (int)ui.score.score);
		string Mondo = string.Format("{0:0}", NewMondoPoints);
		EndText = EndText.Replace("(SCORE)", Score);
		EndText = EndText.Replace("(MONDO)", Mondo);
		// The shared GamePadListener is hooked again. Because MainTutorialFinished is now true,
		// its B press sets the retry flag instead of calling EndMain.
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTapEnd);
		Messenger<GamePadDevice>.AddListener ("GamePadListener", GamePadListener);
		timeManager.PauseTime (1f);
		
		InitNext ();
		InitSkip ();
		
		int page = 0;
		StartRiderPage (EndText);
		// The Skip and Next buttons are relabelled for the end page: Retry, and either Next Beach
		// or Main Menu depending on the result.
		GC.SetText ("Skip", Language.Translate("Retry"));
		if (Win) {
			GC.SetText ("Next", Language.Translate ("Next Beach"));
		} else {
			GC.SetText ("Next", Language.Translate ("Main Menu"));
		}
		while (!NextTapped) {
			yield return true;
		}
		// The completion flag is set as soon as Next is pressed, before the page finishes sliding
		// away.
		GM.tutorialComplete = true;
		
		FadeRiderPage ();
		while (!GC.PositionAtTarget ("Speech", 0.01f)) {
			yield return true;
		}
		
		StopRiderPage ();
		
		// Unhooks the end-page listeners, resumes time and clears every remaining element,
		// including Next and Skip.
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTapEnd);
		Messenger<GamePadDevice>.RemoveListener ("GamePadListener", GamePadListener);
		timeManager.UnpauseTime (1f);
		RemoveAll ();
		yield break;
	}
}
