/*
 * A scrolling menu of trick icons that slides on and off screen and shows one trick's details on
 * request. SlideOn subscribes to the touch messages and builds one icon per trick allowed by the
 * stored MaxEnergy. Every frame, Update lays the icons out from CurrentX, which eases toward
 * WantX. Touch drags and the SelectNext and SelectPrevious gamepad calls move WantX. A double tap
 * or ShowSelectedTrick moves one icon aside and shows its info, and BackPressed or GamePadBack
 * closes that view first. SlideOff unsubscribes and destroys the icons. All animation uses
 * TimeManager.realDeltaTime, so it runs while game time is frozen.
 */
using UnityEngine;

public class TricksMenu : MonoBehaviour 
{
	//Amount to offset each icon
	public float				IconXOffset = 0;
	
	//Current X & Want X to emulate a sliding effect
	public float				WantX = 0;
	public float				CurrentX = 0;

	//Array of all GenIcons or added stuff
	public GameObject[]			GenIcons = new GameObject[21];
	
	//Needed to know which icon it is, like an index
	public int[]				GenIndex = new int[21];
	
	//Array to store all coords for each icon initiated
	public Vector2[]			Coords = new Vector2[21];
	/// <summary>
	/// Trick indices in display order, filled by InitIcons; only the first tricksdone entries are
	/// valid.
	/// </summary>
	public int[]				TricksList = new int [21];
	
	//GUI text to display in new trick info
	public TextMesh				NewTrickText;
	
	//Array of positions of joypad textures
	public GUITexture			LBack;
	public GUITexture			RBack;
	public GUITexture			LArrow;
	public GUITexture			RArrow;
		
	//Info show of tricks
	public GameObject			TrickInfo;
	
	//Array of resources to go in other array for joypad positions
	public Texture[]			JoyImages;
	
	/// <summary>
	/// Scroll bounds for WantX, recomputed in InitIcons from the number of icons.
	/// </summary>
	public float				MinX = 0;
	public float				MaxX = 0;

	private UI				ui;
	
	/// <summary>
	/// Icon edge in pixels: 128 times the whole number of 480-pixel steps in the screen height.
	/// </summary>
	private int					IconSize;
	
	public GameObject			IconPrefab;
	
	/// <summary>
	/// Last touch position, so each TouchHeld adds only the movement since the previous event.
	/// </summary>
	private Vector2				FirstTouch;
	
	/// <summary>
	/// While true, drag and double tap are ignored, ViewIcon indexes the shown icon and
	/// ViewIconSlide eases toward ViewIconSlideWant.
	/// </summary>
	private bool				ViewTrick;
	private int					ViewIcon;
	private Vector3				ViewIconPosition;
	private Vector3				ViewIconWantPosition;
	private bool				IconsActive;
	private float				ViewIconSlide;
	private float				ViewIconSlideWant = 0;
	
	public TrickData			TD;
	/// <summary>
	/// Number of icons built; it bounds every icon loop and the gamepad selection.
	/// </summary>
	public int					tricksdone = 0;
	
	public PauseButton			quitBar;
	public PauseButton			selectBar;
	
	private int					selectedGamePadTrick = 0;
	
	/// <summary>
	/// Position the select bar returns to after a trick view closes; off screen is 10000,10000.
	/// </summary>
	private	Vector3				SelectBarTransform;
	
	private TimeManager 		timeManager;
	//Slide Methods
	//===============

	//Public parameters
	public Vector3 slideOffset = new Vector3( 0.5f, 0.0f, 0.0f );
	private float slideSpeed = 0.25f;
	private Vector3 displayPosition;
	private Vector3 hidePosition;

	//Private vars
	private Transform thisTransform;
	private bool isSliding;
	private float lerpRate;
	private float lerpValue;
	private Vector3 startPos;
	private Vector3 targetPos;

	private void Awake()
	{
		// Both lookups need objects tagged GameManager and UI with these components, or Awake
		// throws.
		GameObject tempGO = GameObject.FindWithTag( "GameManager" );
		timeManager = ( TimeManager )tempGO.GetComponent( typeof( TimeManager ) );
	
		tempGO = GameObject.FindWithTag( "UI" );
		ui = ( UI )tempGO.GetComponent( typeof( UI ) );

			
		NewTrickText.renderer.material.color = Color.black;	
		
		// The scene position is the shown position; the panel starts at the offset hidden position
		// and inactive.
		thisTransform = gameObject.transform;
		displayPosition = thisTransform.position;
		hidePosition = displayPosition + slideOffset;
		thisTransform.position = hidePosition;
		isSliding = false;
			
		gameObject.SetActiveRecursively( false );
		
		Mathfx.SetupMachine();

		IconSize = 128;
		
		// Integer division, e.g. 720 tall gives 1 and 128 pixels, while 960 gives 2 and 256.
		int level = Screen.height / 480;
		IconSize *= level;
		// At exactly 720 lines, both bars and their shadows are enlarged by 1.5 in each dimension.
		if(Screen.height == 720)
		{
			Rect rect = quitBar.barTexture.pixelInset;
			rect.width *= 1.5f;
			rect.height *= 1.5f;
			quitBar.barTexture.pixelInset = rect; 
			
			rect = quitBar.barTextureShadow.pixelInset;
			rect.width *= 1.5f;
			rect.height *= 1.5f;
			quitBar.barTextureShadow.pixelInset = rect;
			
			rect = selectBar.barTexture.pixelInset;
			rect.width *= 1.5f;
			rect.height *= 1.5f;
			selectBar.barTexture.pixelInset = rect; 
			
			rect = selectBar.barTextureShadow.pixelInset;
			rect.width *= 1.5f;
			rect.height *= 1.5f;
			selectBar.barTextureShadow.pixelInset = rect;
			
		}
	
		NewTrickText.renderer.enabled = false;
		}
	
	private void Start ()
	{
	
		Debug.Log("Select Bar Transform: " + selectBar.transform.localPosition);
		SelectBarTransform = new Vector3(0.3f, 0.2f, 0.0f);
		
		
		// Without a controller the select bar is parked far off screen.
		if(GamePadController.Instance.CurrentDevice != null)
		{
			quitBar.SetControllerButtonTexture(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B));
			selectBar.SetControllerButtonTexture(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A));
		}
		else
		{
			selectBar.gameObject.transform.localPosition = new Vector3(10000.0f, 10000.0f, 0);
		}
	}
	
	private void DoubleTouch(TouchInformation ti)
	{
		if( ViewTrick == true)
		{
			return;
		}
		
		// Shifts the touch to screen-centre coordinates, matching Coords as UpdateIcons stores
		// them.
		ti.Position.x -= Screen.width / 2;
		ti.Position.y -= Screen.height / 2;
		
		for(int i=0; i< tricksdone; i++)
		{
			// Coords holds each icon's lower-left corner, so this tests the IconSize square.
			if ( ti.Position.x > Coords[i].x && ti.Position.x < Coords[i].x + IconSize && ti.Position.y > Coords[i].y && ti.Position.y < Coords[i].y + IconSize )
			{
				SelectIcon(i);
				if(Debug.isDebugBuild)
				{
					Debug.Log("DoubleTap "+ ti.Position.x + " , " + ti.Position.y);
				}
			}
		}
	}
	
	private void TouchTap (TouchInformation ti)
	{
		FirstTouch = ti.Position;
	}
	
	private void TouchHeld (TouchInformation ti)
	{
		if(ViewTrick == true)
		{
			return;
		}
		
		Vector2 delta = ti.Position - FirstTouch;
		// WantX is clamped here; CurrentX follows it smoothly in Update.
		WantX += delta.x;
		WantX = Mathf.Clamp(WantX, MinX, MaxX);
		
		FirstTouch = ti.Position;
		
	}
	
	private void TouchRelease (TouchInformation ti)
	{
	}
	
	private void Update()
	{
		if ( isSliding )
		{
			// Slides on unscaled time so the menu moves even when timeScale is 0.
			lerpValue += lerpRate * timeManager.realDeltaTime;
			if( lerpValue >= 1.0f )
			{
				lerpValue = 1.0f;
				isSliding = false;
				
				// Reaching the hidden position deactivates the whole panel.
				if ( targetPos == hidePosition )
				{
					gameObject.SetActiveRecursively( false );
				}
			}

			thisTransform.position = Vector3.Lerp( startPos, targetPos, lerpValue );
		}
		
		UpdateIcons();
		// Eases 5 times real delta per frame toward WantX.
		CurrentX = Mathf.Lerp(CurrentX, WantX, timeManager.realDeltaTime * 5);
		// Trick info sits at 0 when ViewIconSlide is 1 and at -1 when it is 0.
		TrickInfo.transform.localPosition = new Vector3(0, -( 1.0f - ViewIconSlide ), 0);
	}

	/// <summary>
	/// The touch listeners must be removed by SlideOff with the same names, or they stay
	/// subscribed.
	/// </summary>
	public void SlideOn( float time)
	{
		Messenger<TouchInformation>.AddListener("TouchTap", new Callback<TouchInformation>(TouchTap));
		Messenger<TouchInformation>.AddListener("TouchHeld", new Callback<TouchInformation>(TouchHeld));
		Messenger<TouchInformation>.AddListener("TouchRelease", new Callback<TouchInformation>(TouchRelease));
		Messenger<TouchInformation>.AddListener("DoubleTouch", new Callback<TouchInformation>(DoubleTouch));
	
		startPos = thisTransform.position;
		targetPos = displayPosition;
		lerpRate = 1.0f / time;
		lerpValue = 0.0f;
		isSliding = true;
		gameObject.SetActiveRecursively( true );
		
		// Spacing is the icon size plus 10 percent, e.g. 128 gives 140.8.
		IconXOffset = IconSize + 0.1f * IconSize;
		ViewIcon = -1;
		ViewTrick = false;
		ViewIconSlide = 1.0f;
		ViewIconSlideWant = 0.0f;
		
		InitIcons();
	}
	
	public void SlideOff( float time)
	{

		Messenger<TouchInformation>.RemoveListener("TouchTap", new Callback<TouchInformation>(TouchTap));
		Messenger<TouchInformation>.RemoveListener("TouchHeld", new Callback<TouchInformation>(TouchHeld));
		Messenger<TouchInformation>.RemoveListener("TouchRelease", new Callback<TouchInformation>(TouchRelease));
		Messenger<TouchInformation>.RemoveListener("DoubleTouch", new Callback<TouchInformation>(DoubleTouch));
	
		startPos = thisTransform.position;
		targetPos = hidePosition;
		lerpRate = 1.0f / time;
		lerpValue = 0.0f;
		isSliding = true;
		ViewIconSlideWant = 1.0f;
		
		DeleteIcons();
	}
	
	private void InitIcons()
	{
		// Tricks are grouped by energy tier: tier 0 always, and each higher tier only if MaxEnergy
		// reaches it.
		int j = 0;
		float energy = PlayerPrefs.GetFloat("MaxEnergy", 0.0f);
		for(int i=0; i<TD.GetNumTricks(); i++)
		{
			if(TD.Tricks[i].Energy == 0)
			{
				TricksList[j] = i;
				j++;
			}
		}
		if(energy >= 1.0f)
		{
			for(int i=0; i<TD.GetNumTricks(); i++)
			{
				if(TD.Tricks[i].Energy == 1)
				{
					TricksList[j] = i;
					j++;
				}
			}
		}
		if(energy >= 2.0f)
		{
			for(int i=0; i<TD.GetNumTricks(); i++)
			{
				if(TD.Tricks[i].Energy == 2)
				{
					TricksList[j] = i;
					j++;
				}
			}
		}	
		if(energy >= 3.0f)
		{
			for(int i=0; i<TD.GetNumTricks(); i++)
			{
				if(TD.Tricks[i].Energy == 3)
				{
					TricksList[j] = i;
					j++;
				}
			}
		}
		
		tricksdone = j;
		for (int i=0; i < tricksdone; i++)
		{
			GenIcons[i] = Object.Instantiate(IconPrefab, 
								new Vector3 (0, 0, 2), 
								Quaternion.identity) as GameObject;
			GenIcons[i].transform.parent = gameObject.transform;
			GenIcons[i].name = "icon";
		}
		
		
		// Example with 5 icons at 140.8 spacing: MaxX -140.8 and MinX -422.4, so the list scrolls
		// two steps.
		MaxX = -IconXOffset;
		MinX = -( (tricksdone - 3) * IconXOffset) + MaxX;
		CurrentX = WantX = MaxX;
		
		IconsActive = true;
		selectedGamePadTrick = 0;
	}

	private void UpdateIcons()
	{
		if ( IconsActive == false )
		{
			return;
		}
		float curX = CurrentX;
		float PosY = Mathfx.ScreenY(-85);
		
		float TrickPosY = Mathfx.ScreenY(-65);
		
		ViewIconSlide = Mathf.Lerp(ViewIconSlide, ViewIconSlideWant, timeManager.realDeltaTime * 4);
		
		// While a trick is viewed, the row is pushed down by up to ScreenY(200).
		TrickPosY -= ViewIconSlide * Mathfx.ScreenY(200);
		
		if(ViewTrick == true)
		{
			// The viewed icon eases from its slot toward the spot set in SelectIcon.
			ViewIconPosition = Vector3.Lerp(ViewIconPosition, ViewIconWantPosition, timeManager.realDeltaTime * 6);
		}
		
		for (int i=0; i < tricksdone; i++)
		{
			GenIndex[i] = TricksList[i];
			
			UISprite us = (UISprite)GenIcons[i].GetComponent(typeof(UISprite));
			us.SetImage(TD.GetTexturnName(GenIndex[i]));
			us.SetPixelWH(IconSize, IconSize);
			if(ViewTrick == true && ViewIcon == i)
			{
				// Coords is refreshed every frame so hit tests follow the icon's current place.
				Coords[i] = new Vector2(ViewIconPosition.x - IconSize/2, ViewIconPosition.y - IconSize/2);	
				us.SetPos(new Vector3(ViewIconPosition.x, ViewIconPosition.y, 2));
			}
			else
			{
				Coords[i] = new Vector2(curX - IconSize/2, TrickPosY - IconSize/2);	
				us.SetPos(new Vector3(curX, TrickPosY, 2));
			}
			// The gamepad selection is opaque; the rest draw at alpha 0.3.
			if(i==selectedGamePadTrick)
			{
				us.SetColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
			}
			else
			{
				us.SetColor(new Color(0.5f, 0.5f, 0.5f, 0.3f));
			}
			// The offset is truncated, e.g. 140.8 steps by 140.
			curX += (int)IconXOffset;
		}
	}

	/// <summary>
	/// Frees each sprite and GameObject; UpdateIcons stops once IconsActive is false.
	/// </summary>
	private void DeleteIcons()
	{
		for (int i = 0; i < tricksdone; i++)
		{
			UISprite us = (UISprite)GenIcons[i].GetComponent(typeof(UISprite));
			us.RemoveSprite();
			Destroy(GenIcons[i]);
		}
		IconsActive = false;
	}
	
	/// <summary>
	/// Returns true only if not sliding, the quit bar is pressed and no trick is shown; with a
	/// trick shown it closes the view and returns false.
	/// </summary>
	public bool BackPressed()
	{
		if(isSliding == false && quitBar.IsPressed() == true)
		{		
			if(ViewTrick == false)
			{
				return true;
			}
			else
			{
				SelectIconOff();
			}
		}

		return false;
	}
	
	/// <summary>
	/// With a trick shown, closes it, restores the select bar and returns false; otherwise returns
	/// true.
	/// </summary>
	public bool GamePadBack()
	{
		if(ViewTrick == false)
		{
			return true;
		}
		else
		{
			SelectIconOff();
			
			selectBar.gameObject.transform.localPosition = SelectBarTransform;
			
			return false;
		}
	}
	
	private void SelectIconOff()
	{
		ViewIcon = -1;
		ViewTrick = false;
		ViewIconSlideWant = 0;
		NewTrickText.renderer.enabled = false;
	}
	
	private void SelectIcon(int i)
	{
			ViewIcon = i;
			
			ViewTrick = true;
			
			// The view starts at the icon's current centre before easing away.
			ViewIconPosition.x = Coords[i].x + (IconSize / 2);
			ViewIconPosition.y = Coords[i].y + (IconSize / 2);
			
			ViewIconWantPosition = new Vector3(Mathfx.ScreenX(-170), Mathfx.ScreenY(50), 0);
			
			NewTrickText.renderer.enabled = true;
	
			NewTrickText.text = TD.GetInfoString(TricksList[i]);
			
			// Each of GetStick's two results indexes JoyImages for the left and right arrows.
			LArrow.texture = JoyImages[TD.GetStick(0, TricksList[i])];
			RArrow.texture = JoyImages[TD.GetStick(1, TricksList[i])];
			
			ViewIconSlideWant = 1.0f;
	}
	
	public void SelectNext()
	{
		if(ViewTrick == false)
		{
			selectedGamePadTrick++;
		
			// At the last icon the index is held and WantX is left unchanged; an empty list gives
			// 0.
			if(selectedGamePadTrick > tricksdone-1)
			{
				selectedGamePadTrick = Mathf.Max(tricksdone-1, 0);
			}
			else
			{
				WantX -= IconXOffset;
			}
		}
	}
	
	public void SelectPrevious()
	{		
		if(ViewTrick == false)
		{
			selectedGamePadTrick--;
			// At the first icon the index stays 0 and WantX is left unchanged.
			if(selectedGamePadTrick < 0)
			{
				selectedGamePadTrick = 0;
			}
			else
			{
				WantX += IconXOffset;
			}
		}
	}
	
	public void ShowSelectedTrick()
	{
		SelectIcon(selectedGamePadTrick);
		// Hides the select bar while the trick is shown; GamePadBack puts it back.
		selectBar.gameObject.transform.localPosition = new Vector3(10000.0f, 10000.0f, 0);
	}
}
