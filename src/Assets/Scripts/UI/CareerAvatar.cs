/*
 * Runs a career setup screen where the player picks one of two avatars and then a Goofy or Regular
 * stance, by touch or by gamepad. FadeOn builds six bars and a logo through AssetMgr, resets the
 * selection and slides both avatars in; Kick must then be called every frame to animate the
 * avatars and run the gamepad logic. Touch taps, and gamepad presses turned into simulated taps
 * through BarToSelect, both arrive at Tap. Tap stores the stance and the chosen avatar in
 * PlayerPrefs. FadeOff slides everything back out, and Kill hides the avatars.
 */
using UnityEngine;
using System.Collections.Generic;

public class CareerAvatar: ControllableMenu
{
		
#region Variables

		/// <summary>
		/// Index of the chosen avatar, where 0 plays the female clip and 1 the male clip; -1 means
		/// nothing is picked yet. FadeOn resets it to -1.
		/// </summary>
		private int PlayerSelected = -1;
		
		public AssetControlMgr AssetMgr; 
		public FEMaster femaster;
		
		const float Speed = 5f;
		
		public GameObject[] Avatars;
		public CharacterManager[] characterManagers;
		public PlayerAnimation[] playerAnimations;
		public Vector3[] TargetX = new Vector3[2];
		public Vector3[] PositionX = new Vector3[2];
		
		public AudioClip selectMaleAudioClip;
		public AudioClip selectFemaleAudioClip;
		public AudioClip backAudioClip;
		public AudioClip swipeAudioClip;
		private float FirstX;
		private float velX;
		public float Multiplier;
		
		/// <summary>
		/// The two avatar images; Kick positions them through pixelInset and fades them through the
		/// colour alpha.
		/// </summary>
		public GUITexture[] avatar = new GUITexture[2];
		/// <summary>
		/// Current and target pixel x of each avatar. Kick eases PosX toward PosXTarget every
		/// frame.
		/// </summary>
		public float[] PosX = new float[2];
		public float[] PosXTarget = new float[2];
		/// <summary>
		/// Current and wanted alpha of each avatar, eased the same way as PosX.
		/// </summary>
		public float[] Trans = new float[2];
		public float[] TransWant = new float[2]; 
		
		public GUIText Text;
		public GUIText TextShadow;
		public LayerMask Mask;
		public Camera WorldCam;
		
		
		#endregion
		
		private void Start() {
				
			// If no FEMaster is assigned in the inspector, it is found by tag; this assumes an
			// object tagged FEMaster exists.
			if (femaster == null) {
				
				GameObject go = (GameObject)GameObject.FindWithTag("FEMaster");
				femaster = (FEMaster)go.GetComponent(typeof(FEMaster));
			}
			
			// Avatars stay hidden until FadeOn enables them.
			avatar[0].enabled = false;
			avatar[1].enabled = false;
			
			FInit();
			
		}
		private void Update() {
			
		}
		
		/// <summary>
		/// Returns the bar index that was hit, or -1. A pending BarToSelect, set by FUpdate for a
		/// gamepad press, takes priority over the hit test and is cleared so it fires only once.
		/// </summary>
		public int Tap(float x, float y, bool doubleclick)
		{
			
			int button = -1;
			
			if(BarToSelect.HasValue)
			{
				button = (int)BarToSelect;
				BarToSelect = null;
			}
			else
			{
				button = AssetMgr.CheckButtons(x,y);
			}
			
			if (button == 1) {
						
				// Next stores whatever PlayerSelected holds, which is -1 if no avatar has been
				// picked since FadeOn.
				PlayerPrefs.SetInt("currentCharacter", PlayerSelected);
				
			}
			
			if (button == 4) {
				
				PlayerPrefs.SetInt("goofy", 1);
				
				AssetMgr.SetBarColour(4, Color.yellow);
				AssetMgr.SetBarColour(5, Color.white);
				
				
				// InitAssets parks the Next bar at x 2.7, so choosing a stance brings it to 0.7.
				AssetMgr.SetBarTargetPosition(1, 0.7f, -0.4f);
			}
			
			if (button == 5) {
				
				PlayerPrefs.SetInt("goofy", 0);
				
				
				AssetMgr.SetBarColour(5, Color.yellow);
				AssetMgr.SetBarColour(4, Color.white);
				
				AssetMgr.SetBarTargetPosition(1, 0.7f, -0.4f);
				
			}
			
			// Stance taps do not reach the avatar hit test, so tapping Goofy or Regular cannot
			// also change the avatar.
			if ((button != 4) && (button != 5))
				CheckTap(x,y);
			
			return button;

		}
		
		

		public void Touch(float x, float y) {
			
		}
		
		
		/// <summary>
		/// Takes tap coordinates centred on 0 and converts them to pixels before hit-testing the
		/// avatar rects. For example, x = 0 on a 1920-wide screen gives (0 + 0.5) * 1920 = 960.
		/// </summary>
		void CheckTap(float x, float y) {
			
			x = (x + 0.5f) * Screen.width;
			y = (y + 0.5f) * Screen.height;
			
			Rect r;
			
			for(int i=0;i<2;i++)
			{
				r = avatar[i].GetScreenRect();
				
				
				// If the rects overlap, avatar 1 wins because it is tested last.
				if (x > r.xMin && x < r.xMax && y > r.yMin && y < r.yMax)
				{
					PlayerSelected = i;
				}
				
			}
				
				// The switch reads PlayerSelected, which persists between taps. A tap that misses
				// both avatars after a pick therefore replays the last pick's sound and layout,
				// while taps before any pick do nothing.
				switch(PlayerSelected)
				{
				
					case 0:	
					femaster.PlaySound(selectFemaleAudioClip);
					// The picked avatar moves to centre and the other moves 140 to the side and
					// fades to 0.1. The Goofy and Regular bars come in from x -2 and 2 to -0.6 and
					// 0.6.
					PosXTarget[0] = Mathfx.ScreenX(0.0f);
					PosXTarget[1] = Mathfx.ScreenX(0f+140.0f);
					TransWant[0] = 0.5f;
					TransWant[1] = 0.1f;
					
					AssetMgr.SetBarTargetPosition(4,-0.6f,0f);
					AssetMgr.SetBarTargetPosition(5,0.6f,0f);
					
					// Kick overwrites these colours on its next frame with grey at the eased
					// alpha, so they are visible only until then.
					avatar[1].color = new Color(0.1f,0.1f,0.1f,0.2f);
					avatar[0].color = new Color(0.5f,0.5f,0.5f,0.5f);
					
					break;
					
					case 1:
					femaster.PlaySound(selectMaleAudioClip);
					PosXTarget[0] = Mathfx.ScreenX(0f-140.0f);
					PosXTarget[1] = Mathfx.ScreenX(0.0f);
					TransWant[0] = 0.1f;
					TransWant[1] = 0.5f;
					
					AssetMgr.SetBarTargetPosition(4,-0.6f,0f);
					AssetMgr.SetBarTargetPosition(5,0.6f,0f);
					
					avatar[0].color = new Color(0.1f,0.1f,0.1f,0.2f);
					avatar[1].color = new Color(0.5f,0.5f,0.5f,0.5f);
					
					break;
					default:
					break;
					
					
				
				
				}
				
			
		}
		
		/// <summary>
		/// Sets up the screen for entry. InitAssets must run first, because BecameActive later
		/// looks up bars 0 and 1.
		/// </summary>
		public void FadeOn() {
			
			InitAssets();
			
			TextShadow.material.color = Color.black;
			Text.material.color = Color.yellow;
			
			TextShadow.enabled = true;
			Text.enabled = true;
			
			PlayerSelected = -1;
			
			// Avatars start at ±400 and ease to ±70 over the following Kick calls.
			PosX[0] = Mathfx.ScreenX(-400.0f);
			PosX[1] = Mathfx.ScreenX(400.0f);
			
			PosXTarget[0] = Mathfx.ScreenX(-70.0f);
			PosXTarget[1] = Mathfx.ScreenX(70.0f);
			
			avatar[0].enabled = true;
			avatar[1].enabled = true;
			
			TransWant[0] = 0.5f;
			TransWant[1] = 0.5f;
			
			Trans[0] = 0.5f;
			Trans[1] = 0.5f;
			
			AssetMgr.SetBackground(3);
			
			BecameActive();
		}
		public void FadeOff() {
			FadeOffAssets();
			
			TextShadow.enabled = false;
			Text.enabled = false;
			
			// Slides both avatars out to ±500. Kick must keep running for them to animate off.
			TargetX[0].x = Mathfx.ScreenX(0.0f - 8f);
			TargetX[1].x = Mathfx.ScreenX(0.0f + 8f);
			
			PosXTarget[0] = Mathfx.ScreenX(0.0f - 500f);
			PosXTarget[1] = Mathfx.ScreenX(0.0f + 500f);
			
			BecameInactive();
		}
		
		/// <summary>
		/// Hides the avatars immediately, without the slide used by FadeOff.
		/// </summary>
		public void Kill() {
			avatar[0].enabled = false;
			avatar[1].enabled = false;
			
			
		}
		
		/// <summary>
		/// Per-frame driver. Each value eases toward its target by deltaTime * 2 of the remaining
		/// gap: at 60 fps, about 3.3% of the gap per frame.
		/// </summary>
		public bool Kick() {
			
			
			for (int i=0;i<2;i++)
			{
				PosX[i] = Mathf.Lerp(PosX[i], PosXTarget[i], Time.deltaTime * 2f);
				Trans[i] = Mathf.Lerp(Trans[i], TransWant[i], Time.deltaTime * 2f);
				
				Rect _p = avatar[i].pixelInset;
				// The inset is offset by Mathfx.KeepAspectScreen(64) from the eased x, so PosX is
				// not the left edge itself.
				_p.x = PosX[i] - Mathfx.KeepAspectScreen(64.0f);
				avatar[i].pixelInset = _p;
				avatar[i].color = new Color(0.5f,0.5f,0.5f,Trans[i]);
				
			}
			
			
			// FUpdate runs after the colour loop, so the gamepad highlight in UpdateCharSelection
			// overrides this frame's colours.
			bool b = FUpdate();
			
			// True when a fresh gamepad B press occurred or when AssetMgr reports bar 0 at its
			// target.
			return (b || AssetMgr.IsBarAtTarget(0));
			
		}
		
		/// <summary>
		/// Configures bars 0 to 5 in order: Back, Next, Customise Rider title, Choose Gender
		/// subtitle, Goofy and Regular. Tap, FadeOffAssets and the gamepad code all rely on these
		/// indices.
		/// </summary>
		private void InitAssets()
		{
			
			int i = 0;
			
			
			
			AssetMgr.SetBarActive(i, true);
			AssetMgr.SetBarPosition(i,-2f,-0.4f);
			AssetMgr.SetBarTargetPosition(i,-0.8f,-0.4f);
			AssetMgr.SetFont(i, 1);
			AssetMgr.SetRotation(i, Vector3.zero);
			AssetMgr.SetGuiTexture(i, 1);
			AssetMgr.SetColour(i, Color.white);
			AssetMgr.SetMargin(i, 120);
			
			AssetMgr.SetBarText(i, Language.Translate("Back"));
			AssetMgr.SetBarWidth(i, 256.0f);
			AssetMgr.Start_Coroutine(i);
			
			AssetMgr.SetTextOffset(i, 5f);
			AssetMgr.SetBarColour(i,Color.black);
			i++;
			
			AssetMgr.SetBarActive(i, true);
			AssetMgr.SetBarPosition(i,2f,-0.4f);
			AssetMgr.SetBarTargetPosition(i,2.7f,-0.4f);
			AssetMgr.SetFont(i, 1);
			AssetMgr.SetRotation(i, Vector3.zero);
			AssetMgr.SetGuiTexture(i, 1);
			AssetMgr.SetColour(i, Color.white);
			AssetMgr.SetMargin(i, 140);
			
			AssetMgr.SetBarText(i, Language.Translate("Next"));
			AssetMgr.SetBarWidth(i, 256.0f);
			AssetMgr.Start_Coroutine(i);
			
			AssetMgr.SetTextOffset(i, -4f);
			AssetMgr.SetBarColour(i,Color.black);
			AssetMgr.SetChangeOnTap(i, true);
			
			// With a gamepad, Next is brought on screen at once instead of waiting for a stance
			// tap.
			if (GamePadController.Instance.CurrentDevice != null)
			{
				AssetMgr.SetBarTargetPosition(1, 0.7f, -0.4f);
			}
			
			i++;
			
			AssetMgr.SetBarActive(i, true);
			AssetMgr.SetBarPosition(i,2f,0.4f);
			AssetMgr.SetBarTargetPosition(i,0.54f,0.4f);
			AssetMgr.SetFont(i, 2);
			AssetMgr.SetRotation(i, Vector3.zero);
			AssetMgr.SetGuiTexture(i, 1);
			AssetMgr.SetColour(i, Color.white);
			AssetMgr.SetMargin(i, 120.0f);
			
			AssetMgr.SetBarText(i, Language.Translate("Customise Rider"));
			AssetMgr.SetBarWidth(i, 256f);
			AssetMgr.Start_Coroutine(i);
			
			AssetMgr.SetTextOffset(i, -6.3f);
			AssetMgr.SetBarColour(i,Color.black);
			AssetMgr.SetAlignment(i, (int)Bar.Align.Left);
			AssetMgr.SetZ(i, 0.3f);
			
			i++;
			
			AssetMgr.SetBarActive(i, true);
			AssetMgr.SetBarPosition(i,2f,0.3f);
			AssetMgr.SetBarTargetPosition(i,0.6f,0.3f);
			AssetMgr.SetFont(i, 2);
			AssetMgr.SetRotation(i, Vector3.zero);
			AssetMgr.SetGuiTexture(i, 1);
			AssetMgr.SetColour(i, Color.white);
			AssetMgr.SetMargin(i, 120);
			
			AssetMgr.SetBarText(i, Language.Translate("Choose Gender"));
			AssetMgr.SetBarWidth(i, 256f);
			AssetMgr.Start_Coroutine(i);
			
			AssetMgr.SetTextOffset(i, -6.3f);
			AssetMgr.SetBarColour(i, new Color(0.16f, 0.345f,0.435f));
			AssetMgr.SetAlignment(i, (int)Bar.Align.Left);
			AssetMgr.SetZ(i, 0.1f);
			
			i++;
			
			AssetMgr.SetBarActive(i, true);
			AssetMgr.SetBarPosition(i,-2f,-0.0f);
			// Goofy and Regular start and target off screen at ±2; an avatar pick moves them in.
			AssetMgr.SetBarTargetPosition(i,-2.0f,-0f);
			AssetMgr.SetFont(i, 1);
			AssetMgr.SetRotation(i, Vector3.zero);
			AssetMgr.SetGuiTexture(i, 1);
			AssetMgr.SetColour(i, Color.black);
			AssetMgr.SetMargin(i, 120);
			
			AssetMgr.SetBarText(i, Language.Translate("Goofy"));
			AssetMgr.SetBarWidth(i, 280f);
			AssetMgr.Start_Coroutine(i);
			
			AssetMgr.SetTextOffset(i, 3.5f);
			AssetMgr.SetBarColour(i,Color.white);

			i++;
			
			AssetMgr.SetBarActive(i, true);
			AssetMgr.SetBarPosition(i,2f,0f);
			AssetMgr.SetBarTargetPosition(i,2.0f,-0f);
			AssetMgr.SetFont(i, 1);
			AssetMgr.SetRotation(i, Vector3.zero);
			AssetMgr.SetGuiTexture(i, 1);
			AssetMgr.SetColour(i, Color.black);
			AssetMgr.SetMargin(i, 120);
			
			AssetMgr.SetBarText(i, Language.Translate("Regular"));
			AssetMgr.SetBarWidth(i, 280f);
			AssetMgr.Start_Coroutine(i);
			
			AssetMgr.SetTextOffset(i, -3.5f);
			AssetMgr.SetBarColour(i,Color.white);
			
			i++;
			
			
			AssetMgr.SetLogoActive(true);
			AssetMgr.SetLogoSize(100, 80);
			AssetMgr.SetLogoPosition(-1, 0.35f);
			AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
			
		}
		
		void FadeOffAssets()
		{
			// Covers exactly the six bars that InitAssets creates.
			for (int i=0;i<6;i++)
			{
				AssetMgr.UseStartPosition(i);
				AssetMgr.Stop_Coroutine(i);
			}
			
			AssetMgr.SetLogoTargetPosition(-1f, 0.35f);
		}
		
		/// <summary>
		/// 0 while the gamepad is choosing an avatar, 1 while it is choosing a stance.
		/// </summary>
		int currentState=0;
//---------------------
        // List of Lists to define which Bars to select from at a particular state
        // Order is: Backward, Forward.
        private List<List<int>> BarsState;

        /// <summary>
        /// Bars lists the indices the stick cycles through in stance mode.
        /// </summary>
        protected override void FInit()
        {
            // Define bars to wheel through
            BarsState = new List<List<int>>() {                
                                                new List<int>() {0, 1},
                                                new List<int>() {4, 5}};
            Bars = new List<int> {4, 5};

            // Starting both buttons as pressed makes the edge tests (IsButtonDown &&
            // !LastButtonState) fail until the stored state becomes false.
            LastButtonState = new Dictionary<GamePadButton, bool>() {
                                                {GamePadButton.Button_A, true},
                                                {GamePadButton.Button_B, true}};
		}

        protected override void BecameActive()
        {
            base.BecameActive();
            FBeforeUpdate();
            base.FUpdate();

            currentState = 0;
            // Index 1 means the male avatar in state 0. If no avatar pick resets it, the same
            // value would select Bars[1], Regular, in state 1.
            SelectedBarIndex = 1;

            if (ControllerType == ControllerType.GamePad)
            {
                // Shows the B glyph on the Back bar and the A glyph on the Next bar.
                BarControl _bc = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
                _bc.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);

                _bc = AssetMgr.BarComponent[1].GetComponent(typeof(BarControl)) as BarControl;
                _bc.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
            }
        }

        /// <summary>
        /// Only acts for a gamepad; otherwise it returns false and input comes through Tap.
        /// </summary>
        protected override bool FUpdate()
        {
            base.FBeforeUpdate();

            if (ControllerType == ControllerType.GamePad)
            {
                // The branch is chosen before UpdateCharSelection can set currentState to 1, so
                // the A press that picks an avatar is not also taken as Next in the same frame.
                if (currentState == 0)
                    UpdateCharSelection();               
                else
                { 
                	UpdateBarSelection();
                    if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) &&
                        !LastButtonState[GamePadButton.Button_A])
                    { 
                        // Routes through Tap as bar 1, Next, which saves the chosen avatar.
                        BarToSelect = 1;
                        femaster.SimulateTap();
                    }
                }


                if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) &&
                    !LastButtonState[GamePadButton.Button_B])
                {
                    // B works in both states and acts as a tap on bar 0, Back.
                    BarToSelect = 0;
                    femaster.SimulateTap();
                }

                // The same B edge test is repeated here so it runs before base.FUpdate, and the
                // result becomes Kick's return value.
                bool _exit = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) &&
                    !LastButtonState[GamePadButton.Button_B];

                base.FUpdate();
                return _exit;
            }
            return false;
        }

        /// <summary>
        /// A stick push beyond ±0.5 moves the selection at most once every 0.2 seconds. Left steps
        /// forward and right steps back, with wrap-around; with the two bars 4 and 5 both
        /// directions toggle.
        /// </summary>
        void UpdateBarSelection()
        {
            if (Time.time - LastChangeTime > 0.2f)
            {
                if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x < -0.5)
                {
                    BarControl _currentBarControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
                    _currentBarControl.Unselect();

                    SelectedBarIndex = (SelectedBarIndex + 1) % Bars.Count;
                    BarControl _nextBarControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;

                    // Skips bars whose GameObject is inactive. This loop only ends when it reaches
                    // an active bar.
                    while (!AssetMgr.BarComponent[Bars[SelectedBarIndex]].active)
                    {
                        SelectedBarIndex = (SelectedBarIndex + 1) % Bars.Count;
                        _nextBarControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
                    }

                    _nextBarControl.Select();
                    GamePadController.Instance.DebugText = "Selected:" + _nextBarControl.GetText();

                    LastChangeTime = Time.time;
                }
                else if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x > 0.5)
                {
                    BarControl _currentBarControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
                    _currentBarControl.Unselect();

                    SelectedBarIndex = SelectedBarIndex - 1 < 0 ? Bars.Count - 1 : SelectedBarIndex - 1;
                    BarControl _prevBarControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;

                    while (!AssetMgr.BarComponent[Bars[SelectedBarIndex]].active)
                    {
                        SelectedBarIndex = SelectedBarIndex - 1 < 0 ? Bars.Count - 1 : SelectedBarIndex - 1;
                        _prevBarControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
                    }

                    _prevBarControl.Select();
                    GamePadController.Instance.DebugText = "Selected:" + _prevBarControl.GetText();
                    LastChangeTime = Time.time;
                }
            }

            // Highlighting a bar applies its stance immediately, on every frame, without a tap.
            // For example, SelectedBarIndex 0 gives Bars[0] = 4, which sets goofy to 1 and turns
            // Goofy yellow.
            if (Bars[SelectedBarIndex] == 4)
            {
                PlayerPrefs.SetInt("goofy", 1);
                AssetMgr.SetBarColour(4, Color.yellow);
                AssetMgr.SetBarColour(5, Color.white);
            }
            else if (Bars[SelectedBarIndex] == 5)
            {
                PlayerPrefs.SetInt("goofy", 0);
                AssetMgr.SetBarColour(5, Color.yellow);
                AssetMgr.SetBarColour(4, Color.white);
            }
        }

        /// <summary>
        /// Same 0.2-second stick throttle as UpdateBarSelection, but it wraps SelectedBarIndex
        /// between the two avatars 0 and 1.
        /// </summary>
        void UpdateCharSelection()
        {
            if (Time.time - LastChangeTime > 0.2f)
            {
                if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x < -0.5)
                {
                    if (--SelectedBarIndex < 0) SelectedBarIndex = 1;
                    LastChangeTime = Time.time;
                }
                else if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x > 0.5)
                {
                    if (++SelectedBarIndex > 1) SelectedBarIndex = 0;
                    LastChangeTime = Time.time;
                }
            }

            // Dims both avatars, then brightens the highlighted one. This runs each frame while
            // currentState is 0.
            avatar[0].color = new Color(0.1f, 0.1f, 0.1f, 0.2f);
            avatar[1].color = new Color(0.1f, 0.1f, 0.1f, 0.2f);
            avatar[SelectedBarIndex].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) &&
                !LastButtonState[GamePadButton.Button_A])
            {
                // The avatar index carries into state 1 unchanged, so picking avatar 0 starts on
                // Bars[0] (Goofy) and picking avatar 1 starts on Bars[1] (Regular).
                PlayerSelected = SelectedBarIndex;
                switch (SelectedBarIndex)
                {
                    case 0:
                        femaster.PlaySound(selectFemaleAudioClip);
                        PosXTarget[0] = Mathfx.ScreenX(0.0f);
                        PosXTarget[1] = Mathfx.ScreenX(140.0f);
                        TransWant[0] = 0.5f;
                        TransWant[1] = 0.1f;
                        AssetMgr.SetBarTargetPosition(4, -0.6f, 0f);
                        AssetMgr.SetBarTargetPosition(5, 0.6f, 0f);
                        break;
                    case 1:
                        femaster.PlaySound(selectMaleAudioClip);
                        PosXTarget[0] = Mathfx.ScreenX(0f - 140.0f);
                        PosXTarget[1] = Mathfx.ScreenX(0.0f);
                        TransWant[0] = 0.1f;
                        TransWant[1] = 0.5f;
                        AssetMgr.SetBarTargetPosition(4, -0.6f, 0f);
                        AssetMgr.SetBarTargetPosition(5, 0.6f, 0f);
                        break;
                }
                currentState = 1;
            }
        }

       
        /// <summary>
        /// This override is empty, so when FadeOff calls BecameInactive, no base-class deactivation
        /// logic runs.
        /// </summary>
        protected override void BecameInactive()
        {
            
        }

//---------------------
}
