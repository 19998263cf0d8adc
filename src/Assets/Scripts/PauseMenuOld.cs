/*
 * Implements a pause control that the player drags toward the screen centre, run as a state
 * machine over PauseMenuStateOld inside Update. A touch inside the button's screen rect starts
 * Dragmode, where the button follows that one finger. On release, ReleaseDrag either animates it
 * back to its start (Released) or, if it was dropped near the centre, slides it to the centre and
 * pauses time (Pausing, then Paused). While paused, a tap near the centre unpauses, and a tap near
 * the option button opens a quit confirmation (Quiting) whose yes/no buttons load the frontend
 * scene or return to Paused. Every frame the button's size and colour are recomputed from its
 * distance to the centre.
 */
using UnityEngine;

public class PauseMenuOld : MonoBehaviour {

	public GUITexture optionButton;
	private Transform optionTransform;
	private Vector3 optionPos;
	public AudioManager audioManager;
	public TimeManager timeManager;
	public GUITexture yesButton;
	private Transform yesTransform;
	private Vector3 yesPos;
	public GUITexture noButton;
	private Transform noTransform;
	private Vector3 noPos;
	public GUITexture barButton;
	public GUIText barText;
	public Color textColour;

	public GUITexture pauseButton;
	public GUITexture playButton;
	private Transform buttonTransform;
	private Vector3 defaultPos;
	private Vector3 releasedPos;
	public float lerpTime = 0.5f;
	private float defaultToCentreDistance;
	private int fingerDownId = -1;
	private Rect pauseButtonRect;
	private Vector3 centerPos = new Vector3(0.5f,0.5f,0);
	private PauseMenuStateOld state;

	private float releaseTime;
	public float debugFloat = 0;

	private Color defaultColor;
	private Color pauseColor;

	private float centreScale = 4;
	private float defaultScale = 1;

	public float pauseDistance = 0.3f;
	public float lerpCenterTime = 0.1f;



	void Start () {
		GameObject gameManager = GameObject.FindWithTag("GameManager");
		audioManager = gameManager.GetComponent(typeof(AudioManager)) as AudioManager;
		timeManager = gameManager.GetComponent(typeof(TimeManager)) as TimeManager;

		buttonTransform = pauseButton.transform;
		defaultPos = buttonTransform.position;
		// Taken once in pixels: the Inactive hit test compares raw touch pixels against it, and
		// ScalePauseButton uses its width and height as the unscaled size, while positions
		// elsewhere are 0–1 viewport values.
		pauseButtonRect = pauseButton.GetScreenRect();
		// The start position must differ from centerPos, because this distance is the divisor in
		// Update's scale formula.
		defaultToCentreDistance = (defaultPos - centerPos).magnitude;
		defaultColor = pauseButton.color;
		pauseColor = Color.red;
		pauseColor.a = defaultColor.a;
		AudioListener.volume = 1;
		//for quit screen
		optionTransform = optionButton.transform;
		optionPos = optionTransform.position;

		yesTransform = yesButton.transform;
		yesPos = yesTransform.position;

		noTransform = noButton.transform;
		noPos = noTransform.position;
		textColour = Color.black;
		barText.text = "Are you sure you want to QUIT?";	
	}
	
	// Update is called once per frame
	void Update () {
		float distanceToCentre = (buttonTransform.position - centerPos).magnitude;
		// Linear in distance: 4 at the centre and 1 at the start position; halfway there, 4 -
		// (d/2)*3/d = 2.5. Positions farther out than the start give values below 1.
		float scale = centreScale - distanceToCentre*(centreScale-defaultScale)/defaultToCentreDistance;
		ScalePauseButton(scale);
		// Turns red while within pauseDistance, the same test ReleaseDrag uses, so the colour
		// shows whether letting go now would pause.
		if(distanceToCentre < pauseDistance){
			pauseButton.color = pauseColor;
		}
		else{
			pauseButton.color = defaultColor;
		}
		switch (state) {
		case PauseMenuStateOld.Inactive:
			// If several touches land on the button, the last one in the array becomes the tracked
			// finger.
			foreach (Touch touch in Input.touches) {
				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
					float x = touch.position.x;
					float y = touch.position.y;
					if (x > pauseButtonRect.xMin && x < pauseButtonRect.xMax && y > pauseButtonRect.yMin && y < pauseButtonRect.yMax) {
						state = PauseMenuStateOld.Dragmode;
						fingerDownId = touch.fingerId;
					}
				}
			}
		break;
		case PauseMenuStateOld.Released:
			float releaseLerpProgress = (Time.time-releaseTime)/lerpTime;
			buttonTransform.position = Vector3.Lerp(releasedPos,defaultPos,releaseLerpProgress);
			if(releaseLerpProgress >= 1){
				state = PauseMenuStateOld.Inactive;
			}
		break;
		case PauseMenuStateOld.Dragmode:
			int fingerCount = Input.touchCount;
			if(fingerCount == 0){
				ReleaseDrag();

			}
			else{
				// Only the finger that started the drag moves the button; if that id is no longer
				// among the touches, the drag ends as if every finger had lifted.
				bool fingerDownNotFound = true;
				for (var i = 0; i < fingerCount; i++) {
					Touch touch = Input.touches[i];
					if (touch.fingerId == fingerDownId) {
						fingerDownNotFound = false;
						// Divides by screen size to get the 0–1 viewport coordinates that the
						// button's transform position uses.
						float x = touch.position.x/Screen.width;
						float y = touch.position.y/Screen.height;

						buttonTransform.position = new Vector3(x,y,0);
					}
				}
				if(fingerDownNotFound){
					ReleaseDrag();
				}
			}
		break;
		case PauseMenuStateOld.Pausing:
			// Starts from releasedPos and releaseTime, which ReleaseDrag set; progress reaches 1
			// after lerpCenterTime seconds.
			float pausingLerpProgress = (Time.time-releaseTime)/lerpCenterTime;
			buttonTransform.position = Vector3.Lerp(releasedPos,centerPos,pausingLerpProgress);
			if(pausingLerpProgress >= 1){
				timeManager.PauseTime(0.5f);
				state = PauseMenuStateOld.Paused;
				pauseButton.enabled = false;
				playButton.enabled = true;
				optionButton.enabled = true;
			}
		break;
		case PauseMenuStateOld.Paused:
			 foreach (Touch touch in Input.touches)
             {
     
                 // Hit boxes are ±0.1 viewport units around the centre and around the option
                 // button's position captured in Start.
                 if (touch.tapCount >= 1)
                 {
                     Vector2 touchPos = new Vector2(touch.position.x / Screen.width, touch.position.y / Screen.height);
                     if(centerPos.x - 0.1f < touchPos.x && centerPos.y - 0.1f < touchPos.y&&
                     	centerPos.x + 0.1f > touchPos.x && centerPos.y + 0.1f > touchPos.y){
                     	UnPause();
                     }
                     if(optionPos.x - 0.1f < touchPos.x && optionPos.y - 0.1f < touchPos.y &&
                     	optionPos.x + 0.1f > touchPos.x && optionPos.y + 0.1f > touchPos.y){
                     	state = PauseMenuStateOld.Quiting;
                     }
                     
                 }
             }
		break;
		case PauseMenuStateOld.Quiting:
		 	foreach (Touch touch in Input.touches)
             {
     
                 if (touch.tapCount >= 1)
                 {
                     Vector2 touchPos = new Vector2(touch.position.x / Screen.width, touch.position.y / Screen.height);
                     // These widgets are shown inside the tap loop, so the dialog appears on a
                     // frame in Quiting where a touch is present.
                     barText.enabled = true;
                     barText.material.color = textColour;
                     barButton.enabled = true;
                     yesButton.enabled = true;
                     noButton.enabled = true;
                     playButton.enabled = false;
                     // Yes/no boxes are ±0.2 viewport units, twice the size of the Paused hit
                     // boxes.
                     if(yesPos.x - 0.2f < touchPos.x && yesPos.y - 0.2f < touchPos.y&&
                     	yesPos.x + 0.2f > touchPos.x && yesPos.y + 0.2f > touchPos.y){
                     	timeManager.UnpauseTime(0);
                     	Debug.Log("Quit Game 10");
                     	PlayerPrefs.SetInt("Mode", 0);
                     	Application.LoadLevel("scene_ipad-Frontend");
                     }
                     
                     if(noPos.x - 0.2f < touchPos.x && noPos.y - 0.2f < touchPos.y &&
                     	noPos.x + 0.2f > touchPos.x && noPos.y + 0.2f > touchPos.y){
                     	barText.enabled = false;
                     	barButton.enabled = false;
                     	yesButton.enabled = false;
                     	noButton.enabled = false;
                     	playButton.enabled = true;
                     	state = PauseMenuStateOld.Paused;
                     }
                     
                 }
             }
		break;
		}
	}
	/// <summary>
	/// Records where and when the finger let go, which is the starting point for both the Released
	/// and Pausing animations; Released is set first and replaced only when the drop is within
	/// pauseDistance.
	/// </summary>
	void ReleaseDrag() {
		fingerDownId = -1;
		state = PauseMenuStateOld.Released;
		releasedPos = buttonTransform.position;	
		releaseTime = Time.time;
		if((buttonTransform.position - centerPos).magnitude < pauseDistance){
			state = PauseMenuStateOld.Pausing;
		}
	}
	/// <summary>
	/// Reuses the Released animation from the button's current centre position, so it slides back
	/// over lerpTime and shrinks through Update's scale rule.
	/// </summary>
	void UnPause(){
		timeManager.UnpauseTime(0.5f);
		pauseButton.enabled = true;
		playButton.enabled = false;
		optionButton.enabled = false;
		fingerDownId = -1;
		state = PauseMenuStateOld.Released;
		releasedPos = buttonTransform.position;	
		releaseTime = Time.time;
	}
	/// <summary>
	/// Centres the scaled texture on the transform position with a negative half-size offset; a
	/// 64×64 rect at scale 2 gives an inset of (-64, -64, 128, 128).
	/// </summary>
	void ScalePauseButton(float scale){
		Rect newPixelInset = new Rect(pauseButtonRect.width*(-0.5f)*scale, pauseButtonRect.height*(-0.5f)*scale,
									pauseButtonRect.width*scale, pauseButtonRect.height*scale);
		pauseButton.pixelInset = newPixelInset;
	}
}
