/*
 * A tappable bar button. Awake looks up the TimeManager on the object tagged GameManager, centres
 * the label vertically in the bar and places the controller-button icon. Start applies the bar and
 * text colours, and callers poll IsPressed once per frame.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
	public Camera uiCamera;
	
	public GUITexture barTexture;
	public GUITexture barTextureShadow;
	public GUITexture controllerButtonTexture;
	public GUIText barText;
	public Color barColour = Color.black;
	public Color barSelectColour = Color.yellow;
	public Color textColour = Color.white;

	public Vector3 slideOffset = new Vector3(0.5f,0.0f,0.0f);
	
	private Vector3 displayPosition;
	private Vector3 hidePosition;
	
	private Transform thisTransform;
	
	private bool isSliding;
	private float lerpRate;
	private float lerpValue;
	private Vector3 startPos;
	private Vector3 targetPos;
	private TimeManager timeManager;
	
	void Awake()
	{
		GameObject o = GameObject.FindWithTag("GameManager");
		timeManager = (TimeManager)o.GetComponent(typeof(TimeManager));
		
		thisTransform = gameObject.transform;

		Vector2 position = barText.pixelOffset;
		// Centres the text in the bar: a 60 px bar with a 20 px text rect gives a y offset of (60
		// - 20) / 2 = 20.
		position.y = (barTexture.pixelInset.height-barText.GetScreenRect().height)/2f;
		barText.pixelOffset = position;

		controllerButtonTexture.pixelInset = new Rect(75F,-10F,48F * Resolution.Scale,48F * Resolution.Scale);
		
		// On a 720-pixel-high screen the icon sits at y -5 instead of -10.
		if(Screen.height == 720)
		{
			controllerButtonTexture.pixelInset = new Rect(75F,-5F,48F * Resolution.Scale,48F * Resolution.Scale);
		}
	}
	
	void Start()
	{
		barTexture.color = barColour;
		barText.material.color = textColour;

		if(Screen.height == 720 && name == "Back")
		{
			barText.pixelOffset = new Vector2(barText.guiText.pixelOffset.x,barText.guiText.pixelOffset.y - 7);
		}
	}
	
	void Update()
	{
	}
	
	public bool IsPressed()
	{
		// In the editor, pressing the 1 key counts as a press.
		if(Application.isEditor&&Input.GetKeyDown("1"))
		{
			return true;
		}
		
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
		// Without a gamepad, each call that finds no tap clears the highlight; with one, the
		// colour is left as it is.
		if(GamePadController.Instance.CurrentDevice==null)
			barTexture.color = barColour;

		return false;
	}

	public void SetControllerButtonTexture(Texture texture)
	{
		controllerButtonTexture.texture = texture;
	}

}
