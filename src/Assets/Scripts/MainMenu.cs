/// <summary>
/// Drives the main menu screen: FadeOn lays out the menu bars, logo and four polaroids through
/// AssetMgr and sets their slide-in targets, and FadeOff sends them back. Touch input goes through
/// Tap, which hit-tests with AssetMgr.CheckButtons. Gamepad input in FUpdate moves a highlight
/// through the Bars list, then stores the chosen bar in BarToSelect and asks femaster to simulate a
/// tap, so the next Tap returns that bar instead of hit-testing. Start must run FInit before
/// FadeOn, because BecameActive and FUpdate index into the Bars list it builds.
/// </summary>
public class MainMenu : ControllableMenu
{
	public AssetControlMgr AssetMgr;
	
	public UnityEngine.GUITexture menuBg;
	
	public FEMaster femaster;
	
	/// <summary>
	/// Index of the news bar. InitAssets sets it to the first slot after the title bar and the
	/// optional Upgrade bar, so it is 6 in the full version and 7 otherwise.
	/// </summary>
	public int InfoBar;
	
	public polaroid p1;
	
	public polaroid p2;
	
	public polaroid p3;
	
	public polaroid p4;
	
	public UnityEngine.GameObject p1go;
	
	public UnityEngine.GameObject p2go;
	
	public UnityEngine.GameObject p3go;
	
	public UnityEngine.GameObject p4go;
		
	public GameSave GS;
	
	public UnityEngine.Texture Crystal;
	
	public bool BillSupport;
	
	/// <summary>
	/// Bar index that Tap reports as 6; FadeOn and InitAssets both set it to 6.
	/// </summary>
	public int UpgradeBar = 6;
	
	private int _debug;
	
	private void Awake()
	{
	}
	
	private void Start()
	{
		// Hides the four polaroid objects; FInit then builds Bars.
		this.p1go.active = false;
		this.p2go.active = false;
		this.p3go.active = false;
		this.p4go.active = false;
		this.FInit();
	}
	
	public int Tap(float x, float y, bool doubleclick)
	{
		int num = -1;
		// A pending gamepad selection from FUpdate takes priority over hit-testing, and it is
		// cleared so the next real tap is hit-tested again.
		if (this.BarToSelect.HasValue)
		{
			num = this.BarToSelect.Value;
			this.BarToSelect = null;
		}
		else
		{
			num = this.AssetMgr.CheckButtons(x, y);
			UnityEngine.Debug.Log("CheckButtons result: " + num);
		}
		// Bar 3 carries the crystal icon; tapping it opens the crystal panel and the tap is
		// returned as -1, meaning no selection.
		if (num == 3)
		{
			UnityEngine.Debug.Log("CRUSTAL OPTION: x:" + x + ", y:" + y);
			this.femaster.OpenCrystal();
			num = -1;
		}
		// Bar 5 is the Main Menu title bar, so taps on it are ignored.
		if (num == 5)
		{
			num = -1;
		}
		if (num == this.UpgradeBar)
		{
			num = 6;
		}
		// Any other index, including 7 from the gamepad B button, is returned unchanged.
		return num;
	}
	
	public void FadeOn()
	{
		// Per-visit state is reset before InitAssets rebuilds the bars.
		this.UpgradeBar = 6;
		this.BillSupport = false;
		// Both coroutines are started by name, so FadeOff can stop News with the same string;
		// GCCheck ends by itself after one login call.
		base.StartCoroutine("News");
		base.StartCoroutine("GCCheck");
		this.InitAssets();
		this.AssetMgr.SetBackground(1);
		this.BecameActive();
	}
	
	public void FadeOff()
	{
		// If News is stopped during its 8 s wait, the stored news text is not cleared, so it shows
		// again on the next visit.
		this.FadeOffAssets();
		this.femaster.CloseCrystal();
		base.StopCoroutine("News");
		this.BecameInactive();
	}
	
	private System.Collections.IEnumerator GCCheck()
	{
		// Login to GameCenter is delayed half a second after the menu fades on.
		yield return new UnityEngine.WaitForSeconds(0.5f);
		UnityEngine.Debug.Log("!!!! Connecting to GameCenter");
		this.femaster.LoginToGC();
		yield break;
	}
	
	private System.Collections.IEnumerator News()
	{
		// An empty stored string means there is no news, and the info bar stays at x = -2, where
		// InitAssets parked it.
		if (UnityEngine.PlayerPrefs.GetString("News", string.Empty) != string.Empty)
		{
			yield return new UnityEngine.WaitForSeconds(2f);
			// Slides the info bar in after 2 s, holds it for 8 s, then slides it back out to x =
			// -2.
			this.AssetMgr.SetBarTargetPosition(this.InfoBar, -0.3f, -0.35f);
			yield return new UnityEngine.WaitForSeconds(8f);
			this.AssetMgr.SetBarTargetPosition(this.InfoBar, -2f, -0.35f);
			// Clearing the stored text makes each news item show only once.
			UnityEngine.PlayerPrefs.SetString("News", string.Empty);
		}
		yield break;
	}
	
	public bool Kick()
	{
		// FUpdate runs first so gamepad input is handled on every call. The result is true on a
		// fresh B press or once bar 4 reaches its target.
		bool result = this.FUpdate();
		return result || this.AssetMgr.IsBarAtTarget(4);
	}
	
	private void InitAssets()
	{
		// Resets all nine bar slots to hidden and 140 wide before the visible bars are set up.
		for (int i = 0; i < 9; i++)
		{
			this.AssetMgr.SetBarActive(i, false);
			this.AssetMgr.SetBarWidth(i, 140f);
		}
		this.AssetMgr.SetBarActive(0, true);
		this.AssetMgr.SetBarActive(1, true);
		this.AssetMgr.SetBarActive(2, true);
		this.AssetMgr.SetBarActive(4, true);
		// The bars start off to the right at increasing x (2, 2.5, 3, 3.5, 4) and share target x
		// 0.58, so each lies further from its target than the one above it.
		this.AssetMgr.SetBarPosition(0, 2f, 0.25f);
		this.AssetMgr.SetBarPosition(1, 2.5f, 0.1f);
		this.AssetMgr.SetBarPosition(2, 3f, -0.05f);
		this.AssetMgr.SetBarPosition(4, 3.5f, -0.2f);
		this.AssetMgr.SetBarPosition(3, 4f, -0.35f);
		this.AssetMgr.SetBarTargetPosition(0, 0.58f, 0.23f);
		this.AssetMgr.SetBarTargetPosition(1, 0.58f, 0.05f);
		this.AssetMgr.SetBarTargetPosition(2, 0.58f, -0.11f);
		this.AssetMgr.SetBarTargetPosition(4, 0.58f, -0.23f);
		this.AssetMgr.SetBarTargetPosition(3, 0.58f, -0.35f);
		this.AssetMgr.SetGuiTexture(0, 1);
		this.AssetMgr.SetGuiTexture(1, 1);
		this.AssetMgr.SetGuiTexture(2, 1);
		this.AssetMgr.SetGuiTexture(3, 1);
		this.AssetMgr.SetGuiTexture(4, 1);
		this.AssetMgr.SetAlignment(0, 1);
		this.AssetMgr.SetAlignment(1, 1);
		this.AssetMgr.SetAlignment(2, 1);
		this.AssetMgr.SetAlignment(3, 1);
		this.AssetMgr.SetAlignment(4, 1);
		this.AssetMgr.SetTextOffset(0, -8f);
		this.AssetMgr.SetTextOffset(1, -8f);
		this.AssetMgr.SetTextOffset(2, -3f);
		this.AssetMgr.SetTextOffset(3, -3f);
		this.AssetMgr.SetTextOffset(4, -3f);
		this.AssetMgr.SetBarWidth(0, 300f);
		this.AssetMgr.SetBarWidth(1, 300f);
		this.AssetMgr.SetBarWidth(2, 156f);
		this.AssetMgr.SetBarWidth(3, 156f);
		this.AssetMgr.SetBarWidth(4, 156f);
		this.AssetMgr.SetColour(0, UnityEngine.Color.black);
		this.AssetMgr.SetColour(1, UnityEngine.Color.black);
		this.AssetMgr.SetColour(2, UnityEngine.Color.black);
		this.AssetMgr.SetColour(3, UnityEngine.Color.black);
		this.AssetMgr.SetColour(4, UnityEngine.Color.black);
		this.AssetMgr.SetFont(0, 1);
		this.AssetMgr.SetFont(1, 1);
		this.AssetMgr.SetFont(2, 2);
		this.AssetMgr.SetFont(3, 2);
		this.AssetMgr.SetFont(4, 2);
		this.AssetMgr.SetRotation(0, new UnityEngine.Vector3(0f, 0f, 0f));
		this.AssetMgr.SetRotation(1, new UnityEngine.Vector3(0f, 0f, 0f));
		this.AssetMgr.SetRotation(2, new UnityEngine.Vector3(0f, 0f, 0f));
		this.AssetMgr.SetRotation(3, new UnityEngine.Vector3(0f, 0f, 0f));
		this.AssetMgr.SetRotation(4, new UnityEngine.Vector3(0f, 0f, 0f));
		// Bar 3 gets no text; its only content is the crystal icon set below.
		this.AssetMgr.SetBarText(0, Language.Translate("Surf Trip"));
		this.AssetMgr.SetBarText(1, Language.Translate("Surf Spots"));
		this.AssetMgr.SetBarText(2, Language.Translate("Options"));
		this.AssetMgr.SetBarText(4, Language.Translate("Credits"));
		this.AssetMgr.SetBarHeight(2, 0.8f);
		this.AssetMgr.SetBarHeight(3, 0.8f);
		this.AssetMgr.SetBarHeight(4, 0.8f);
		this.AssetMgr.SetChangeOnTap(0, true);
		this.AssetMgr.SetChangeOnTap(1, true);
		this.AssetMgr.SetChangeOnTap(2, true);
		this.AssetMgr.SetChangeOnTap(4, true);
		this.AssetMgr.SetIconActive(3, true);
		this.AssetMgr.SetIconTexture(3, this.Crystal);
		this.AssetMgr.SetIconSize(3, (int)Mathfx.KeepAspectScreen(16f), (int)Mathfx.KeepAspectScreen(16f));
		this.AssetMgr.SetIconOffset(3, new UnityEngine.Vector3(Mathfx.KeepAspectScreen(-65f), Mathfx.KeepAspectScreen(-8f), 0f));
		// Slot 5 is the Main Menu title bar, white text on a black bar above the buttons.
		int num = 5;
		this.AssetMgr.SetBarActive(num, true);
		this.AssetMgr.SetBarPosition(num, 2f, 0.4f);
		this.AssetMgr.SetBarTargetPosition(num, 0.54f, 0.4f);
		this.AssetMgr.SetFont(num, 2);
		this.AssetMgr.SetRotation(num, UnityEngine.Vector3.zero);
		this.AssetMgr.SetGuiTexture(num, 1);
		this.AssetMgr.SetColour(num, UnityEngine.Color.white);
		this.AssetMgr.SetMargin(num, 120f);
		this.AssetMgr.SetBarText(num, Language.Translate("Main Menu"));
		this.AssetMgr.SetBarWidth(num, 256f);
		this.AssetMgr.Start_Coroutine(num);
		this.AssetMgr.SetTextOffset(num, -6.3f);
		this.AssetMgr.SetBarColour(num, UnityEngine.Color.black);
		this.AssetMgr.SetAlignment(num, 1);
		this.AssetMgr.SetZ(num, 0.3f);
		// num now points at slot 6, the next free slot.
		num++;
		// Only the trial version gets an Upgrade bar, in slot 6. It targets the same point as bar
		// 3, (0.58, -0.35). In the full version slot 6 goes to the info bar.
		if (!Intro.IS_FULL_VERSION)
		{
			UnityEngine.Debug.Log("INTERFACE VERSION: " + Interface.Version);
			num = 6;
			this.UpgradeBar = num;
			this.AssetMgr.SetBarActive(num, true);
			this.AssetMgr.SetBarPosition(num, 4f, -0.35f);
			this.AssetMgr.SetBarTargetPosition(num, 0.58f, -0.35f);
			this.AssetMgr.SetFont(num, 2);
			this.AssetMgr.SetRotation(num, UnityEngine.Vector3.zero);
			this.AssetMgr.SetGuiTexture(num, 1);
			this.AssetMgr.SetColour(num, UnityEngine.Color.black);
			this.AssetMgr.SetMargin(num, 120f);
			this.AssetMgr.SetBarText(num, Language.Translate("Upgrade"));
			this.AssetMgr.SetBarWidth(num, 156f);
			this.AssetMgr.Start_Coroutine(num);
			this.AssetMgr.SetTextOffset(num, -3f);
			this.AssetMgr.SetBarColour(num, UnityEngine.Color.white);
			this.AssetMgr.SetAlignment(num, 1);
			this.AssetMgr.SetZ(num, 0.3f);
			this.AssetMgr.SetBarHeight(num, 0.8f);
			num++;
		}
		// The info bar takes the next free slot. It starts at x = -2, off screen, and targets the
		// same point, so it stays hidden until News moves it. Its text is the stored news.
		this.InfoBar = num;
		this.AssetMgr.SetBarActive(num, true);
		this.AssetMgr.SetBarPosition(num, -2f, -0.35f);
		this.AssetMgr.SetBarTargetPosition(num, -2f, -0.35f);
		this.AssetMgr.SetFont(num, 0);
		this.AssetMgr.SetRotation(num, UnityEngine.Vector3.zero);
		this.AssetMgr.SetGuiTexture(num, 1);
		this.AssetMgr.SetColour(num, UnityEngine.Color.black);
		this.AssetMgr.SetMargin(num, 120f);
		this.AssetMgr.SetBarText(num, UnityEngine.PlayerPrefs.GetString("News", string.Empty));
		this.AssetMgr.SetBarWidth(num, 350f);
		this.AssetMgr.Start_Coroutine(num);
		this.AssetMgr.SetTextOffset(num, -8f);
		this.AssetMgr.SetBarColour(num, new UnityEngine.Color(1f, 1f, 1f, 0.45f));
		this.AssetMgr.SetAlignment(num, 1);
		this.AssetMgr.SetZ(num, 0.3f);
		this.AssetMgr.SetBarHeight(num, 1.8f);
		num++;
		// The logo slides from (-1, -0.4) to (-0.17, 0); FadeOffAssets retargets it back to (-1,
		// -0.4).
		this.AssetMgr.SetLogoActive(true);
		this.AssetMgr.SetLogoSize(256f, 200f);
		this.AssetMgr.SetLogoPosition(-1f, -0.4f);
		this.AssetMgr.SetLogoTargetPosition(-0.17f, 0f);
		// The slots from 5 up had Start_Coroutine called above; this loop covers the button slots
		// 0 to 4.
		for (int i = 0; i < 5; i++)
		{
			this.AssetMgr.Start_Coroutine(i);
		}
		// Each polaroid starts far off screen and gets a random target angle. (Random.value - 0.5)
		// * 90 spans -45 to 45; for example, a value of 0.8 gives 27.
		this.p1.SetPos(new UnityEngine.Vector3(-133f, -114f, 3.3f));
		this.p1.SetTargetPosition(new UnityEngine.Vector3(-11f, -5f, 3.6f));
		this.p1.SetTargetRot((UnityEngine.Random.value - 0.5f) * 90f);
		this.p2.SetPos(new UnityEngine.Vector3(-320f, -224f, 3.3f));
		this.p2.SetTargetPosition(new UnityEngine.Vector3(-13f, -6f, 3.5f));
		this.p2.SetTargetRot((UnityEngine.Random.value - 0.5f) * 90f);
		this.p3.SetPos(new UnityEngine.Vector3(-433f, -44f, 3.3f));
		this.p3.SetTargetPosition(new UnityEngine.Vector3(-16f, -7f, 3.4f));
		this.p3.SetTargetRot((UnityEngine.Random.value - 0.5f) * 90f);
		this.p4.SetPos(new UnityEngine.Vector3(-733f, -764f, 3.3f));
		this.p4.SetTargetPosition(new UnityEngine.Vector3(-8f, -5f, 3.3f));
		this.p4.SetTargetRot((UnityEngine.Random.value - 0.5f) * 90f);
	}
	
	public void Kill()
	{
	}
	
	private void FadeOffAssets()
	{
		// Covers all nine slots, including the title, Upgrade and info bars.
		for (int i = 0; i < 9; i++)
		{
			this.AssetMgr.UseStartPosition(i);
			this.AssetMgr.Stop_Coroutine(i);
			this.AssetMgr.UseStartPosition(i);
		}
		// This logo target equals the logo's start position in InitAssets, so the logo slides back
		// out.
		this.AssetMgr.SetLogoTargetPosition(-1f, -0.4f);
		this.AssetMgr.SetMenuTargetPosition(2.35f, 2.05f);
	}
	
	protected override void FInit()
	{
		// Bars lists the bars the gamepad can move through, in order down the screen. Bar 3, bar 5
		// and the info bar are left out.
		this.Bars = new System.Collections.Generic.List<int>();
		this.Bars.Add(0);
		this.Bars.Add(1);
		this.Bars.Add(2);
		this.Bars.Add(4);
		if (!Intro.IS_FULL_VERSION)
		{
			this.Bars.Add(6);
		}
		// Both buttons start as pressed, so FUpdate does not count them as fresh presses until
		// this stored state reads false.
		this.LastButtonState = new System.Collections.Generic.Dictionary<GamePadButton, bool>();
		this.LastButtonState.Add(GamePadButton.Button_A, true);
		this.LastButtonState.Add(GamePadButton.Button_B, true);
	}
	
	protected override void BecameActive()
	{
		base.BecameActive();
		base.FBeforeUpdate();
		base.FUpdate();
		this.SelectedBarIndex = 0;
		// In the full version slot 6 holds the info bar, not Upgrade, so index 6 is dropped from
		// Bars.
		if (Intro.IS_FULL_VERSION && this.Bars.Contains(6))
		{
			this.Bars.Remove(6);
		}
		// With a gamepad connected, the first bar is highlighted and shows the A button prompt on
		// its right.
		if (GamePadController.Instance.CurrentDevice != null)
		{
			BarControl barControl = this.AssetMgr.BarComponent[this.Bars[this.SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
			barControl.Select();
			barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
		}
	}
	
	protected override bool FUpdate()
	{
		base.FBeforeUpdate();
		// Only gamepad input is handled here. Otherwise FUpdate returns false, and Kick then
		// depends only on bar 4.
		if (this.ControllerType == global::ControllerType.GamePad)
		{
			// Pushing the stick down moves to the next bar, at most once every 0.2 s. The index
			// wraps with modulo; with Bars [0,1,2,4], index 3 becomes (3+1) % 4 = 0.
			if (UnityEngine.Time.time - this.LastChangeTime > 0.2f && (double)GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y < -0.5)
			{
				BarControl barControl = this.AssetMgr.BarComponent[this.Bars[this.SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				barControl.Unselect();
				barControl.DisableControllerButton();
				this.SelectedBarIndex = (this.SelectedBarIndex + 1) % this.Bars.Count;
				barControl = (this.AssetMgr.BarComponent[this.Bars[this.SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl);
				// Skips bars whose GameObject is inactive and keeps moving in the same direction.
				while (!this.AssetMgr.BarComponent[this.Bars[this.SelectedBarIndex]].active)
				{
					this.SelectedBarIndex = (this.SelectedBarIndex + 1) % this.Bars.Count;
					barControl = (this.AssetMgr.BarComponent[this.Bars[this.SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl);
				}
				barControl.Select();
				barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
				GamePadController.Instance.DebugText = "Selected:" + barControl.GetText();
				this.LastChangeTime = UnityEngine.Time.time;
			}
			else if (UnityEngine.Time.time - this.LastChangeTime > 0.2f && (double)GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y > 0.5)
			{
				BarControl barControl = this.AssetMgr.BarComponent[this.Bars[this.SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				barControl.Unselect();
				barControl.DisableControllerButton();
				// Pushing the stick up moves to the previous bar, wrapping from index 0 to Count -
				// 1.
				this.SelectedBarIndex = ((this.SelectedBarIndex - 1 >= 0) ? (this.SelectedBarIndex - 1) : (this.Bars.Count - 1));
				barControl = (this.AssetMgr.BarComponent[this.Bars[this.SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl);
				while (!this.AssetMgr.BarComponent[this.Bars[this.SelectedBarIndex]].active)
				{
					this.SelectedBarIndex = ((this.SelectedBarIndex - 1 >= 0) ? (this.SelectedBarIndex - 1) : (this.Bars.Count - 1));
					barControl = (this.AssetMgr.BarComponent[this.Bars[this.SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl);
				}
				barControl.Select();
				barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
				GamePadController.Instance.DebugText = "Selected:" + barControl.GetText();
				this.LastChangeTime = UnityEngine.Time.time;
			}
			if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !this.LastButtonState[GamePadButton.Button_A])
			{
				// A stores the highlighted bar's index and fakes a tap, so the next Tap returns
				// this index instead of hit-testing.
				this.BarToSelect = new int?(this.Bars[this.SelectedBarIndex]);
				this.femaster.SimulateTap();
			}
			if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !this.LastButtonState[GamePadButton.Button_B])
			{
				// B selects index 7, which Tap passes through unchanged.
				this.BarToSelect = new int?(7);
				this.femaster.SimulateTap();
			}
			// The B press is checked before base.FUpdate runs, so it uses the same stored button
			// state as the checks above.
			bool result = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !this.LastButtonState[GamePadButton.Button_B];
			base.FUpdate();
			return result;
		}
		return false;
	}
	
	protected override void BecameInactive()
	{
	}
}
