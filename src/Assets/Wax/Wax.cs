/*
 * Runs a board-waxing minigame on a textured board that the player spins, zooms and rubs. Update
 * is empty, so Kick has to be called from outside to advance the timer, pinch zoom, spin decay and
 * slide of the board. FadeOn resets the texture, flags and menu bars and slides the board in. A
 * double tap on the wax stick starts a ten second timer, during which touches rub texels and raise
 * WaxStrength. When the timer expires, further waxing is blocked until the next FadeOn, and
 * FadeOff saves WaxStrength through GS and slides everything out.
 */
using UnityEngine;

public class Wax : MonoBehaviour
{
	public AssetControlMgr AssetMgr;
	public FEMaster FEMasterScript;
	public GameObject Board;
	public GUITexture WaxStick;
	public GUIText Timer;
	public float Multiplier;
	private float lastdist;
	/// <summary>
	/// Easing rate per second: at dt 0.02 each Kick covers 5*0.02 = 10% of the remaining distance
	/// to the target.
	/// </summary>
	const float Speed = 5.0f;
	private int TextureW = 64;
	private int TextureH = 64;
	private Texture2D BoardTexture;
	public Camera WorldCam;
	public LayerMask MaskBoard;
	public LayerMask MaskWax;
	private float BoardPositionX;
	private float WaxPositionX;
	private float BoardTargetX;
	private float WaxTargetX;
	private float FirstX;
	private float FirstY;
	private float velX;
	private float velY;
	private float velZ;
	private float z;
	private Quaternion BoardRotate;
	public GUITexture Bar;
	public GUITexture BarBack;
	public GUIText BarPercent;
	public GUIText BarPercentBack;
	public AudioClip startAudioClip;
	public AudioClip swipeAudioClip;
	public AudioClip[] waxAudioClips;
	private bool swipePlayed;

	private bool firstPinch = true;
	private bool zoomingIn;

	private bool ApplyWax;
	private float TimerCount;
	private bool RunTimer;
	private float WaxStrength;

	private bool PlayedGame;

	private float LastTouchX;
	private float LastTouchY;

	public GameSave GS;
	
	void Start()
	{
		BoardRotate = Quaternion.Euler(40,90,0);

		// Stays hidden until FadeOn slides the board in.
		Board.active = false;
		WaxStick.enabled = false;
		
		// Created before ResetTexture, which writes into it and assigns it to the board material.
		BoardTexture = new Texture2D(TextureW, TextureH);
		ResetTexture();

		if (!FEMasterScript)
		{
			GameObject go = GameObject.FindWithTag("FEMaster");
			FEMasterScript = (FEMaster)go.GetComponent(typeof(FEMaster));
		}
	}
	
	/// <summary>
	/// Fills every texel with opaque grey 0.3 and uploads it; RubPixel brightens texels from this
	/// base.
	/// </summary>
	void ResetTexture()
	{
		Color color;
		for (int x = 0 ; x < TextureW ; x ++)
		{
			for (int y = 0 ; y < TextureH ; y ++)
			{
				color.r = 0.3f;
				color.g = 0.3f;
				color.b = 0.3f;
				color.a = 1f;
				BoardTexture.SetPixel(x,y,color);
			}
		}
		BoardTexture.Apply();
		
		Board.renderer.material.mainTexture = BoardTexture;
	}

	void Update()
	{
	}

	/// <summary>
	/// A single tap anchors the swipe deltas and rubs the texel under the finger; a double tap only
	/// checks for the wax stick. The result of AssetMgr.CheckButtons is returned either way.
	/// </summary>
	public int Tap(float x, float y, bool doubleclick)
	{
		if (!doubleclick)
		{
			FirstX = x;
			FirstY = y;
			PaintTexture(x,y);
			swipePlayed = false;
		}else{
			CheckDclick(x,y);
		}
		return AssetMgr.CheckButtons(x,y);
	}
	
	public void Touch(float x, float y)
	{
		if (!ApplyWax)
		{
			// Movement since the previous call, scaled by Multiplier, is added to the spin
			// velocity, which Kick applies and then damps.
			float touchX = (FirstX - x) * Multiplier;
			velX += touchX * 0.5f; //frame rate dependancy....

			float touchY = (FirstY - y) * Multiplier;
			velY += touchY * 0.5f; //frame rate dependancy....

			// Plays the swipe sound at most once per gesture; Tap clears swipePlayed.
			if (Mathf.Abs(touchX) + Mathf.Abs(touchY) > 50.0f)
			{
				if (!swipePlayed)
				{
					swipePlayed = true;
					FEMasterScript.PlaySound(swipeAudioClip);
				}
			}
		}else{
			// Skips repainting when the finger has not moved, so holding still does not keep
			// rubbing one spot.
			if (LastTouchX != x || LastTouchY != y)
				PaintTexture(x,y);

			LastTouchX = x;
			LastTouchY = y;
		}
		// Moving the anchor makes the next call measure only its own delta.
		FirstX = x;
		FirstY = y;
	}
	
	private void PaintTexture(float x, float y)
	{
		// TimerCount is zero before the first StartTimer and negative once time runs out, so
		// rubbing only happens during a running game.
		if (TimerCount <= 0)
			return;

		// Shifts by 0.5 and scales to a 480x320 screen, so an input of (0, 0) becomes pixel (240,
		// 160).
		Vector3 p = new Vector3((x+0.5f) * 480, (y+0.5f) * 320, 0);

		Ray ray = WorldCam.camera.ScreenPointToRay(p);

		Debug.DrawRay(ray.origin, ray.direction*10, Color.yellow);

		RaycastHit[] hit;
		// textureCoord only carries real UVs for MeshCollider hits.
		hit = Physics.RaycastAll(ray, 10.0f, MaskBoard.value);

		if (hit.Length != 0)
		{
			for(int i = 0 ; i < hit.Length ; i ++)
			{

				Vector2 texuv = hit[i].textureCoord;
				
				// UVs scale to texel indices; u 0.5 on a 64-wide texture gives column 32.
				RubTexture((int)(TextureW * texuv.x),(int)(TextureH * texuv.y));

				// LastTouchX and LastTouchY still hold the previous point here, so a random wax
				// clip plays only after a move of more than 0.1.
				if (Mathf.Abs(LastTouchX - x) + Mathf.Abs(LastTouchY - y) > 0.1f)
				{
					int sound = Random.Range(0, waxAudioClips.Length);
					FEMasterScript.PlaySound(waxAudioClips[sound]);
				}
			}
		}
		// Uploads all SetPixel changes from this call in one step.
		BoardTexture.Apply();
	}

	/// <summary>
	/// Hit box of plus or minus 0.1 around half the stick position, compared with x/480 and y/320.
	/// The game starts only once per FadeOn.
	/// </summary>
	private void CheckDclick(float x, float y)
	{
		Vector3 pos = WaxStick.transform.position;
		if (pos.x/2-0.1f < x/480.0f && pos.y/2-0.1f < y / 320.0f && pos.x/2+0.1f > x/480.0f && pos.y/2+0.1f > y / 320.0f)
		{
			if (ApplyWax == false)
			{
				if (PlayedGame == false)
				{
					StartTimer();
					ApplyWax = true;
					FEMasterScript.PlaySoundNow(startAudioClip);
				}
			}
		}
	}
	
	/// <summary>
	/// The brush is a 5x5 square around (u, v) plus three-texel rows at v-3 and v+3; the centre
	/// texel is rubbed twice.
	/// </summary>
	private void RubTexture(int u, int v)
	{
		RubPixel(u,v);
		
		for (int x = -1 ; x < 2 ; x ++)
		{
			RubPixel(u+x,v-3);
			RubPixel(u+x,v+3);
		}
		for (int y = -2 ; y < 3 ; y ++)
		{
			for (int x = -2 ; x < 3 ; x ++)
			{
				RubPixel(u+x,v+y);
			}
		}
	}
	
	/// <summary>
	/// Green rises 0.03 per rub, so a grey 0.3 texel saturates after 24 rubs. WaxStrength grows
	/// only while green is below 1, so a fully waxed texel adds nothing more.
	/// </summary>
	private void RubPixel(int u, int v)
	{
		Color color = BoardTexture.GetPixel(u,v);
		if (color.g < 1.0f)
			WaxStrength = Mathf.Clamp01(WaxStrength + 0.003f * Time.smoothDeltaTime);

		color.g = Mathf.Clamp01(color.g + 0.03f);
		color.r = Mathf.Clamp01(color.r + 0.005f);
		color.b = Mathf.Clamp01(color.b + 0.005f);
		BoardTexture.SetPixel(u,v,color);
	}
	
	/// <summary>
	/// Places the board at -6 heading to 0 and the wax stick at 3 heading to 1.7, resets zoom,
	/// flags, texture and bar, and calls Kick once to position the board at once.
	/// </summary>
	public void FadeOn()
	{
		BoardPositionX = -6.0f;
		BoardTargetX = 0.0f;
		WaxPositionX = 3.0f;
		WaxTargetX = 1.7f;
		z = -1.0f;
		Board.active = true;
		Kick();
		InitAssets();
		ApplyWax = false;
		RunTimer = false;
		ResetTexture();
		Bar.enabled = false;
		BarBack.enabled = false;
		BarPercent.enabled = false;
		BarPercentBack.enabled = false;
		PlayedGame = false;

		Vector2 pixelOffset = Timer.pixelOffset;
		Timer.text = string.Empty;
		pixelOffset.y = 130;
		Timer.pixelOffset = pixelOffset;
	}
	
	/// <summary>
	/// The Timer.enabled check keeps a repeat call from restarting a running game; bar 0 is sent
	/// back to its start position from InitAssets.
	/// </summary>
	void StartTimer()
	{
		if (!Timer.enabled)
		{
			Timer.material.color = Color.green;
			Timer.enabled = true;

			TimerCount = 10.0f;
			RunTimer = true;
			Bar.enabled = true;
			BarBack.enabled = true;
			BarPercent.enabled = true;
			BarPercentBack.enabled = true;
			WaxStrength = 0.0f;
			AssetMgr.SetBarTargetPosition(0, -2.0f,-0.4f);
		}
	}

	void StopTimer()
	{
		Timer.material.color = Color.green;
		Timer.enabled = false;
		RunTimer = false;
		Bar.enabled = false;
		BarBack.enabled = false;
		BarPercent.enabled = false;
		BarPercentBack.enabled = false;
	}

	void UpdateTimer()
	{
		if (RunTimer)
		{
			Rect pixel = Bar.pixelInset;
			// Width follows strength: 0.5 gives 120 pixels, and the colour shifts from red to
			// green.
			pixel.width = 240.0f*WaxStrength;
			Bar.pixelInset = pixel;	
			Bar.color = new Color(1.0f - WaxStrength, WaxStrength, WaxStrength*0.1f);

			BarPercent.material.color = Bar.color;
			BarPercentBack.material.color = Color.black;
			Vector2 pos;
			
			// Truncates, so 0.257 shows as 25%.
			string pc = string.Empty + (int)(WaxStrength*100) + "%";

			BarPercent.text = pc;
			BarPercentBack.text = pc;

			// At expiry PlayedGame blocks a restart, and bar 1, which InitAssets placed with no
			// target, slides into view.
			if (TimerCount >= 0)
			{
				TimerCount -= Time.deltaTime;
			}else{
				ApplyWax = false;
				RunTimer = false;
				PlayedGame = true;

				AssetMgr.SetBarTargetPosition(1, 0.65f,-0.45f);

				pos = Timer.pixelOffset;
				Timer.text = "FINISHED!";
				pos.y = 0;
				Timer.pixelOffset  = pos;

				return;

			}

			int secs = (int)TimerCount;
			Timer.text = string.Empty + secs;

			// flash changes every 1/8 second, so under five seconds the red timer blinks: 3.1
			// gives 24, shown, and 3.2 gives 25, hidden.
			if (secs < 5)
			{
				Timer.material.color = Color.red;
				int flash = (int)(TimerCount*8.0f);

				if ((flash & 1) == 0)
				{
					Timer.enabled = true;
				}else{
					Timer.enabled = false;
				}
			}
		}
	}
	
	public void FadeOff()
	{
		BoardTargetX = -6.0f;
		WaxTargetX = 3.0f;
		// WaxStrength is saved as it stands, even when no game was played.
		GS.SetBoardWaxed(WaxStrength);
		GS.SaveAll();
		FadeOffAssets();
		StopTimer();
	}
	
	/// <summary>
	/// Returns true once the board has left the visible range and been deactivated.
	/// </summary>
	public bool Kick()
	{
		float dt = Time.smoothDeltaTime;

		UpdateTimer();

		if (FEMasterScript.Pinching())
		{
			float dist = FEMasterScript.GetPinchDistance();
			// A zero lastdist marks a new pinch, so its first frame yields no delta.
			if (lastdist == 0.0f) lastdist = dist;
			float pinch = lastdist - dist;
			lastdist = dist;
			// Closing the fingers shrinks dist, which raises z, clamped to -2..3.
			z += pinch * 0.01f;
			z = Mathf.Clamp(z, -2.0f, 3.0f);
			
			// After the first strong move of a pinch, the swipe sound plays only when the pinch
			// direction reverses.
			if (Mathf.Abs(pinch) > 10)
			{
				if (firstPinch)
				{
					firstPinch = false;
					if (pinch > 0)
					{
						zoomingIn = false;
					}else{
						zoomingIn = true;
					}
					FEMasterScript.PlaySound(swipeAudioClip);
				}else{
					if (zoomingIn)
					{
						if (pinch > 0)
						{
							FEMasterScript.PlaySound(swipeAudioClip);
							zoomingIn = false;
						}
					}else{
						if (pinch < 0)
						{
							FEMasterScript.PlaySound(swipeAudioClip);
							zoomingIn = true;
						}
					}
				}
			}
		}else{
			firstPinch = true;
			lastdist = 0.0f;
		}
		
		BoardPositionX += (BoardTargetX - BoardPositionX) * (Speed * dt);
		Board.transform.localPosition = new Vector3(BoardPositionX, 0, z);
	       
		WaxPositionX += (WaxTargetX - WaxPositionX) * (Speed * dt);
		
		// Spin scales with zoom: z -1 gives 0.7 and z 3 gives 1.9.
		float r = 1.0f + z * 0.3f;
		Quaternion quat;
		quat = Quaternion.Euler(-velY*r*dt, velX*r*dt, velZ*r*dt);
		// Premultiplying applies the spin about world axes.
		BoardRotate = quat * BoardRotate;
		
		Board.transform.rotation = BoardRotate;
		// Damps the spin by 5% per call, so it fades once touches stop.
		velX *= 0.95f;
		velY *= 0.95f;
		
		Board.renderer.material.mainTexture = BoardTexture;

		// The board and stick show only within plus or minus 4, so slides from or to -6 hide them
		// at the ends.
		if (BoardPositionX < -4.0f ||  BoardPositionX > 4.0f)
		{
			Board.active = false;
			WaxStick.enabled = false;

		}else{
			Board.active = true;
			WaxStick.enabled = true;
		}


		bool complete = false;

		if (Board.active == false)
		{
			complete = true;
		}

		return complete;
	}

	/// <summary>
	/// Resets five bars, then shows BACK sliding in from -2 and NEXT parked at 2, whose target is
	/// set when the timer expires.
	/// </summary>
	private void InitAssets()
	{
		for (int i = 0 ; i < 5 ; i ++)
		{
			AssetMgr.SetBarActive(i, false);
			AssetMgr.SetBarWidth(i, 244);
			AssetMgr.SetBarSinOffset(i, i);
		}

		int num = 0;
		AssetMgr.SetBarActive(num, true);
		AssetMgr.SetBarPosition(num, -2.0f,-0.4f);
		AssetMgr.SetBarTargetPosition(num, -0.65f,-0.45f);
		AssetMgr.SetFont(num, 2);
		AssetMgr.SetRotation(num, Vector3.zero);
		AssetMgr.SetGuiTexture(num, 1);
		AssetMgr.SetColour(num, Color.black);
		AssetMgr.SetMargin(num, 120);

		AssetMgr.SetBarText(num, Language.Translate("BACK"));
		
		AssetMgr.SetBarWidth(num, 200);
		AssetMgr.Start_Coroutine(num);
	
		num ++;
		AssetMgr.SetBarActive(num, true);
		AssetMgr.SetBarPosition(num, 2.0f,-0.4f);
		AssetMgr.SetFont(num, 2);
		AssetMgr.SetRotation(num, Vector3.zero);
		AssetMgr.SetGuiTexture(num, 1);
		AssetMgr.SetColour(num, Color.black);
		AssetMgr.SetMargin(num, 30);
		
		AssetMgr.SetBarText(num, Language.Translate("NEXT"));
		
		AssetMgr.SetBarWidth(num, 200);
		AssetMgr.Start_Coroutine(num);
	

		AssetMgr.SetLogoActive(true);
		AssetMgr.SetLogoSize(100,80);
		AssetMgr.SetLogoPosition(-1f,0.35f);
		AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
	}

	/// <summary>
	/// Returns all five bars to their start positions and slides the logo back to -1.
	/// </summary>
	private void FadeOffAssets()
	{
		for (int i = 0 ; i < 5 ; i ++)
		{
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}
		AssetMgr.SetLogoTargetPosition(-1f, 0.35f);
	}
}
