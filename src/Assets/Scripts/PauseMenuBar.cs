/*
 * A menu bar that slides between the position it has at Start and that position plus slideOffset.
 * Start records both positions, hides and deactivates the bar and scales it to the screen. SlideOn
 * reactivates it and Update lerps it toward the target, deactivating it again once a slide off
 * ends. IsPressed ignores taps while sliding, and Select and Unselect set the highlight colour and
 * move the controller icon on or off screen.
 */
using UnityEngine;

public class PauseMenuBar : MonoBehaviour
{
	public GUITexture barTexture;
	public GUITexture barTextureShadow;
	public GUIText barText;

	public GUITexture controllerButtonTexture;
	
	public Color barColour = Color.white;
	public Color barSelectColour = Color.yellow;
	public Color textColour = Color.black;
	
	public Vector3 slideOffset = new Vector3(0.5F,0.0F,0.0F);

	private Vector3 displayPosition;
	private Vector3 hidePosition;
	
	private Transform thisTransform;
	
	private bool isSliding;
	private float lerpRate;
	private float lerpValue;
	private Vector3 startPos;
	private Vector3 targetPos;
	private TimeManager timeManager;

	private Vector2 controllerButtonPosition;
	
	void Awake()
	{
		GameObject o = GameObject.FindWithTag("GameManager");
		timeManager = (TimeManager)o.GetComponent(typeof(TimeManager));
		
		thisTransform = gameObject.transform;
	}
	
	void Start()
	{
		barTexture.color = barColour;
		barText.material.color = textColour;

		
		// Start runs after PauseMenu.Awake has set this bar's localPosition, so that position
		// becomes the display position.
		displayPosition = thisTransform.position;
		hidePosition = displayPosition + slideOffset;
		thisTransform.position = hidePosition;
		isSliding = false;
		gameObject.SetActiveRecursively(false);

		Mathfx.SetupMachine();
		
		// At 720 pixels high, or when Mathfx reports machine version 2, the bar is doubled; on
		// taller screens it scales by height / 720, so 1080 gives 1.5.
		if(Mathfx.MachineVersion == 2 || Screen.height == 720)
		{	
			Rect rect = barTexture.pixelInset;
			rect.width *= 2;
			rect.height *= 2;
			barTexture.pixelInset = rect;
			
			rect = barTextureShadow.pixelInset;
			rect.width *= 2;
			rect.height *= 2;
			barTextureShadow.pixelInset = rect;
			
			Vector2 position = barText.pixelOffset;
			position.y = 25;
			barText.pixelOffset = position;
		}
		else if(Screen.height > 720)
		{
			float ratio = Screen.height/720F;
			
			Debug.Log("Ratio - " + ratio);
			
			Rect rect = barTexture.pixelInset;
			rect.width *= ratio;
			rect.height *= ratio;
			barTexture.pixelInset = rect;
			
			rect = barTextureShadow.pixelInset;
			rect.width *= ratio;
			rect.height *= ratio;
			barTextureShadow.pixelInset = rect;
			
			Vector2 position = barText.pixelOffset;
			Rect textRect = barText.GetScreenRect();
			// Raises the text by the inset y plus half of (height + |y|): an inset y of -10 with
			// height 60 adds -10 + 35 = 25.
			position.y +=  barTexture.pixelInset.y + (barTexture.pixelInset.height + Mathf.Abs(barTexture.pixelInset.y))/2F;
			barText.pixelOffset = position;
		}
		
		barText.text = Language.Translate(barText.text);

		if (GamePadController.Instance.CurrentDevice!=null)
		{
			controllerButtonPosition.x = barTexture.pixelInset.width-55-37.5F;
			controllerButtonPosition.y = -2F;

			controllerButtonPosition = controllerButtonPosition * Resolution.Scale;

			if(Screen.height == 720)
			{
				controllerButtonPosition.x-=85;
			}
			// The icon starts off screen at 10000, 10000 until Select moves it to
			// controllerButtonPosition.
			controllerButtonTexture.pixelInset = new Rect(10000F,10000F,75F * Resolution.Scale,75F * Resolution.Scale);
			controllerButtonTexture.texture = GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A);
		}

	}
	
	void Update()
	{
		if(isSliding)
		{
			// lerpRate is 1 / time, so a 0.25-second slide advances lerpValue by 4 per second of
			// timeManager.realDeltaTime.
			lerpValue += lerpRate * timeManager.realDeltaTime;
			
			if(lerpValue >= 1.0F)
			{
				lerpValue = 1.0F;
				isSliding = false;
				
				// Only a finished slide off deactivates the bar; it stays inactive until the next
				// SlideOn.
				if(targetPos == hidePosition)
				{
					gameObject.SetActiveRecursively(false);
				}
			}
			
			thisTransform.position = Vector3.Lerp(startPos,targetPos,lerpValue);
		}
	}
	
	public void SlideOn(float time)
	{
		// Starting from the current position lets a slide reversed midway continue from where the
		// bar is.
		startPos = thisTransform.position;
		targetPos = displayPosition;
		lerpRate = 1.0F / time;
		lerpValue = 0.0F;
		isSliding = true;
		
		gameObject.SetActiveRecursively(true);
	}
	
	public void SlideOff(float time)
	{
		startPos = thisTransform.position;
		targetPos = hidePosition;
		lerpRate = 1.0F / time;
		lerpValue = 0.0F;
		isSliding = true;
	}
	
	public bool IsPressed()
	{
		if(!isSliding)
		{
			for(int i = 0;i < Input.touchCount;++i)
			{
				Touch t = Input.touches[i];
				
				if(t.phase == TouchPhase.Began&&barTexture.HitTest(t.position))
				{
					barTexture.color = barSelectColour;
					return true;
				}
			}
		}
		if(GamePadController.Instance.CurrentDevice==null)
			barTexture.color = barColour;

		return false;
	}
	public void Select()
	{
		barTexture.color = barSelectColour;

		controllerButtonTexture.pixelInset = new Rect(controllerButtonPosition.x,controllerButtonPosition.y,75F * Resolution.Scale,75F * Resolution.Scale);
	}
	
	public void Unselect()
	{
		barTexture.color = barColour;
		controllerButtonTexture.pixelInset = new Rect(10000F,10000F,75F,75F);
	}
}
