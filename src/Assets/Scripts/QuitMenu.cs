/*
 * Drives a yes/no quit dialog that slides in from an offset position. Awake records the on-screen
 * position, parks the dialog at that position plus slideOffset and deactivates it, then scales its
 * bars and buttons to the screen height. SlideOn and SlideOff start a lerp that Update advances
 * with TimeManager's realDeltaTime, and the object is deactivated once a hide completes. Callers
 * either poll YesPressed and NoPressed for touches, or move the highlight with SelectNext and read
 * OnPressShouldQuit.
 */
using UnityEngine;

public class QuitMenu : MonoBehaviour 
{
	public Color textColour = Color.white;
	
	public GUIText barText;
	public GUITexture yesTexture;
	public GUITexture noTexture;
	
	// Controller button textures
	public GUITexture controllerButtonYesTexture;
	public GUITexture controllerButtonNoTexture;
		
	
	/// <summary>
	/// Added to the placed position to get the hidden position, so the dialog slides along this
	/// vector.
	/// </summary>
	public Vector3 slideOffset = new Vector3(0.5f, 0f, 0f);

	
	public GameObject bar;
	public GameObject barShadow;
	
	public GameObject baryes;
	public GameObject barShadowyes;
	
	public GameObject barno;
	public GameObject barShadowno;
	
	
	public GameObject yesbut;
	public GameObject nobut;
	
	public GameObject quittext;
	
	Vector3 displayPosition;
	Vector3 hidePosition;
	Transform thisTransform;
	
	bool isSliding;
	float lerpRate;
	float lerpValue;
	Vector3 startPos;
	Vector3 targetPos;
	
	TimeManager timeManager;
	
	// Controller control
	Vector2 controllerNoButtonPosition;
	Vector2 controllerYesButtonPosition;
	int selectedOption; // 0 = no, 1 = yes
	
    void Awake()
    {
    	GameObject g = GameObject.FindWithTag("GameManager");
		// Expects an object tagged GameManager that carries a TimeManager, whose realDeltaTime
		// Update reads.
		timeManager = (TimeManager)g.GetComponent(typeof(TimeManager));
    
    	barText.material.color = textColour;
	    barText.text = Language.Translate(barText.text);
	    
	    thisTransform = this.gameObject.transform;
	    displayPosition = thisTransform.position;
	    hidePosition = displayPosition + slideOffset;
	    thisTransform.position = hidePosition;
	    
	    isSliding = false;
	    // The dialog starts hidden and inactive, and only SlideOn reactivates it.
	    this.gameObject.SetActiveRecursively(false);
	    
	    
	    /////////////////////////////// YES NO BUT SCALE
	    float ratio = Screen.height / 480.0f;

	    // Sizes scale by screen height over 480. At 720 pixels the ratio is 1.5, so a 100 by 40
	    // inset becomes 150 by 60, and its position is left unchanged.
	    Rect newRect = baryes.guiTexture.pixelInset;
	    newRect.width = newRect.width *= ratio;
	    newRect.height = newRect.height = newRect.height *= ratio;;
	    baryes.guiTexture.pixelInset = newRect;
	    
	    newRect = barno.guiTexture.pixelInset;
	    newRect.width = newRect.width *= ratio;
	    newRect.height = newRect.height = newRect.height *= ratio;;
	    barno.guiTexture.pixelInset = newRect;
	    
	    // HeadingBar
	    newRect = bar.guiTexture.pixelInset;
	    newRect.width = newRect.width *= ratio;
	    newRect.height = newRect.height = newRect.height *= ratio;;
	    bar.guiTexture.pixelInset = newRect;
	    
	    newRect = barShadowyes.guiTexture.pixelInset;
	    newRect.width = newRect.width *= ratio;
	    newRect.height = newRect.height = newRect.height *= ratio;;
	    barShadowyes.guiTexture.pixelInset = newRect;
	    
	    newRect = barShadowno.guiTexture.pixelInset;
	    newRect.width = newRect.width *= ratio;
	    newRect.height = newRect.height = newRect.height *= ratio;;
	    barShadowno.guiTexture.pixelInset = newRect;
	    
	    newRect = barShadow.guiTexture.pixelInset;
	    newRect.width = newRect.width *= ratio;
	    newRect.height = newRect.height = newRect.height *= ratio;;
	    barShadow.guiTexture.pixelInset = newRect;
	    
	    //heading bar text
	    Vector2 offset = barText.pixelOffset;
    	// Sets the text's vertical offset to half the height of the scaled heading bar.
    	offset.y = bar.guiTexture.pixelInset.height/2.0f;
    	barText.pixelOffset = offset;
	    
	    GameObject r = GameObject.Find("ResManager");
	    ResManager m = r.GetComponent<ResManager>();
	    m.updateFont(barText);
	    
	    // This 720-pixel nudge runs after ResManager.updateFont has been given the text.
	    if(Screen.height == 720)
	    {
	    	offset = barText.pixelOffset;
    		offset.y = offset.y - (15);
    		barText.pixelOffset = offset;
	    }
	    
	    
	    //////////////////////////// YES NO BUTTONS SCALE

   
    
	    GameObject yes = transform.Find("yes_btn").gameObject;
	    GameObject no = transform.Find("no_btn").gameObject;
	    
	    
	    Rect yesRectf = yes.guiTexture.pixelInset;
	    // Buttons scale by three quarters of the ratio, which is 1.125 at 720 pixels, and their x
	    // is divided by the ratio.
	    yesRectf.width *= ratio*0.75f;
	    yesRectf.height *= ratio*0.75f;
	    yesRectf.x /= ratio; // have to account for aspect ratio on reponsive
	    // Centres the button vertically in its bar: a bar at y 10 with height 60 and a button of
	    // height 45 give y = 17.5.
	    yesRectf.y = baryes.guiTexture.pixelInset.y + (baryes.guiTexture.pixelInset.height - yesRectf.height)/2.0f;
	    yes.guiTexture.pixelInset = yesRectf;
	    
	    Rect noRectf = no.guiTexture.pixelInset;
	    noRectf.width *= ratio*0.75f;
	    noRectf.height *= ratio*0.75f;
	    noRectf.x /=ratio;// have to account for aspect ratio on reponsive
	    noRectf.y = barno.guiTexture.pixelInset.y + (barno.guiTexture.pixelInset.height - noRectf.height)/2.0f;
	    no.guiTexture.pixelInset = noRectf;
	    
	    
	    // Controller buttons set up
	    if(GamePadController.Instance.CurrentDevice != null)
	    {
		    // Only runs with a gamepad device present; otherwise both positions stay at zero and
		    // the icon textures keep what was assigned. With Resolution.Scale 2, x becomes (250 +
		    // 75) * 2 = 650 and y becomes -4.
		    controllerNoButtonPosition = new Vector2(250.0f + 37.5f * Resolution.Scale, -2.0f);
		    controllerYesButtonPosition = new Vector2(250.0f + 37.5f * Resolution.Scale, -2.0f);
		    
		    controllerNoButtonPosition = controllerNoButtonPosition * Resolution.Scale;
		    controllerYesButtonPosition = controllerYesButtonPosition * Resolution.Scale;
		    
		    
		    if(Screen.height == 720)
		    {
		    	controllerNoButtonPosition.x = controllerNoButtonPosition.x - 5;
		    	controllerYesButtonPosition.x = controllerYesButtonPosition.x - 5;
		    	
		    	controllerNoButtonPosition.y = controllerNoButtonPosition.y - 10;
		    	controllerYesButtonPosition.y = controllerYesButtonPosition.y - 10;
		    }
		    
		    // Both icons show Button_A, and SelectNo and SelectYes keep only the icon beside the
		    // highlighted option on screen.
		    controllerButtonYesTexture.texture = GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A);
		    controllerButtonNoTexture.texture = GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A);
		    
		     
	    }
    }

    // Update is called once per frame
    void Update()
    {
    	if(isSliding)
       	{
       		// lerpValue rises by lerpRate per second of realDeltaTime, and clamping it to 1 ends
       		// the slide exactly at targetPos.
       		lerpValue += lerpRate * timeManager.realDeltaTime;
       		if(lerpValue >= 1.0f)
       		{
       			lerpValue = 1.0f;
       			isSliding = false;
       			
       			// Only a completed hide deactivates the dialog, so a completed show leaves it
       			// active.
       			if(targetPos == hidePosition)
       			{
       				this.gameObject.SetActiveRecursively(false);
       			}
       		}
       		thisTransform.position = Vector3.Lerp(startPos, targetPos, lerpValue);
       	}
       	barText.material.color = Color.white;
       	
    }
    
    /// <summary>
    /// Lerps from the current position, so it can reverse a slide that is still running. A time of
    /// 0.5 gives a lerpRate of 2, which finishes after half a second. It also activates the dialog
    /// and resets the highlight to No.
    /// </summary>
    public void SlideOn(float time)
    {
    	startPos = thisTransform.position;
    	targetPos = displayPosition;
    	lerpRate = 1.0f/time;
    	lerpValue = 0.0f;
    	isSliding = true;
    	
    	this.gameObject.SetActiveRecursively(true);
    	
    	SelectNo();
    }
    
    /// <summary>
    /// Leaves the dialog active until Update finishes the slide to hidePosition.
    /// </summary>
    public void SlideOff(float time)
    {
    	startPos = thisTransform.position;
    	targetPos = hidePosition;
    	lerpRate = 1.0f/time;
    	lerpValue = 0.0f;
    	isSliding = true;
    }
    
    /// <summary>
    /// Returns true on every frame that a touch which has not ended or been cancelled lies over
    /// yesTexture, so a held touch gives repeated true values. It is always false while sliding.
    /// </summary>
    public bool YesPressed()
    {
    	if(isSliding == false)
   		{
		   	Touch [] touches = Input.touches;
			for (int i = 0; i < Input.touchCount; ++i)
			{
				Touch touch = touches[i];
				
				if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				{
					if(yesTexture.HitTest(touch.position))
					{
						return true;
					}
				}
			}
   		}
    	return false;
    }
    
    /// <summary>
    /// Same test as YesPressed, made against noTexture.
    /// </summary>
    public bool NoPressed()
    {
    	 if(isSliding == false)
  		{
		   	Touch [] touches = Input.touches;
			for (int i = 0; i < Input.touchCount; ++i)
			{
				Touch touch = touches[i];
				
				if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				{
					if(noTexture.HitTest(touch.position))
					{
						return true;
					}
				}
			}
  		}
    	
    	return false;
    }
    
    public void SelectNo()
    {
    	selectedOption = 0;
    	baryes.guiTexture.color = Color.white;
    	barno.guiTexture.color = Color.yellow;
    	
    	// The unselected icon is moved to 10000,10000, off screen, instead of being hidden.
    	controllerButtonYesTexture.pixelInset = new Rect(10000.0f, 10000.0f, 75f, 75f);
    	controllerButtonNoTexture.pixelInset = new Rect(controllerNoButtonPosition.x, controllerNoButtonPosition.y, 75f * Resolution.Scale, 75f * Resolution.Scale);
    }
    
    public void SelectYes()
    {
    	selectedOption = 1;
    	baryes.guiTexture.color = Color.yellow;
    	barno.guiTexture.color = Color.white;
    	
    	controllerButtonYesTexture.pixelInset = new Rect(controllerYesButtonPosition.x, controllerYesButtonPosition.y, 75f * Resolution.Scale, 75f * Resolution.Scale);
    	controllerButtonNoTexture.pixelInset = new Rect(10000.0f, 10000.0f, 75f, 75f);
    }
    
    /// <summary>
    /// Toggles between the two options, since SelectNo and SelectYes set only the values 0 and 1.
    /// </summary>
    public void SelectNext()
    {
    	if(selectedOption == 0)
    	{
    		SelectYes();
    	}
    	else
    	{
    		SelectNo();
    	}
    }
    
    /// <summary>
    /// True only when Yes is highlighted.
    /// </summary>
    public bool OnPressShouldQuit()
    {
    	if(selectedOption == 1)
    	{
    		return true;
    	}
    	else
    	{
    		return false;
    	}
    }
    

}
