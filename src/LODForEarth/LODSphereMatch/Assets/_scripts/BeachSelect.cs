/*
 * Runs a menu screen where a rotatable Earth is used to pick a surf spot, then asks for a play
 * type. FadeOn resets state, turns the Earth toward the beach stored in "NextBeach", lays out
 * eight bars through AssetMgr and creates the spots. Kick advances the screen by one step: it
 * reads the selected spot, moves bars, applies pinch zoom, slides and spins the Earth, and returns
 * true once the Earth is off screen or FUpdate reports a fresh gamepad B press. Touch adds spin
 * velocity and Tap resolves taps; FUpdate turns gamepad input into BarToSelect plus a simulated
 * tap, which Tap consumes.
 */
using UnityEngine;


using System.Collections.Generic;


public class BeachSelect : ControllableMenu
{
/// <summary>
/// Easing rate for Kick: each step PositionX covers Speed * smoothDeltaTime of the gap to TargetX,
/// e.g. about 0.083 of it at 1/60 s.
/// </summary>
const float Speed = 5;
float TargetX = 0;
float PositionX = -10;

public Texture2D backgroundTexture;
/// <summary>
/// Last touch position; Touch uses it to get drag deltas and Tap resets it on a single tap.
/// </summary>
float FirstX;
float FirstY;
/// <summary>
/// Spin rates in degrees per second that Kick turns into a rotation and decays by 0.95 each step.
/// </summary>
float velX;
float velY;
float velZ;


// fade control
bool FadeOffCalled = false;
float SelectedTime = 0;

/// <summary>
/// Set by Touch; while it is true, Kick does not advance SelectedTime.
/// </summary>
public bool SwipeRotate = false;

/// <summary>
/// -1 means no spot; otherwise Kick takes the value from EarthScript.Kick, and FadeOff saves it
/// through GS.
/// </summary>
int LocationSelected = -1;
// controls
public int SelectBar = 0;
/// <summary>
/// Set by InitAssets to 3; BeachBar + 1 is the white bar below it.
/// </summary>
public int BeachBar = 0;
/// <summary>
/// True once the play-type choice is shown; Kick then stops the spin and leaves the "Ride It" bar
/// alone.
/// </summary>
public bool AskPlay = false;


public AssetControlMgr AssetMgr;



public GameObject Earth;
public Earth EarthScript;
public Camera WorldCam;
public LayerMask Mask;


/// <summary>
/// Taken in Start before any turn is applied; the Earth's rotation is EarthRotate applied on top of
/// this.
/// </summary>
public Quaternion NeutralEarthRotation;
public Quaternion EarthRotate;
Quaternion Want;

public FEMaster FEMasterScript;

/// <summary>
/// Earth depth, changed by pinching, clamped to -0.3..3 and reset to 1 by FadeOn.
/// </summary>
float z;
/// <summary>
/// Zero means no pinch baseline yet, so the first pinch step gives a change of 0.
/// </summary>
float lastdist = 0;


public float Multiplier;
public float SphereCollisionRadius = 2f;

public GameSave GS;

public AudioClip selectAudioClip;
public AudioClip swipeAudioClip;
public AudioClip santaAudioClip;
/// <summary>
/// firstPinch and zoomingIn let the swipe sound play on the first large pinch move and again only
/// when its direction reverses.
/// </summary>
bool firstPinch = true;

bool swipePlayed = false;

bool zoomingIn;

/// <summary>
/// Net count of times the yaw crosses 180 degrees; ±3 triggers the "santa" event in Kick.
/// </summary>
int rotationCounter = 0;

/// <summary>
/// 0 while the stick spins the Earth, 1 once AskPlayType shows the play-type bars.
/// </summary>
int currentState;

// Use this for initialization
void Start ()
{

// Hidden until FadeOn shows it.
Earth.SetActiveRecursively(false);

NeutralEarthRotation = Earth.transform.rotation;

LocationSelected = -1;


PositionX = Mathfx.ScreenX(-9);

Earth.transform.localPosition = new Vector3(PositionX , 0,0);

// If the field is unassigned, an object tagged "FEMaster" must exist, or GetComponent is called on
// null.
if (!FEMasterScript)
	{
	GameObject go = GameObject.FindWithTag("FEMaster");
	FEMasterScript = (FEMaster)go.GetComponent(typeof(FEMaster));
	}


FInit();
}

// Update is called once per frame
void Update ()
{



}

public int Tap(float x, float y,bool doubleclick)
{
int result = -1;

	// A bar chosen by gamepad in FUpdate takes the place of a hit test and is cleared so it counts
	// only once.
	if(BarToSelect.HasValue == true)
		{
		result = BarToSelect.Value;
		BarToSelect = null;
		}
	else
		{
			result = AssetMgr.CheckButtons(x,y);
		}


if (doubleclick == false)
	{
	FirstX = x;
	FirstY = y;
	swipePlayed = false;
	

	// With a non-zero "GameType", pressing bar 1 ("Ride It") opens the play-type choice instead of
	// returning 1.
	if(PlayerPrefs.GetInt("GameType", 0) != 0 && result == 1)
		{
		AskPlayType();
		result = -1;
		}
	}
else
	{
	// A double tap that hits the unlocked Earth is reported as bar 1, the same as "Ride It".
	if (EarthScript.IsLocked == false)
		{

		bool hit = EarthScript.TapTest(x,y);

		if (hit == true)
			{
			
			return 1;
			}
			
		}
	}


return result;
}

public void Touch(float x, float y)
{
// Horizontal drag since the last call, scaled; e.g. Multiplier 100 and a drag of 0.1 give speedX
// 10, so velX rises by 1.5.
float speedX = (FirstX-x) * Multiplier;

	FirstX = x;

	velX += speedX * 0.15f;


	float speedY = (FirstY - y) * Multiplier;

	FirstY = y;

	velY += speedY * 0.15f;

	
	// Cancels the vertical part, so touch only spins the Earth about its yaw.
	velY = 0;

	
	// The swipe sound plays once per touch; swipePlayed is reset on the next single tap.
	if ((Mathf.Abs(speedX) + Mathf.Abs(speedY)) > 50)
		{
		if (swipePlayed == false)
			{
			swipePlayed = true;
			FEMasterScript.PlaySound(swipeAudioClip);
			}
		
		
		}
	
	SwipeRotate = true;

}

public void FadeOn()
{
Earth.active = true;

FadeOffCalled = false;

// Starts the Earth off to the left; Kick eases it toward TargetX 0.
PositionX = Mathfx.ScreenX(-7.9f);
TargetX = 0;
LocationSelected = -1;

velX = 0;
velY = 0;
velZ = 0;

AskPlay = false;
EarthScript.TimeSelecting(AskPlay);


Earth.SetActiveRecursively(true);

Earth.transform.localPosition = new Vector3(PositionX , 0,0);


// Default yaw, kept for any beach name not listed below.
float wantRotation = 150;


string beach = PlayerPrefs.GetString("NextBeach", "Burleigh Heads");


if (string.Compare(beach, "Puerto Escondido") == 0)
	{
	wantRotation = -90;
	}

if (string.Compare(beach, "Jeffreys Bay") == 0)
	{
	wantRotation = 20;
	}
	
if (string.Compare(beach, "Fernando De Noronha") == 0)
	{
	wantRotation = -40f;
	}
	
if (string.Compare(beach, "Isla Ensenada") == 0)
	{
	wantRotation = -60;
	}
	
if (string.Compare(beach, "Burleigh Heads") == 0)
	{
	wantRotation = 150;
	}
	
if (string.Compare(beach, "Uluwatu, Bali") == 0)
	{
	wantRotation = 120;
	}
	
if (string.Compare(beach, "Hossegor") == 0)
	{
	wantRotation = 0;
	}
	
if (string.Compare(beach, "Mundaka") == 0)
	{
	wantRotation = -5f;
	}
	
if (string.Compare(beach, "Tamarindo") == 0)
	{
	wantRotation = -80;
	}
	
if (string.Compare(beach, "Teahupoo") == 0)
	{
	wantRotation = -150;
	}
	
if (string.Compare(beach, "Ribeira Ilhas") == 0)
	{
	wantRotation = -10;
	}
	
if (string.Compare(beach, "Pipeline Masters") == 0)
	{
	wantRotation = -160;
	}
	
if (string.Compare(beach, "Mavericks") == 0)
	{
	wantRotation = -106;
	}
	
if (string.Compare(beach, "Lower Trestles") == 0)
	{
	wantRotation = -100;
	}
	
if (string.Compare(beach, "Snapper Rocks") == 0)
	{
	wantRotation = 160;
	}
	
if (string.Compare(beach, "Cloud Break") == 0)
	{
	wantRotation = 170;
	}
	
if (string.Compare(beach, "Huntington Beach") == 0)
	{
	wantRotation = -104;
	}


// Fixed -22.5 degree pitch with the beach's yaw; Kick spins from this starting turn.
EarthRotate = Quaternion.Euler(-22.5f,wantRotation,0);

InitAssets();

z = 1;

AssetMgr.SetBackground(2);

rotationCounter = 0;

// Called after InitAssets because BecameActive reads BarComponent[0] and [1].
BecameActive();
}

public void FadeOff()
{
FadeOffCalled = true;
// Slides the Earth right; Kick reports finished once it passes ScreenX(8).
TargetX = Mathfx.ScreenX(9);
FadeOffAssets();


// Only a real selection is saved; -1 leaves GS unchanged.
if (LocationSelected != -1)
	{
	GS.SetSelectedBeach( LocationSelected );
	}

Earth.active = false;

BecameInactive();
}

public bool Kick()
{

// EarthScript.Kick gets false once bar 0 has reached its target and true before that.
if (AssetMgr.IsBarAtTarget(0))
	{
	LocationSelected = EarthScript.Kick(false);
	}
else
	{
	LocationSelected = EarthScript.Kick(true);
	}
	
	if (AskPlay == false)
		{
		// A locked spot moves "Ride It" off to x 2.7; otherwise it comes in to 0.6.
		if (EarthScript.IsLocked)
			{
			AssetMgr.SetBarTargetPosition(1,2.7f,-0.40f,true);
			}
		else
			{
			AssetMgr.SetBarTargetPosition(1,0.6f,-0.40f,false);
			}
		}
	else
		{
		velX = 0;
		velY = 0;
		velZ = 0;
		
		}
	
	
// A positive change means the fingers moved closer; e.g. lastdist 200 and dist 180 give change 20
// and z rises by 0.2.
if (FEMasterScript.Pinching() == true)
	{
	float dist = FEMasterScript.GetPinchDistance();
	if (lastdist == 0) lastdist = dist;
	float change = lastdist - dist;

	lastdist = dist;

	z += change * 0.01f;

	z = Mathf.Clamp(z,-0.3f,3);

	// Only moves over 10 per step count for the sound logic, which plays only on the first such
	// move or a reversal.
	if(Mathf.Abs(change) > 10)
		{
		if (firstPinch == true)
			{
			firstPinch = false;
			if (change > 0)
				{
				zoomingIn = false;
				}
			else
				{
				zoomingIn = true;
				}
				
			FEMasterScript.PlaySound(swipeAudioClip);
			}
		else 
			{
			if (zoomingIn)
				{
				if (change > 0)
					{
					FEMasterScript.PlaySound(swipeAudioClip);
					zoomingIn = false;
					}
				}
			else
				{
				if (change < 0)
					{
					FEMasterScript.PlaySound(swipeAudioClip);
					zoomingIn = true;
					}
				}
			}
		}
	}
else
	{
	// Ending a pinch clears the baseline so the next pinch does not jump.
	firstPinch = true;
	lastdist = 0;
	}

PositionX += (TargetX - PositionX) * (Speed * Time.smoothDeltaTime);

Earth.transform.localPosition = new Vector3(PositionX , 0,z);

float currentY = EarthRotate.eulerAngles.y;

// Spins faster when farther away: z 1 gives 1.3 and z 3 gives 1.9.
float zmulti = 1 + z * 0.3f;

Quaternion rotate = Quaternion.Euler(
-velY * zmulti * Time.deltaTime,
velX * zmulti * Time.deltaTime,
velZ * zmulti * Time.deltaTime);

EarthRotate = rotate * EarthRotate;	

float nowY = EarthRotate.eulerAngles.y;

// Counts yaw wrapping across 180 in one direction as +1 and the other as -1; three net turns set
// the "santa" preference, play its clip and reset the count.
if (velX < 0 && currentY < 180 && nowY > 180)
	{
	rotationCounter++;
	}
	
if (velX > 0 && currentY > 180 && nowY < 180)
	{
	rotationCounter--;
	}
	
if (Mathf.Abs(rotationCounter) >= 3)
	{
	PlayerPrefs.SetInt("santa", 1);
	FEMasterScript.PlaySoundNow(santaAudioClip);
	
	rotationCounter = 0;
	FEMasterScript.Crystal_Santa();
	}


if (SwipeRotate == false)
	{
	if (LocationSelected != -1)
		{
		if (FadeOffCalled == false)
			{
			SelectedTime += Time.deltaTime * 0.2f;
			}
		}
	}
	
Earth.transform.rotation = EarthRotate * NeutralEarthRotation;	



// Inertia: after 20 steps about 36% of the spin rate is left. velZ is not decayed here.
velX *= 0.95f;
velY *= 0.95f;

bool finished = false;

	if (PositionX < Mathfx.ScreenX(-8) || PositionX > Mathfx.ScreenX(8))
		{
		Earth.SetActiveRecursively(false);
		finished = true;
		}



	// FUpdate is true on a fresh gamepad B press, which also ends the screen.
	bool result = FUpdate();
	
	return (result || finished);
}

int CheckForSpots(float x, float y)
{

// x and y are centred coordinates, e.g. (0,0) maps to the middle pixel of the screen.
Vector3 pos = new Vector3((x+0.5f)*Screen.width,(y+0.5f)*Screen.height,0.0f);

Ray ray = WorldCam.camera.ScreenPointToRay(pos);
Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);

	RaycastHit[] hits;
	
	hits = Physics.RaycastAll(ray, 10, Mask.value);

int result = -1;

Vector3 whereTouched = new Vector3(0,0,0);

// The nearest of all hits within 10 units wins; with no hit whereTouched stays at the origin and
// is still checked.
float dist = 100000000;

	if (hits.Length != 0)
		{
		for(int a=0; a<hits.Length; a++)
			{
			if(dist > hits[a].distance)
				{
				dist = hits[a].distance;
				whereTouched = hits[a].point;
				}
			}
		}
		
result = EarthScript.CheckSpotCollision(whereTouched,SphereCollisionRadius);
		
return result;
}



void InitAssets()
{

// Clears bars 0..4; bars 5..7 are set up again below.
for(int a=0; a<5; a++)
	{
	AssetMgr.SetBarActive(a,false);	
	}

// The order here fixes the bar indices used by number elsewhere: 0 Back, 1 Ride It, 2 title, 3 and
// 4 beach bars, 5 Free Play, 6 Timed Play, 7 Select.
int bar = 0;


// back to main menu
AssetMgr.SetBarActive(bar, true);

AssetMgr.SetBarPosition(bar, -2,-0.4f);
AssetMgr.SetBarTargetPosition(bar,-0.8f,-0.4f);
AssetMgr.SetFont(bar, 1);	
AssetMgr.SetRotation(bar,Vector3.zero);
AssetMgr.SetGuiTexture(bar, 1);
AssetMgr.SetColour(bar,Color.white);
AssetMgr.SetMargin(bar,120);
AssetMgr.SetBarText(bar,Language.Translate("Back"));	
AssetMgr.SetBarWidth(bar,256);

AssetMgr.Start_Coroutine(bar);
AssetMgr.SetTextOffset(bar,5);


AssetMgr.SetBarColour(bar, Color.black);


bar++;

AssetMgr.SetBarActive(bar, true);

AssetMgr.SetBarPosition(bar, 2.0f,-0.4f);
AssetMgr.SetBarTargetPosition(bar,0.6f,-0.4f);
AssetMgr.SetFont(bar, 1);	
AssetMgr.SetRotation(bar,Vector3.zero);
AssetMgr.SetGuiTexture(bar, 1);
AssetMgr.SetColour(bar,Color.white);
AssetMgr.SetMargin(bar,140);
AssetMgr.SetBarText(bar,Language.Translate("Ride It"));	
AssetMgr.SetBarWidth(bar,256);
AssetMgr.SetTextOffset(bar,-3);
AssetMgr.SetBarColour(bar, Color.black);

AssetMgr.Start_Coroutine(bar);

bar++;

AssetMgr.SetBarActive(bar, true);

AssetMgr.SetBarPosition(bar, 2,0.4f);
AssetMgr.SetBarTargetPosition(bar,0.54f,0.4f);
AssetMgr.SetFont(bar, 2);	
AssetMgr.SetRotation(bar,Vector3.zero);
AssetMgr.SetGuiTexture(bar, 1);
AssetMgr.SetColour(bar,Color.white);
AssetMgr.SetMargin(bar,120);
AssetMgr.SetBarText(bar,Language.Translate("Choose Your Surf"));	
AssetMgr.SetBarWidth(bar,256);
AssetMgr.Start_Coroutine(bar);
AssetMgr.SetTextOffset(bar,-6.3f);
AssetMgr.SetBarColour(bar, Color.black);
AssetMgr.SetAlignment(bar,1);
AssetMgr.SetZ(bar,0.3f);


bar++;
BeachBar = bar;

AssetMgr.SetBarActive(bar, true);

AssetMgr.SetBarPosition(bar, 2,0.4f);
AssetMgr.SetBarTargetPosition(bar,2.57f,0);
AssetMgr.SetFont(bar, 3);
AssetMgr.SetRotation(bar,Vector3.zero);
AssetMgr.SetGuiTexture(bar, 1);
AssetMgr.SetColour(bar,Color.black);
AssetMgr.SetMargin(bar,120);
// Beach bars start with empty text.
AssetMgr.SetBarText(bar, string.Empty);	
AssetMgr.SetBarWidth(bar,256);
AssetMgr.Start_Coroutine(bar);
AssetMgr.SetTextOffset(bar,2.7f);
AssetMgr.SetBarColour(bar, Color.yellow);
AssetMgr.SetAlignment(bar,2);
AssetMgr.SetBarHeight(bar,0.8f);
AssetMgr.SetZ(bar,0.2f);

bar++;


AssetMgr.SetBarActive(bar, true);

AssetMgr.SetBarPosition(bar, 2,0.4f);
AssetMgr.SetBarTargetPosition(bar,2.57f,-0.08f);
AssetMgr.SetFont(bar, 3);
AssetMgr.SetRotation(bar,Vector3.zero);
AssetMgr.SetGuiTexture(bar, 1);
AssetMgr.SetColour(bar,Color.black);
AssetMgr.SetMargin(bar,120);
AssetMgr.SetBarText(bar, string.Empty);	
AssetMgr.SetBarWidth(bar,156);
AssetMgr.Start_Coroutine(bar);
AssetMgr.SetTextOffset(bar,2.7f);
AssetMgr.SetBarColour(bar, Color.white);
AssetMgr.SetAlignment(bar,2);
AssetMgr.SetBarHeight(bar,0.8f);
AssetMgr.SetZ(bar,0.1f);
AssetMgr.updateBarFont(bar);


bar++;

SelectBar = bar;

AssetMgr.SetBarActive(bar, true);

AssetMgr.SetBarPosition(bar, -2,0);
AssetMgr.SetBarTargetPosition(bar,-2,0);
AssetMgr.SetFont(bar, 1);	
AssetMgr.SetRotation(bar,Vector3.zero);
AssetMgr.SetGuiTexture(bar, 1);
AssetMgr.SetColour(bar,Color.black);
AssetMgr.SetMargin(bar,120);
AssetMgr.SetBarText(bar,Language.Translate("Free Play"));	
AssetMgr.SetBarWidth(bar,220);

AssetMgr.Start_Coroutine(bar);
AssetMgr.SetTextOffset(bar,0);


AssetMgr.SetBarColour(bar, Color.white);
AssetMgr.SetAlignment(bar,9);
AssetMgr.SetBarHeight(bar,1);
AssetMgr.SetZ(bar,0.2f);

bar++;



AssetMgr.SetBarActive(bar, true);

AssetMgr.SetBarPosition(bar, 2,0);
AssetMgr.SetBarTargetPosition(bar,2,0);
AssetMgr.SetFont(bar, 1);	
AssetMgr.SetRotation(bar,Vector3.zero);
AssetMgr.SetGuiTexture(bar, 1);
AssetMgr.SetColour(bar,Color.black);
AssetMgr.SetMargin(bar,120);
AssetMgr.SetBarText(bar,Language.Translate("Timed Play"));	
AssetMgr.SetBarWidth(bar,220);

AssetMgr.Start_Coroutine(bar);
AssetMgr.SetTextOffset(bar,0);


AssetMgr.SetBarColour(bar, Color.white);
AssetMgr.SetAlignment(bar,0);
AssetMgr.SetBarHeight(bar,1);
AssetMgr.SetZ(bar,0.1f);

bar++;


AssetMgr.SetBarActive(bar, true);


AssetMgr.SetBarPosition(bar, 2,-0.4f);
// "Select" stays off screen at x 2; AskPlayType moves it in only when a gamepad is connected.
AssetMgr.SetBarTargetPosition(bar,2,-0.4f,true);
AssetMgr.SetFont(bar, 1);	
AssetMgr.SetRotation(bar,Vector3.zero);
AssetMgr.SetGuiTexture(bar, 1);
AssetMgr.SetColour(bar,Color.white);
AssetMgr.SetMargin(bar,30);
AssetMgr.SetBarText(bar,Language.Translate("Select"));	
AssetMgr.SetBarWidth(bar,256);
AssetMgr.SetTextOffset(bar,-3);
AssetMgr.SetBarColour(bar, Color.black);


AssetMgr.Start_Coroutine(bar);


bar++;

AssetMgr.SetLogoActive(true);
AssetMgr.SetLogoSize(100,80);
AssetMgr.SetLogoPosition(-1,0.35f);
AssetMgr.SetLogoTargetPosition(-0.4f,0.35f);


// Spots are placed against the neutral rotation, the same base Kick turns from.
EarthScript.CreateSpots(NeutralEarthRotation);




// GameType 1 turns on surf spot mode; any other value turns it off.
if (PlayerPrefs.GetInt("GameType", 0) == 1)
	{
	EarthScript.SetSurfSpotsMode(true);
	}
else
	{
	EarthScript.SetSurfSpotsMode(false);
	}

}

void AskPlayType()
{

// Guard so repeated taps do not move the bars again.
if (AskPlay == false)
	{
	
	AskPlay = true;
	
	// Puts "Free Play" and "Timed Play" either side of centre.
	AssetMgr.SetBarTargetPosition(SelectBar,-0.32f,0);
	AssetMgr.SetBarTargetPosition(SelectBar+1,0.32f,0);
	
	AssetMgr.SetBarTargetPosition(BeachBar,2.57f,0);
	AssetMgr.SetBarTargetPosition(BeachBar+1,2.57f,-0.08f);
	if(GamePadController.Instance.CurrentDevice != null)
		{
		AssetMgr.SetBarTargetPosition(7,0.6f,-0.4f,false);
		}
	
	AssetMgr.SetBarTargetPosition(1,2.7f,-0.40f,true);
	
	EarthScript.TimeSelecting(AskPlay);
	
	// Bar 5 starts selected, matching SelectedBarIndex 0 in Bars.
	BarControl barControl = AssetMgr.BarComponent[5].GetComponent(typeof(BarControl)) as BarControl;
	barControl.Select();
	
	// Switches FUpdate from spinning the Earth to moving between bars.
	currentState = 1;
	
	}


}




void FadeOffAssets()
{
// Sends bars 0..8 back to their start positions and stops their coroutines.
for(int a=0; a<9; a++)
	{
	AssetMgr.UseStartPosition(a);
	AssetMgr.Stop_Coroutine(a);	
	}

AssetMgr.SetBarTargetPosition(3,2.57f,-0.08f);
AssetMgr.SetBarTargetPosition(4,2.57f,-0.08f);

AssetMgr.SetLogoTargetPosition(-1,0.35f);

EarthScript.DeleteSpots();
}

protected override void FInit()
{
	// The bars the stick moves between once currentState is 1.
	Bars = new List<int>(new int[] {5, 6 });
	// The new-press tests in FUpdate need LastButtonState false, so seeding true blocks A and B
	// until that state is updated to false.
	LastButtonState = new Dictionary<GamePadButton, bool>{{GamePadButton.Button_A, true}, {GamePadButton.Button_B, true}};
}

protected override void BecameActive()
{
	Debug.Log("Became Active");
	base.BecameActive();
	base.FBeforeUpdate();
	base.FUpdate();
	
	// Each activation starts in Earth-spinning mode with the first play-type bar as the selection.
	currentState = 0;
	SelectedBarIndex = 0;
	
	// Shows B beside "Back" and A beside "Ride It" for gamepad users.
	if(ControllerType == ControllerType.GamePad)
	{
		BarControl barControl = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
		barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
		
		barControl = AssetMgr.BarComponent[1].GetComponent(typeof(BarControl)) as BarControl;
		barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
	}
}

protected override bool FUpdate()
{
	base.FBeforeUpdate();
	if(ControllerType == ControllerType.GamePad)
	{
		if(currentState == 1)
		{
			BarControl barControl = AssetMgr.BarComponent[7].GetComponent(typeof(BarControl)) as BarControl;
			barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
			
			// At most one bar change every 0.2 s while the stick is held.
			if(Time.time - LastChangeTime > 0.2f)
			{
				if(GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x < -0.5f)
				{
					barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					barControl.Unselect();
					barControl.DisableControllerButton();
					
					// Left on the stick steps forward and wraps, and the loop skips bars that are
					// not active.
					SelectedBarIndex = (SelectedBarIndex + 1) % Bars.Count;
					barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					
					while(!AssetMgr.BarComponent[Bars[SelectedBarIndex]].active)
					{
						SelectedBarIndex = (SelectedBarIndex + 1) % Bars.Count;
						barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					}
					barControl.Select();
					GamePadController.Instance.DebugText = "Selected:" + barControl.GetText();
					
					LastChangeTime = Time.time;
				}
			}
			
			if(Time.time - LastChangeTime > 0.2f)
			{
				if(GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x > 0.5f)
				{
					barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					barControl.Unselect();
					barControl.DisableControllerButton();
					
					// Right steps backward; from index 0 it wraps to Bars.Count - 1, which is 1
					// here.
					SelectedBarIndex = (SelectedBarIndex - 1) < 0 ? Bars.Count-1 : SelectedBarIndex-1;
					barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					
					while(!AssetMgr.BarComponent[Bars[SelectedBarIndex]].active)
					{
						SelectedBarIndex = (SelectedBarIndex - 1) < 0 ? Bars.Count-1 : SelectedBarIndex-1;
						barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					}
					barControl.Select();
					GamePadController.Instance.DebugText = "Selected:" + barControl.GetText();
					
					LastChangeTime = Time.time;
				}
			}
			
			// A fresh A press picks the highlighted bar by setting BarToSelect and simulating a
			// tap, which Tap then returns.
			if(GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
			{
				BarToSelect = Bars[SelectedBarIndex];
				FEMasterScript.SimulateTap();
			}
		}
		else
		{
			Vector2 analogAxis = GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick);
        	// The stick sets the spin directly, 20 degrees per second at full tilt; unlike Touch,
        	// it keeps the vertical part.
        	velX = analogAxis.x * 20;
        	velY = analogAxis.y * 20;
			
			// A counts as "Ride It" (bar 1) only while the Earth is unlocked.
			if(GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A] && !EarthScript.IsLocked)
			{
				BarToSelect = 1;
				FEMasterScript.SimulateTap();
			}
			
		}
		
		if(GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
		{
			// B acts as "Back" (bar 0) in either state.
			BarToSelect = 0;
			FEMasterScript.SimulateTap();
		}
	
		// Read before base.FUpdate, so it reflects the button state checked above.
		bool result = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B];
		
		base.FUpdate();
		return result;
	}
	return false;
}

protected override void BecameInactive()
{
	
}
}
