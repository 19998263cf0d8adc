/*
 * Drives the front-end menus as a state machine over FEScreen: one screen is live at a time. Each
 * frame, Update passes a single touch to that screen's script. The script's Tap returns a bar
 * number, and ScreenResult turns that number into the next screen. A screen change takes two
 * steps: ChangeScreen fades the current screen off and sets changing, then Update polls that
 * screen's Kick until it reports done, kills it and fades the next one on, ignoring input in
 * between. resultsMode and the GameType preference are the shared state that choose between the
 * career route and the single-beach route.
 */
using UnityEngine;
using System.Collections;

public class FEMaster : MonoBehaviour
{
	/// <summary>
	/// One script per screen; in this class each is reached through the FEScreen switches below,
	/// where FadeOn, FadeOff, Kick and Tap are called on every one of them and Kill, Touch and
	/// TouchRelease only on some.
	/// </summary>
	public MainMenu MainMenuScript;
	public Options OptionsScript;
	public Audio AudioScript;
	public Controls ControlsScript;
	public Calibration CalibrationScript;
	public LanguageSelect LanguageSelectScript;
	public Cheat CheatScript;
	public Quit QuitScript;
	public Upgrade UpgradeScript;
	public CareerOptions CareerOptionsScript;
	public CareerName CareerNameScript;
	public CareerAvatar CareerAvatarScript;
	public CareerAvatarFace CareerAvatarFaceScript;
	public CareerDetails CareerDetailsScript;
	public CareerStoryATEAM CareerStoryScript;
	public BeachSelect BeachSelectScript;
	public BeachTips BeachTipsScript;
	public ShoppingMain ShoppingMainScript;
	public ShoppingBoardsNew ShoppingBoardsScript;
	public ShoppingOutfitNew ShoppingOutfitScript;
	public Wax WaxScript;
	public LoadGame LoadGameScript;
	public AchievementScreenNew AchievementScript;
	public TricksIconsScreen TricksIconsScript;
	public Tricks TricksScript;
	public BeachScores BeachScoresScript;
	public Results ResultsScript;
	public AskUpload AskUploadScript;
	public Upload UploadScript;
	
	/// <summary>
	/// Supplies the saved music and effects volumes applied in Start, and SaveAll before the scene
	/// is replaced.
	/// </summary>
	public GameSave GS;
	
	public AudioSource musicAudioSource;
	public AudioSource effectsAudioSource;
	public AudioClip forwardAudioClip;
	public AudioClip backAudioClip;
	
	/// <summary>
	/// None is only the starting value before the first screen fades on; it has no script, so
	/// ScreenKick reports it done at once and the other switches pass over it. Each other member
	/// pairs with one script field.
	/// </summary>
	private enum FEScreen
	{
		None,
		MainMenu,
		Options,
		Audio,
		Controls,
		Calibration,
		LanguageSelect,
		Cheat,
		Quit,
		Upgrade,
		CareerOptions,
		CareerName,
		CareerAvatar,
		CareerAvatarFace,
		CareerDetails,
		CareerStory,
		BeachSelect,
		BeachTips,
		ShoppingMain,
		ShoppingBoards,
		ShoppingOutfit,
		Wax,
		LoadGame,
		Achievements,
		TricksIcons,
		Tricks,
		BeachScores,
		Results,
		AskUpload,
		Upload
	}
	
	private FEScreen screen = FEScreen.None;
	/// <summary>
	/// Screen that Update switches to once the current screen's Kick reports it has faded off.
	/// </summary>
	private FEScreen nextScreen;
	/// <summary>
	/// True from ChangeScreen (or Start) until the frame the swap happens; while it is set, Update
	/// takes no touch input and the bar from SimulateTap is dropped.
	/// </summary>
	private bool changing;
	
	// 0 Surf Trip, 1 Career Results, 2 Beach Results
	private int resultsMode;
	
	void Start()
	{
		// Volumes are stored as 0 to 100 and scaled by SetMusic and SetEffects, so 100 becomes
		// full volume 1.0.
		SetMusic(GS.GetMusic());
		SetEffects(GS.GetEffects());
		musicAudioSource.Play();
		
		// a session that ran to its end comes back here with its results to show
		if (PlayerPrefs.GetInt("Mode", 0) == 1)
		{
			// Mode 2 selects the after-session branch that ScreenResult handles under
			// FEScreen.Achievements.
			resultsMode = 2;
			nextScreen = FEScreen.Achievements;
		}
		else
		{
			nextScreen = FEScreen.MainMenu;
		}
		// screen is still None, so on the first Update its Kick returns true and nextScreen fades
		// on with no fade-off before it.
		changing = true;
	}
	
	void Update()
	{
		if (changing)
		{
			// The old screen was told to fade off in ChangeScreen; its Kick runs every frame and
			// returns true once the fade is finished.
			if (ScreenKick(screen))
			{
				ScreenKill(screen);
				screen = nextScreen;
				changing = false;
				ScreenFadeOn(screen);
			}
			// No input is handled during a change, so a touch can't act on a screen that is
			// leaving.
			return;
		}
		
		// Between changes the live screen still gets its Kick every frame; the return value is not
		// used here.
		ScreenKick(screen);
		
		// Only one-finger input is routed; a second finger is reported through Pinching instead.
		if (!changing && Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			// Coordinates become screen fractions centred on 0, each running from -0.5 to 0.5; for
			// example, x 768 on a 1024-wide screen gives 0.75 - 0.5 = 0.25.
			float x = touch.position.x / Screen.width - 0.5f;
			float y = touch.position.y / Screen.height - 0.5f;
			switch (touch.phase)
			{
			case TouchPhase.Began:
				// A second quick tap (tapCount above 1) is passed on as a double click.
				ScreenResult(ScreenTap(screen, x, y, touch.tapCount > 1));
				break;
			case TouchPhase.Ended:
				ScreenTouchRelease(screen);
				break;
			// Moved, Stationary and Canceled all count as a finger being held.
			default:
				ScreenTouch(screen, x, y);
				break;
			}
		}
	}
	
	// The game pad picked a bar (BarToSelect): tap the screen as a finger would
	public void SimulateTap()
	{
		// The point -1, -1 lies outside the -0.5 to 0.5 range of a real touch. Tap is called even
		// during a change, but its bar is acted on only when no change is running.
		int bar = ScreenTap(screen, -1f, -1f, false);
		if (!changing)
		{
			ScreenResult(bar);
		}
	}
	
	public bool Pinching()
	{
		return Input.touchCount == 2;
	}
	
	/// <summary>
	/// Pixel distance between the two touches; valid only while Pinching is true, because
	/// GetTouch(1) needs a second finger on the screen.
	/// </summary>
	public float GetPinchDistance()
	{
		return Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
	}
	
	/// <summary>
	/// While a clip is still playing, the new one is dropped rather than cutting the current one
	/// off; PlaySoundNow below interrupts instead.
	/// </summary>
	public void PlaySound(AudioClip clip)
	{
		if (effectsAudioSource.isPlaying)
		{
			return;
		}
		effectsAudioSource.clip = clip;
		effectsAudioSource.Play();
	}
	
	public void PlaySoundNow(AudioClip clip)
	{
		effectsAudioSource.Stop();
		effectsAudioSource.clip = clip;
		effectsAudioSource.Play();
	}
	
	public void SetMusic(int volume)
	{
		// Maps a 0 to 100 setting onto the AudioSource range 0 to 1; for example, 40 gives 0.4.
		musicAudioSource.volume = volume / 100f;
	}
	
	public void SetEffects(int volume)
	{
		effectsAudioSource.volume = volume / 100f;
	}
	
	// Sent upwards by LoadGame once the loading screen is up
	public void LoadGame()
	{
		// Flushes every pending PlayerPrefs write, including the GameType chosen in the menus,
		// before LoadLevel replaces this scene.
		GS.SaveAll();
		PlayerPrefs.SetInt("Load", 2);
		Application.LoadLevel("scene_ipad-LOADING");
	}
	
	public void OpenCrystal()
	{
		CrystalUnityBasic.ActivateUi();
	}
	
	public void OpenCrystalScoreboards()
	{
		CrystalUnityBasic.ActivateUiAtTab("leaderboards");
	}
	
	public void CloseCrystal()
	{
		CrystalUnityBasic.DeactivateUi();
	}
	
	public void PostCrystalScoreSpots()
	{
		// Posts LastScore under the leaderboard named by the location preference, using the
		// fallbacks given in the call when either key is missing.
		CrystalUnityBasic.PostLeaderboardResult(PlayerPrefs.GetString("location", "BurleighHeads"), PlayerPrefs.GetInt("LastScore", 0));
	}
	
	public void Crystal_AllBoards()
	{
		CrystalUnityBasic.PostAchievement("AllBoards");
	}
	
	public void Crystal_AllOutfits()
	{
		CrystalUnityBasic.PostAchievement("AllOutfits");
	}
	
	public void Crystal_Cheat()
	{
		CrystalUnityBasic.PostAchievement("Cheat");
	}
	
	public void Crystal_Santa()
	{
		CrystalUnityBasic.PostAchievement("Santa");
	}
	
	public void LoginToGC()
	{
		GameCenterBinding.authenticateLocalPlayer();
	}
	
	public bool GC_OK()
	{
		return GameCenterBinding.isPlayerAuthenticated();
	}
	
	/// <summary>
	/// Forward and Back differ only in the clip they play; both go through ChangeScreen.
	/// </summary>
	private void Forward(FEScreen next)
	{
		PlaySound(forwardAudioClip);
		ChangeScreen(next);
	}
	
	private void Back(FEScreen next)
	{
		PlaySound(backAudioClip);
		ChangeScreen(next);
	}
	
	// The current screen fades off; once its Kick says it is off, the next one fades on
	private void ChangeScreen(FEScreen next)
	{
		// If this is called again before the swap, it only replaces nextScreen and repeats FadeOff
		// on the same screen, because screen has not changed yet.
		nextScreen = next;
		changing = true;
		ScreenFadeOff(screen);
	}
	
	private IEnumerator Uploading()
	{
		// Started by ScreenFadeOn for Upload; after 3 seconds it returns to MainMenu without
		// waiting for a tap.
		yield return new WaitForSeconds(3f);
		Forward(FEScreen.MainMenu);
	}
	
	// What the bar that was hit on the current screen leads to
	private void ScreenResult(int bar)
	{
		// A bar number not listed under a screen does nothing, and the lists can have gaps
		// (MainMenu reacts only to 0, 1, 2, 6 and 7). Only one of the separate ifs can match a
		// given bar.
		switch (screen)
		{
		case FEScreen.MainMenu:
			if (bar == 0)
			{
				// GameType 0 marks the career route; the BeachSelect and Achievements cases below
				// and SurfingStats.SaveStats read it back.
				PlayerPrefs.SetInt("GameType", 0);
				Forward(FEScreen.CareerOptions);
			}
			if (bar == 1)
			{
				PlayerPrefs.SetInt("GameType", 1);
				Forward(FEScreen.BeachSelect);
			}
			if (bar == 2) Forward(FEScreen.Options);
			if (bar == 6) Forward(FEScreen.Upgrade);
			if (bar == 7) Back(FEScreen.Quit);
			break;
			
		case FEScreen.Options:
			if (bar == 0) Forward(FEScreen.Audio);
			if (bar == 1) Forward(FEScreen.Controls);
			// Opens the Game Center leaderboard over the menu, with no screen change and no sound.
			if (bar == 2) GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
			if (bar == 3) Back(FEScreen.MainMenu);
			if (bar == 4) Forward(FEScreen.Cheat);
			if (bar == 5) Forward(FEScreen.LanguageSelect);
			break;
			
		case FEScreen.Audio:
			if (bar == 0) Back(FEScreen.Options);
			break;
			
		case FEScreen.Controls:
			if (bar == 0) Back(FEScreen.Options);
			if (bar == 1) Forward(FEScreen.Calibration);
			break;
			
		case FEScreen.Calibration:
			if (bar == 0) Back(FEScreen.Controls);
			break;
			
		case FEScreen.LanguageSelect:
			if (bar == 1) Back(FEScreen.Options);
			break;
			
		case FEScreen.Cheat:
			if (bar == 0) Back(FEScreen.Options);
			break;
			
		case FEScreen.Quit:
			if (bar == 0) Application.Quit();
			if (bar == 1) Back(FEScreen.MainMenu);
			break;
			
		case FEScreen.Upgrade:
			if (bar == 0) Back(FEScreen.MainMenu);
			break;
			
		case FEScreen.CareerOptions:
			if (bar == 0) Back(FEScreen.MainMenu);
			if (bar == 1) Forward(FEScreen.CareerName);
			if (bar == 2)
			{
				// Mode 0 shows the career's achievements from this menu; on that screen bar 0
				// leads back here and bar 1 leads on to BeachSelect.
				resultsMode = 0;
				Forward(FEScreen.Achievements);
			}
			break;
			
		case FEScreen.CareerName:
			if (bar == 0) Back(FEScreen.CareerOptions);
			if (bar == 1) Forward(FEScreen.CareerAvatar);
			break;
			
		case FEScreen.CareerAvatar:
			if (bar == 0) Back(FEScreen.CareerName);
			if (bar == 1) Forward(FEScreen.CareerAvatarFace);
			break;
			
		case FEScreen.CareerAvatarFace:
			if (bar == 0) Back(FEScreen.CareerAvatar);
			if (bar == 1) Forward(FEScreen.CareerDetails);
			break;
			
		case FEScreen.CareerDetails:
			if (bar == 0) Back(FEScreen.CareerAvatarFace);
			if (bar == 1) Forward(FEScreen.CareerStory);
			break;
			
		case FEScreen.CareerStory:
			if (bar == 0) Back(FEScreen.CareerDetails);
			if (bar == 1) Forward(FEScreen.BeachSelect);
			break;
			
		case FEScreen.BeachSelect:
			// The same BeachSelect screen serves both routes; they are told apart by the GameType
			// saved at MainMenu.
			if (PlayerPrefs.GetInt("GameType", 0) == 0)
			{
				// Surf Trip: ride the beach picked on the globe
				if (bar == 0) Back(FEScreen.CareerOptions);
				if (bar == 1) Forward(FEScreen.BeachTips);
			}
			else
			{
				if (bar == 0) Back(FEScreen.MainMenu);
				// Outside the career, bar 5 and bar 6 both start loading, but they store GameType
				// 2 and 1 respectively.
				if (bar == 5)
				{
					PlayerPrefs.SetInt("GameType", 2);
					Forward(FEScreen.LoadGame);
				}
				if (bar == 6)
				{
					PlayerPrefs.SetInt("GameType", 1);
					Forward(FEScreen.LoadGame);
				}
			}
			break;
			
		case FEScreen.BeachTips:
			if (bar == 0) Back(FEScreen.BeachSelect);
			if (bar == 1) Forward(FEScreen.ShoppingMain);
			break;
			
		case FEScreen.ShoppingMain:
			if (bar == 0) Back(FEScreen.BeachTips);
			if (bar == 1) Forward(FEScreen.Wax);
			if (bar == 2) Forward(FEScreen.ShoppingBoards);
			if (bar == 3) Forward(FEScreen.ShoppingOutfit);
			break;
			
		case FEScreen.ShoppingBoards:
			if (bar == 0) Back(FEScreen.ShoppingMain);
			break;
			
		case FEScreen.ShoppingOutfit:
			if (bar == 0) Back(FEScreen.ShoppingMain);
			break;
			
		case FEScreen.Wax:
			if (bar == 0) Back(FEScreen.ShoppingMain);
			// Last step of the career route: MainMenu, CareerOptions, CareerName, CareerAvatar,
			// CareerAvatarFace, CareerDetails, CareerStory, BeachSelect, BeachTips, ShoppingMain,
			// Wax, LoadGame.
			if (bar == 1) Forward(FEScreen.LoadGame);
			break;
			
		case FEScreen.Achievements:
			// Mode 2 is the view shown on return from a session, as set in Start. Only bar 1 acts
			// there: in the career it shows this screen again in mode 1 before Results, while
			// other game types go straight to Results. A missing GameType counts as 1 here, so it
			// is treated as not career.
			if (resultsMode == 2)
			{
				if (bar == 1)
				{
					if (PlayerPrefs.GetInt("GameType", 1) == 0)
					{
						resultsMode = 1;
						// Going Forward to the screen already showing still fades it off, kills it
						// and fades it on again, this time with resultsMode 1.
						Forward(FEScreen.Achievements);
					}
					else
					{
						Forward(FEScreen.Results);
					}
				}
				break;
			}
			// Modes 0 and 1 share this part: mode 0 leads back to CareerOptions or on to
			// BeachSelect, and mode 1 leads back to the mode 2 view or on to Results.
			if (bar == 0)
			{
				if (resultsMode == 0)
				{
					Back(FEScreen.CareerOptions);
				}
				else
				{
					resultsMode = 2;
					Back(FEScreen.Achievements);
				}
			}
			if (bar == 1)
			{
				if (resultsMode == 0)
				{
					Forward(FEScreen.BeachSelect);
				}
				else
				{
					Forward(FEScreen.Results);
				}
			}
			// TricksIcons and BeachScores can be opened from any mode and return here, where
			// FadeOn receives the unchanged resultsMode again.
			if (bar == 2) Forward(FEScreen.TricksIcons);
			if (bar == 3) Forward(FEScreen.BeachScores);
			break;
			
		case FEScreen.TricksIcons:
			if (bar == 0) Back(FEScreen.Achievements);
			if (bar == 2) Forward(FEScreen.Tricks);
			break;
			
		case FEScreen.Tricks:
			if (bar == 0) Back(FEScreen.TricksIcons);
			break;
			
		case FEScreen.BeachScores:
			if (bar == 0) Back(FEScreen.Achievements);
			break;
			
		case FEScreen.Results:
			// After a session the path runs Results bar 0, then AskUpload bar 3 to Upload, which
			// goes back to MainMenu by itself after 3 seconds; AskUpload bar 4 skips the upload.
			if (bar == 0) Forward(FEScreen.AskUpload);
			break;
			
		case FEScreen.AskUpload:
			if (bar == 0) Back(FEScreen.Results);
			if (bar == 3) Forward(FEScreen.Upload);
			if (bar == 4) Forward(FEScreen.MainMenu);
			break;
		}
	}
	
	private void ScreenFadeOn(FEScreen s)
	{
		switch (s)
		{
		case FEScreen.MainMenu: MainMenuScript.FadeOn(); break;
		case FEScreen.Options: OptionsScript.FadeOn(); break;
		case FEScreen.Audio: AudioScript.FadeOn(); break;
		case FEScreen.Controls: ControlsScript.FadeOn(); break;
		case FEScreen.Calibration: CalibrationScript.FadeOn(); break;
		case FEScreen.LanguageSelect: LanguageSelectScript.FadeOn(0, "Back"); break;
		case FEScreen.Cheat: CheatScript.FadeOn(); break;
		case FEScreen.Quit: QuitScript.FadeOn(); break;
		case FEScreen.Upgrade: UpgradeScript.FadeOn(); break;
		case FEScreen.CareerOptions: CareerOptionsScript.FadeOn(); break;
		case FEScreen.CareerName: CareerNameScript.FadeOn(); break;
		case FEScreen.CareerAvatar: CareerAvatarScript.FadeOn(); break;
		case FEScreen.CareerAvatarFace: CareerAvatarFaceScript.FadeOn(); break;
		case FEScreen.CareerDetails: CareerDetailsScript.FadeOn(); break;
		case FEScreen.CareerStory: CareerStoryScript.FadeOn(); break;
		case FEScreen.BeachSelect: BeachSelectScript.FadeOn(); break;
		case FEScreen.BeachTips: BeachTipsScript.FadeOn(); break;
		case FEScreen.ShoppingMain: ShoppingMainScript.FadeOn(); break;
		case FEScreen.ShoppingBoards: ShoppingBoardsScript.FadeOn(); break;
		case FEScreen.ShoppingOutfit: ShoppingOutfitScript.FadeOn(); break;
		case FEScreen.Wax: WaxScript.FadeOn(); break;
		case FEScreen.LoadGame: LoadGameScript.FadeOn(); break;
		// Achievements and TricksIcons are the only screens given resultsMode; TricksIcons
		// receives it through Mode, which is set before its FadeOn runs.
		case FEScreen.Achievements: AchievementScript.FadeOn(resultsMode); break;
		case FEScreen.TricksIcons:
			TricksIconsScript.Mode = resultsMode;
			TricksIconsScript.FadeOn();
			break;
		case FEScreen.Tricks: TricksScript.FadeOn(); break;
		case FEScreen.BeachScores: BeachScoresScript.FadeOn(); break;
		case FEScreen.Results: ResultsScript.FadeOn(); break;
		case FEScreen.AskUpload: AskUploadScript.FadeOn(); break;
		case FEScreen.Upload:
			UploadScript.FadeOn();
			// The coroutine is started by name, so this string must stay equal to the name of the
			// Uploading method.
			StartCoroutine("Uploading");
			break;
		}
	}
	
	private void ScreenFadeOff(FEScreen s)
	{
		switch (s)
		{
		case FEScreen.MainMenu: MainMenuScript.FadeOff(); break;
		case FEScreen.Options: OptionsScript.FadeOff(); break;
		case FEScreen.Audio: AudioScript.FadeOff(); break;
		case FEScreen.Controls: ControlsScript.FadeOff(); break;
		case FEScreen.Calibration: CalibrationScript.FadeOff(); break;
		case FEScreen.LanguageSelect: LanguageSelectScript.FadeOff(); break;
		case FEScreen.Cheat: CheatScript.FadeOff(); break;
		case FEScreen.Quit: QuitScript.FadeOff(); break;
		case FEScreen.Upgrade: UpgradeScript.FadeOff(); break;
		case FEScreen.CareerOptions: CareerOptionsScript.FadeOff(); break;
		case FEScreen.CareerName: CareerNameScript.FadeOff(); break;
		case FEScreen.CareerAvatar: CareerAvatarScript.FadeOff(); break;
		case FEScreen.CareerAvatarFace: CareerAvatarFaceScript.FadeOff(); break;
		case FEScreen.CareerDetails: CareerDetailsScript.FadeOff(); break;
		case FEScreen.CareerStory: CareerStoryScript.FadeOff(); break;
		case FEScreen.BeachSelect: BeachSelectScript.FadeOff(); break;
		case FEScreen.BeachTips: BeachTipsScript.FadeOff(); break;
		case FEScreen.ShoppingMain: ShoppingMainScript.FadeOff(); break;
		case FEScreen.ShoppingBoards: ShoppingBoardsScript.FadeOff(); break;
		case FEScreen.ShoppingOutfit: ShoppingOutfitScript.FadeOff(); break;
		case FEScreen.Wax: WaxScript.FadeOff(); break;
		case FEScreen.LoadGame: LoadGameScript.FadeOff(); break;
		case FEScreen.Achievements: AchievementScript.FadeOff(); break;
		case FEScreen.TricksIcons: TricksIconsScript.FadeOff(); break;
		case FEScreen.Tricks: TricksScript.FadeOff(); break;
		case FEScreen.BeachScores: BeachScoresScript.FadeOff(); break;
		case FEScreen.Results: ResultsScript.FadeOff(); break;
		case FEScreen.AskUpload: AskUploadScript.FadeOff(); break;
		case FEScreen.Upload: UploadScript.FadeOff(); break;
		}
	}
	
	// True once the screen is where it is going: faded on, or faded off after FadeOff
	private bool ScreenKick(FEScreen s)
	{
		switch (s)
		{
		case FEScreen.MainMenu: return MainMenuScript.Kick();
		case FEScreen.Options: return OptionsScript.Kick();
		case FEScreen.Audio: return AudioScript.Kick();
		case FEScreen.Controls: return ControlsScript.Kick();
		case FEScreen.Calibration: return CalibrationScript.Kick();
		case FEScreen.LanguageSelect: return LanguageSelectScript.Kick();
		case FEScreen.Cheat: return CheatScript.Kick();
		case FEScreen.Quit: return QuitScript.Kick();
		case FEScreen.Upgrade: return UpgradeScript.Kick();
		case FEScreen.CareerOptions: return CareerOptionsScript.Kick();
		case FEScreen.CareerName: return CareerNameScript.Kick();
		case FEScreen.CareerAvatar: return CareerAvatarScript.Kick();
		case FEScreen.CareerAvatarFace: return CareerAvatarFaceScript.Kick();
		case FEScreen.CareerDetails: return CareerDetailsScript.Kick();
		case FEScreen.CareerStory: return CareerStoryScript.Kick();
		case FEScreen.BeachSelect: return BeachSelectScript.Kick();
		case FEScreen.BeachTips: return BeachTipsScript.Kick();
		case FEScreen.ShoppingMain: return ShoppingMainScript.Kick();
		case FEScreen.ShoppingBoards: return ShoppingBoardsScript.Kick();
		case FEScreen.ShoppingOutfit: return ShoppingOutfitScript.Kick();
		case FEScreen.Wax: return WaxScript.Kick();
		case FEScreen.LoadGame: return LoadGameScript.Kick();
		case FEScreen.Achievements: return AchievementScript.Kick();
		case FEScreen.TricksIcons: return TricksIconsScript.Kick();
		case FEScreen.Tricks: return TricksScript.Kick();
		case FEScreen.BeachScores: return BeachScoresScript.Kick();
		case FEScreen.Results: return ResultsScript.Kick();
		case FEScreen.AskUpload: return AskUploadScript.Kick();
		case FEScreen.Upload: return UploadScript.Kick();
		}
		// Reached only for None, so the first change out of the starting state goes through at
		// once.
		return true;
	}
	
	private void ScreenKill(FEScreen s)
	{
		// Only the screens listed here get a Kill call after fading off; the others get none.
		switch (s)
		{
		case FEScreen.MainMenu: MainMenuScript.Kill(); break;
		case FEScreen.CareerName: CareerNameScript.Kill(); break;
		case FEScreen.CareerAvatar: CareerAvatarScript.Kill(); break;
		case FEScreen.CareerAvatarFace: CareerAvatarFaceScript.Kill(); break;
		case FEScreen.CareerDetails: CareerDetailsScript.Kill(); break;
		case FEScreen.CareerStory: CareerStoryScript.Kill(); break;
		case FEScreen.BeachTips: BeachTipsScript.Kill(); break;
		case FEScreen.ShoppingBoards: ShoppingBoardsScript.Kill(); break;
		case FEScreen.ShoppingOutfit: ShoppingOutfitScript.Kill(); break;
		case FEScreen.Achievements: AchievementScript.Kill(); break;
		case FEScreen.TricksIcons: TricksIconsScript.Kill(); break;
		case FEScreen.Tricks: TricksScript.Kill(); break;
		case FEScreen.BeachScores: BeachScoresScript.Kill(); break;
		case FEScreen.Results: ResultsScript.Kill(); break;
		}
	}
	
	private int ScreenTap(FEScreen s, float x, float y, bool doubleclick)
	{
		switch (s)
		{
		case FEScreen.MainMenu: return MainMenuScript.Tap(x, y, doubleclick);
		case FEScreen.Options: return OptionsScript.Tap(x, y, doubleclick);
		case FEScreen.Audio: return AudioScript.Tap(x, y, doubleclick);
		case FEScreen.Controls: return ControlsScript.Tap(x, y, doubleclick);
		case FEScreen.Calibration: return CalibrationScript.Tap(x, y, doubleclick);
		case FEScreen.LanguageSelect: return LanguageSelectScript.Tap(x, y, doubleclick);
		case FEScreen.Cheat: return CheatScript.Tap(x, y, doubleclick);
		case FEScreen.Quit: return QuitScript.Tap(x, y, doubleclick);
		case FEScreen.Upgrade: return UpgradeScript.Tap(x, y, doubleclick);
		case FEScreen.CareerOptions: return CareerOptionsScript.Tap(x, y, doubleclick);
		case FEScreen.CareerName: return CareerNameScript.Tap(x, y, doubleclick);
		case FEScreen.CareerAvatar: return CareerAvatarScript.Tap(x, y, doubleclick);
		case FEScreen.CareerAvatarFace: return CareerAvatarFaceScript.Tap(x, y, doubleclick);
		case FEScreen.CareerDetails: return CareerDetailsScript.Tap(x, y, doubleclick);
		case FEScreen.CareerStory: return CareerStoryScript.Tap(x, y, doubleclick);
		case FEScreen.BeachSelect: return BeachSelectScript.Tap(x, y, doubleclick);
		case FEScreen.BeachTips: return BeachTipsScript.Tap(x, y, doubleclick);
		case FEScreen.ShoppingMain: return ShoppingMainScript.Tap(x, y, doubleclick);
		case FEScreen.ShoppingBoards: return ShoppingBoardsScript.Tap(x, y, doubleclick);
		case FEScreen.ShoppingOutfit: return ShoppingOutfitScript.Tap(x, y, doubleclick);
		case FEScreen.Wax: return WaxScript.Tap(x, y, doubleclick);
		case FEScreen.LoadGame: return LoadGameScript.Tap(x, y, doubleclick);
		case FEScreen.Achievements: return AchievementScript.Tap(x, y, doubleclick);
		case FEScreen.TricksIcons: return TricksIconsScript.Tap(x, y, doubleclick);
		case FEScreen.Tricks: return TricksScript.Tap(x, y, doubleclick);
		case FEScreen.BeachScores: return BeachScoresScript.Tap(x, y, doubleclick);
		case FEScreen.Results: return ResultsScript.Tap(x, y, doubleclick);
		case FEScreen.AskUpload: return AskUploadScript.Tap(x, y, doubleclick);
		case FEScreen.Upload: return UploadScript.Tap(x, y, doubleclick);
		}
		// Reached only for None; -1 matches no bar in any ScreenResult case.
		return -1;
	}
	
	// A finger held down (swipes)
	private void ScreenTouch(FEScreen s, float x, float y)
	{
		switch (s)
		{
		case FEScreen.CareerAvatar: CareerAvatarScript.Touch(x, y); break;
		case FEScreen.CareerAvatarFace: CareerAvatarFaceScript.Touch(x, y); break;
		case FEScreen.BeachSelect: BeachSelectScript.Touch(x, y); break;
		case FEScreen.BeachTips: BeachTipsScript.Touch(x, y); break;
		case FEScreen.ShoppingBoards: ShoppingBoardsScript.Touch(x, y); break;
		case FEScreen.ShoppingOutfit: ShoppingOutfitScript.Touch(x, y); break;
		case FEScreen.Wax: WaxScript.Touch(x, y); break;
		case FEScreen.Achievements: AchievementScript.Touch(x, y); break;
		case FEScreen.TricksIcons: TricksIconsScript.Touch(x, y); break;
		case FEScreen.BeachScores: BeachScoresScript.Touch(x, y); break;
		}
	}
	
	// The finger lifted
	private void ScreenTouchRelease(FEScreen s)
	{
		switch (s)
		{
		case FEScreen.ShoppingBoards: ShoppingBoardsScript.TouchRelease(); break;
		case FEScreen.ShoppingOutfit: ShoppingOutfitScript.TouchRelease(); break;
		case FEScreen.Achievements: AchievementScript.TouchRelease(); break;
		case FEScreen.TricksIcons: TricksIconsScript.TouchRelease(); break;
		case FEScreen.BeachScores: BeachScoresScript.TouchRelease(); break;
		}
	}
}
