/*
 * Drives an energy HUD: one of six sector textures is shown for the player's heading, coloured and
 * scaled by an energy value that animates toward its target over one second. A direction dot
 * circles with the heading, and a balance dot follows the input tilt. Awake finds the Player and
 * InputManager by tag before Update reads them. IncrementEnergy and WipeEnergy set a new target
 * and restart the animation from whatever value is on screen.
 */
using UnityEngine;

enum EPlayerDirection
{
	E_PD_TOP,
	E_PD_TOP_LEFT,
	E_PD_TOP_RIGHT,
	E_PD_BOTTOM,
	E_PD_BOTTOM_LEFT,
	E_PD_BOTTOM_RIGHT
}

public class Display : MonoBehaviour
{
	
	// for manual client-side layout
	public GUITexture balanceDot;
	public GUITexture directionDot;
	public GUITexture displayBackground;
	public GUITexture displayForeground;
	public GUITexture energyTop;
	public GUITexture energyTopLeft;
	public GUITexture energyTopRight;
	public GUITexture energyBottom;
	public GUITexture energyBottomLeft;
	public GUITexture energyBottomRight;
	
	private GUITexture currentSector;
	/// <summary>
	/// Target energy, capped at 3 by IncrementEnergy; displayEnergy is the animated value that is
	/// actually drawn.
	/// </summary>
	public float energy;
	private float displayEnergy;
	
	public Color defaultColour = Color.white;
	public Color colour1 = Color.yellow;
	public Color colour2 = Color.yellow;
	public Color colour3 = Color.red;
	
	// Lerping variables.
	private float startEnergy;
	private float lerpRate;
	private float lerpValue;
	private bool isChanging;
	
	private float lerpTime = 1.0f;
	
	private Player player;
	private InputManager input;
	private EPlayerDirection playerDirection;
	private Rect originalRect;
	
	private Vector2 directionOffset;
	private Vector2 balanceOffset;
	
	void Awake()
	{
		energyTop.gameObject.SetActiveRecursively(false);
		energyTopLeft.gameObject.SetActiveRecursively(false);
		energyTopRight.gameObject.SetActiveRecursively(false);
		energyBottom.gameObject.SetActiveRecursively(false);
		energyBottomLeft.gameObject.SetActiveRecursively(false);
		energyBottomRight.gameObject.SetActiveRecursively(false);
		
		GameObject playerObject = GameObject.FindWithTag("Player");
		player = (Player)playerObject.GetComponent(typeof(Player));
		
		GameObject inputObject = GameObject.FindWithTag("InputManager");
		input = (InputManager)inputObject.GetComponent(typeof(InputManager));
		
		directionDot.color = Color.black;
		balanceDot.color = Color.white;
		
		lerpRate = 1.0f / lerpTime;
		
		playerDirection = EPlayerDirection.E_PD_TOP;
		
		currentSector = GetSector();
		// The initial sector is energyTop, so every sector is later sized from energyTop's base
		// rectangle.
		originalRect = currentSector.pixelInset;
		
		currentSector.gameObject.SetActiveRecursively(true);
		
		SetColourAndSize();
		
		// Pixel sizes are divided by 960 horizontally and 640 vertically; the direction dot's
		// range is background plus dot size, and the balance dot's range is background minus three
		// dot sizes.
		directionOffset = new Vector2((displayBackground.pixelInset.width+directionDot.pixelInset.width)/960, (displayBackground.pixelInset.height+directionDot.pixelInset.height)/640);
		balanceOffset = new Vector2((displayBackground.pixelInset.width-(3*balanceDot.pixelInset.width))/960, (displayBackground.pixelInset.height-(3*balanceDot.pixelInset.height))/640);
		
		SetDirectionDot(0);
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// lerpValue is clamped to 1 so the final frame lands exactly on energy.
		if(isChanging)
		{
			lerpValue += lerpRate * Time.deltaTime;
			if (lerpValue >= 1.0f)
			{
			    lerpValue = 1.0f;
				isChanging = false;
			}
			
			displayEnergy = Mathf.Lerp(startEnergy, energy, lerpValue);
			
			SetColourAndSize();
		}
		
		// The texture is swapped only when the heading bucket changes: the old one is hidden, the
		// new one is shown, and colour and size are re-applied to it.
		EPlayerDirection tempPlayerDirection = CalculatePlayerDirection(player.workingRotation);
		if(tempPlayerDirection != playerDirection)
		{
			playerDirection = tempPlayerDirection;
			
			currentSector.gameObject.SetActiveRecursively(false);
			currentSector = GetSector();
			currentSector.gameObject.SetActiveRecursively(true);
			
			SetColourAndSize();
		}
		
		SetDirectionDot(player.workingRotation);
		
		SetBalanceDot(input.cameraRelativeTilt);
		
	}
	
	/// <summary>
	/// Buckets a heading in degrees: 100 gives bottom-right and 300 gives top-left, while anything
	/// at or below 45 (negatives included) or above 315 gives top.
	/// </summary>
	private EPlayerDirection CalculatePlayerDirection(float workingRotation)
	{
		
		if(workingRotation <= 45)
			return EPlayerDirection.E_PD_TOP;
		
		else if(workingRotation <= 90)
			return EPlayerDirection.E_PD_TOP_RIGHT;
		
		else if(workingRotation <= 135)
			return EPlayerDirection.E_PD_BOTTOM_RIGHT;
		
		else if(workingRotation <= 225)
			return EPlayerDirection.E_PD_BOTTOM;
		
		else if(workingRotation <= 270)
			return EPlayerDirection.E_PD_BOTTOM_LEFT;
		
		else if(workingRotation <= 315)
			return EPlayerDirection.E_PD_TOP_LEFT;
		
		else
			return EPlayerDirection.E_PD_TOP;
		
	}
	
	private GUITexture GetSector()
	{
		switch(playerDirection)
		{
			case(EPlayerDirection.E_PD_TOP_LEFT):
				return energyTopLeft;
			case(EPlayerDirection.E_PD_TOP):
				return energyTop;
			case(EPlayerDirection.E_PD_TOP_RIGHT):
				return energyTopRight;
			case(EPlayerDirection.E_PD_BOTTOM_LEFT):
				return energyBottomLeft;
			case(EPlayerDirection.E_PD_BOTTOM):
				return energyBottom;
			case(EPlayerDirection.E_PD_BOTTOM_RIGHT):
				return energyBottomRight;
			default:
				return energyTop;
		}
	}
	
	private void SetColourAndSize()
	{
		// Colour steps at whole numbers: below 1 default, below 2 colour1, below 3 colour2,
		// otherwise colour3.
		if(displayEnergy < 1)
			currentSector.color = defaultColour;
			
		else if(displayEnergy < 2)
			currentSector.color = colour1;
		
		else if(displayEnergy < 3)
			currentSector.color = colour2;
		
		else
			currentSector.color = colour3;
		
		// size
		float size = (displayEnergy*0.25f)+0.25f;
		
		// Scale runs from 0.25 at energy 0 to 1.0 at energy 3 (1.5 gives 0.625); x and y are
		// scaled too, so the sector shrinks toward the anchor.
		Rect sectorRect = currentSector.pixelInset;
		sectorRect.x = originalRect.x * size;
		sectorRect.y = originalRect.y * size;
		sectorRect.width = originalRect.width * size;
		sectorRect.height = originalRect.height * size;
		
		currentSector.pixelInset = sectorRect;
	}
	
	private void SetDirectionDot(float workingRotation)
	{
		// Sine drives x and cosine drives y, so 0 degrees puts the dot straight up and 90 puts it
		// to the right.
		float sin = Mathf.Sin(workingRotation*Mathf.Deg2Rad);
		float cos = Mathf.Cos(workingRotation*Mathf.Deg2Rad);
		
		directionDot.transform.localPosition = new Vector3(sin*directionOffset.x, cos*directionOffset.y, directionDot.transform.localPosition.z);
	}
	
	private void SetBalanceDot(Vector3 tilt)
	{
		Vector3 tiltThisFrame = tilt;
		// Tilt longer than 1 is normalized, which caps the dot at its range; tilt x maps to screen
		// x and tilt z to screen y.
		if(tilt.magnitude > 1)
			tiltThisFrame = tilt.normalized;
		
		Vector3 newBalanceDotPos = new Vector3(tiltThisFrame.x*balanceOffset.x, tiltThisFrame.z*balanceOffset.y, directionDot.transform.localPosition.z);
		
		// Closes 2 × deltaTime of the remaining gap each frame, about 3% at 60 frames per second.
		balanceDot.transform.localPosition = Vector3.Lerp(balanceDot.transform.localPosition, newBalanceDotPos, 2*Time.deltaTime);
			
	}
	
	public void IncrementEnergy(float energyIncrement)
	{
		// Ignored once energy is 3; otherwise it clamps at 3 and animates from the shown value, so
		// a mid-animation increment continues smoothly.
		if(energy < 3)
		{
			energy += energyIncrement;
			if (energy > 3.0f)
				energy = 3.0f;
			startEnergy = displayEnergy;
			lerpValue = 0.0f;
			
			isChanging = true;
		}
	}
	
	public void WipeEnergy()
	{
		energy = 0.0f;
		startEnergy = displayEnergy;
		lerpValue = 0.0f;
		
		isChanging = true;
	}
	
}
