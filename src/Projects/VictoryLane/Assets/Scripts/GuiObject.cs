/*
 * Drives one on-screen GUI element that pairs a text label, its drop shadow and an image sprite,
 * and eases their position, colour, scale and rotation toward target values every frame. Positions
 * are kept as fractions of the screen and turned into pixels each frame, while scales are
 * pre-multiplied by the ratio of the screen to a 1024x768 reference. A caller typically calls
 * Init, then SetName (which resets everything), SetPos, SetActive and then the Set...Target
 * methods. Exit slides the element back to the first position given after the reset and tells the
 * GuiController once most of that slide is done. CheckTap and CheckCover hit-test the image
 * rectangle in pixels.
 */
using UnityEngine;

public class GuiObject : MonoBehaviour
{
    public GUIText Text = null;
    public GUIText Shadow = null;
    public GuiStatic Image = null;
    public GUITexture ControllerButton = null;

    /// <summary>
    /// Set true by Init and changed by TextActive and ImageActive; they decide which parts get
    /// per-frame updates and which are shown.
    /// </summary>
    bool UsingImage;
    bool UsingText;
    bool ObjectActive;
    string Name;
    /// <summary>
    /// Raised by Reset and cleared by the first SetPos after it, so only that first SetPos records
    /// ExitPos.
    /// </summary>
    bool reset;
	
    /// <summary>
    /// Stored as screen fractions: (0.5, 0.5) is mid-screen once multiplied by Screen.width and
    /// Screen.height.
    /// </summary>
    Vector3 Pos;
	Vector3 ExitPos;
	Vector3 TargetPos;
	/// <summary>
	/// Lerp factor in 0..1. Setting it to 0 restarts the ease toward TargetPos.
	/// </summary>
	float PosTime;
	bool exiting;
	
	Color ImageColour;
	Color ImageTargetColour;
	float ImageColourTime;
	
	Color TextColour;
	Color TextTargetColour;
	float TextColourTime;
	
	Vector2 TextOffsetPosition;
	
	Vector3 ImageTargetScale;
	Vector3 ImageScale;
	float ImageScaleTime;
	
	float ImageTargetRotation;
	float ImageRotation;
	float ImageRotationTime;
	
	TextAnchor ImageAnchor;
	Vector3 ImageOffset;
	
	bool UseRealTime;
	/// <summary>
	/// Built from realtimeSinceStartup, which ignores Time.timeScale, so animations run while game
	/// time is paused when UseRealTime is on.
	/// </summary>
	float realDeltaTime;
	float lastRealTime;
	float XX;
	
	int ImageLayer;
	
	bool ShadowOn;
	GuiController GC;
	
	/// <summary>
	/// Ratios against a 1024x768 reference, with bestratio the smaller one. At 2048x768, xratio is
	/// 2, yratio is 1 and bestratio is 1.
	/// </summary>
	float xratio;
	float yratio;
	float bestratio;
	
	Vector2 controllerButtonPosition;
	
	void Awake()
	{
		// calculate resoluton changes
		xratio = Screen.width/1024f;
		yratio = Screen.height/768f;
		bestratio = xratio;
		if (yratio < bestratio) bestratio = yratio;
	}
	
	// Use this for initialization
	void Start ()
	{
		GameObject go = GameObject.FindGameObjectWithTag("GuiController");
		// GC is needed later by UpdatePositions to report that an exit has finished.
		GC = (GuiController)go.GetComponent(typeof(GuiController));
	}
	
	public void Init()
	{
		Image.Init();
		UsingImage = true;
		UsingText = true;
	}	
	
	//Public Functions
	public void Reset()
	{
		reset = true;
		Name = string.Empty;
		// Parks the element far off screen until SetPos is called.
		TargetPos = Pos = new Vector3(10000, 10000, 10000);
		ShadowOn = false;
		ObjectActive = false;
		exiting = false;
        // Text visibility here follows UsingText only, while the image follows ObjectActive.
        UpdateActive();
		
		// Matches what SetScale(1, 1, false) would produce.
		ImageScale = ImageTargetScale = new Vector3(xratio, yratio, 1);
		ImageScale = ImageTargetScale = new Vector3(xratio, yratio, 1);
		ImageRotation = ImageTargetRotation = 0;
		
		TextTargetColour = TextColour = Color.white;
		// A time of 1 means no fade is pending.
		TextColourTime = 1;
		TextOffsetPosition = new Vector2(0, 0);
		TextAlign(TextAlignment.Center, TextAnchor.MiddleCenter);
		
		ImageTargetColour = ImageColour = Color.white;
		ImageColourTime = 1;
		ImageAnchor = TextAnchor.MiddleCenter;
		
		UseRealTime = false;
		SetImageLayer(0);
	}
	
	// Update is called once per frame
	void Update ()
	{	
        XX = Time.deltaTime;
		realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		
        UpdatePositions();
		
		UpdateColour();
		
		UpdateScale();
		
		UpdateRotation();
		
		UpdateControllerButtonPosition();
	}
	
	void UpdatePositions()
	{
		if (!ObjectActive)
        {
            return;
        }

        // Checked before PosTime advances. The rest of this frame still moves the element even
        // after it is deactivated.
        if (exiting && PosTime >= 0.75f)
        {
			GC.MessageFromObjectDead(Name);
			ObjectActive = false;
			UpdateActive();
        }

		float deltaTime = Time.deltaTime;
		if (UseRealTime == true) deltaTime = realDeltaTime;
		
        // Grows by half the frame time, so from 0 it takes 2 seconds to reach 1, and an exit is
        // reported after 1.5 seconds.
        PosTime = Mathf.Clamp01(PosTime + (deltaTime * 0.5f));

        // Lerps from the current Pos, not from a saved start, so each frame covers a growing share
        // of the remaining gap. At PosTime 1, Pos equals TargetPos exactly.
        Pos = Vector3.Lerp(Pos, TargetPos, PosTime);

        // At 1024x768, Pos (0.5, 0.25) becomes (512, 192) pixels.
        Vector3 npos = Pos;
        npos.x *= Screen.width;
        npos.y *= Screen.height;

        if (UsingText)
        {
            Vector3 textOffset = new Vector3(TextOffsetPosition.x * Screen.width, TextOffsetPosition.y * Screen.height, 0);

            Text.pixelOffset = npos + textOffset;
            // The shadow sits 2 pixels right of the text and 2 below it.
            Shadow.pixelOffset = npos + textOffset + new Vector3(2, -2, 0);
        }

        if (UsingImage)
        {
			Image.transform.localPosition = npos + ImageOffset;
        }
	}
	
	void UpdateColour()
	{
		if (!ObjectActive)
        {
            return;
        }

		float deltaTime = Time.deltaTime;
		if (UseRealTime == true) deltaTime = realDeltaTime;
		
		// update colours
		TextColourTime = Mathf.Clamp01(TextColourTime + (deltaTime * 0.2f));
        // At a rate of 0.2 the factor needs 5 seconds to climb from 0 to 1.
        TextColour = Color.Lerp(TextColour, TextTargetColour, TextColourTime);

        if (UsingText)
        {
            Text.material.color = TextColour;
            // The shadow colour is reset to black each frame, whatever the text colour is.
            Shadow.material.color = Color.black;
        }
		
		ImageColourTime = Mathf.Clamp01(ImageColourTime + (deltaTime * 0.2f));
        ImageColour = Color.Lerp(ImageColour, ImageTargetColour, ImageColourTime);

        if (UsingImage)
        {
            Image.SetColour(ImageColour);
        }
	}
	
	/// <summary>
	/// Unlike position and colour, scale and rotation keep updating while the element is inactive.
	/// At a rate of 0.1 the factor needs 10 seconds to reach 1.
	/// </summary>
	void UpdateScale()
	{
		float deltaTime = Time.deltaTime;
		if (UseRealTime == true) deltaTime = realDeltaTime;
		
		// update scales
		ImageScaleTime = Mathf.Clamp01(ImageScaleTime + (deltaTime * 0.1f));
       
        ImageScale = Vector3.Lerp(ImageScale, ImageTargetScale, ImageScaleTime);

        if (UsingImage)
        {
			Image.transform.localScale = ImageScale;
        }
	}
	
	void UpdateRotation()
	{
		float deltaTime = Time.deltaTime;
		if (UseRealTime == true) deltaTime = realDeltaTime;
		
		// update rotations
		ImageRotationTime = Mathf.Clamp01(ImageRotationTime + (deltaTime * 0.1f));
        // LerpAngle takes the short way round: easing from 350 to 10 degrees passes through 0, not
        // 180.
        ImageRotation = Mathf.LerpAngle(ImageRotation, ImageTargetRotation, ImageRotationTime);

        if (UsingImage)
        {
            Image.transform.localRotation = Quaternion.Euler(0, 0, ImageRotation);
        }
	}
	
    void UpdateActive()
    {
		if (UsingText == true)
		{
	        Text.enabled = true;
            
            if (ShadowOn == true)
            {
                Shadow.enabled = true;
            }
            else
            {
                Shadow.enabled = false;
            }
        }
        else
        {
            Text.enabled = false;
            Shadow.enabled = false;
        }
		
        if (UsingImage)
        {
            Image.SetActive(ObjectActive);
        }
        else
        {
            Image.SetActive(false);
        }
    }
	
	public void ConsoleWrite()
	{
	}
	
	public void SetName(string _name)
	{
        // Reset clears every setting, so call SetName before any other setter.
        Reset();
		Name =_name;
	}
	
	public void SetActive(bool _active)
	{
		exiting = false;
		ObjectActive = _active;
        UpdateActive();
	}
	
	public void SetPos(Vector3 _pos)
	{
		// Snaps immediately, with no easing.
		TargetPos = Pos = _pos;
        if (reset)
        {
            ExitPos = _pos;
            reset = false;
        }
	}
	
	public void SetTargetPos(Vector3 _pos)
	{
		TargetPos = _pos;
		PosTime = 0;
	}
	
	public void Exit()
	{
		exiting = true;
		// Completion is detected in UpdatePositions once PosTime reaches 0.75.
		TargetPos = ExitPos;
		PosTime = 0;
	}
	
	public void SetTextTargetColour(Color _col)
	{
		TextTargetColour = _col;
		TextColourTime = 0;
	}
	
	public void SetImageTargetColour(Color _col)
	{
		ImageTargetColour = _col;
		ImageColourTime = 0;
	}
	
	public void SetTextColour(Color _col)
	{
		TextTargetColour = TextColour = _col;
		TextColourTime = 1;
	}
	
	public void SetImageColour(Color _col)
	{
		ImageTargetColour = ImageColour = _col;
		ImageColourTime = 1;
	}
	
	public void SetImage(string _image)
	{
        Image.SetImage(_image);
	}
	
	public void SetScale(float _scaleX, float _scaleY, bool KeepAspect)
	{
		// With KeepAspect, both axes use the smaller ratio so the image is not stretched. Without
		// it, each axis fills its own ratio.
		if (KeepAspect == true)
			{
				_scaleX *= bestratio;
				_scaleY *= bestratio;
			}
			else
			{
				_scaleX *= xratio;
				_scaleY *= yratio;
			}
		
		// Setting the time to 1 stops any scale animation in progress.
		ImageScale = ImageTargetScale = new Vector3(_scaleX, _scaleY, 1);
		ImageScaleTime = 1;
	}
	
	public void SetTargetScale(float _scaleX, float _scaleY, bool KeepAspect)
	{
		
		if (KeepAspect == true)
			{
				_scaleX *= bestratio;
				_scaleY *= bestratio;
			}
			else
			{
				_scaleX *= xratio;
				_scaleY *= yratio;
			}
		ImageTargetScale = new Vector3(_scaleX, _scaleY, 1);
		// Only the target changes, so the image eases from its current scale.
		ImageScaleTime = 0;
	}
	
	public void SetRotation(float _rot)
	{
		ImageRotation = _rot;
		ImageTargetRotation = _rot;
		ImageRotationTime = 1;
	}
	
	public void SetTargetRotation(float _rot)
	{
		ImageTargetRotation = _rot;
		ImageRotationTime = 0;
	}
	
	public void SetText(string _text)
	{
        Text.text = _text;
        Shadow.text = _text;
	}
    
    public void TextActive(bool _active)
    {
		UsingText = _active;
		UpdateActive();
    }
    
    public void TextShadowActive(bool _active)
    {
        ShadowOn = _active;
        UpdateActive();
    }
    
    public void ImageActive(bool _active)
    {
        UsingImage = _active;
        UpdateActive();
    }
	
	public void SetImagePixelWH(float _w, float _h)
	{
		Image.SetPixelWH(_w, _h);
	}
	
	public Vector2 GetImageWH()
	{
		return Image.GetPixelWH();
	}
	
	public void SetImageAnchor(TextAnchor _anchor)
	{
		// The offset moves the image centre so the chosen corner or edge sits at Pos, with y
		// growing upward. For a 100x50 UpperLeft image at scale 1, the offset is (50, -25). It
		// uses the pixel size and target scale at call time, so call this after setting them.
		ImageAnchor = _anchor;
		
		Vector2 ImageWH = Image.GetPixelWH();
		
		switch(ImageAnchor)
		{
			case TextAnchor.UpperLeft:
				ImageOffset = new Vector3(ImageWH.x/2, -ImageWH.y/2, 0);
				break;
			case TextAnchor.UpperCenter:
				ImageOffset = new Vector3(0, -ImageWH.y/2, 0);
				break;
			case TextAnchor.UpperRight:
				ImageOffset = new Vector3(-ImageWH.x/2, -ImageWH.y/2, 0);
				break;
			case TextAnchor.MiddleLeft:
				ImageOffset = new Vector3(ImageWH.x/2, 0, 0);
				break;
			case TextAnchor.MiddleCenter:
				ImageOffset = new Vector3(0, 0, 0);
				break;
			case TextAnchor.MiddleRight:
				ImageOffset = new Vector3(-ImageWH.x/2, 0, 0);
				break;
			case TextAnchor.LowerLeft:
				ImageOffset = new Vector3(ImageWH.x/2, ImageWH.y/2, 0);
				break;
			case TextAnchor.LowerCenter:
				ImageOffset = new Vector3(0, ImageWH.y/2, 0);
				break;
			case TextAnchor.LowerRight:
				ImageOffset = new Vector3(-ImageWH.x/2, ImageWH.y/2, 0);
			break;
		}
		
		ImageOffset.x *= ImageTargetScale.x;
		ImageOffset.y *= ImageTargetScale.y;
	}
	
	public void TextAlign(TextAlignment _align, TextAnchor _anchor)
	{
		Text.anchor = _anchor;
		Text.alignment = _align;
		Shadow.anchor = _anchor;
		Shadow.alignment = _align;
	}
	
	public void SetFont(Font _font)
	{
		// The Chinese language setting replaces whatever font was passed in.
		if (Language.Local == Language.Languages.Chinese)
		{
			_font = (Font)Resources.Load("ChineeseFont");
		}

		Text.material = _font.material;
		Shadow.material = _font.material;
		Text.font = _font;
		Shadow.font = _font;
        // ResManager is looked up by name on every call.
        GameObject _managerObject = GameObject.Find("ResManager");
        ResManager _resManager = _managerObject.GetComponent<ResManager>();
        _resManager.updateFont(Text);
        _resManager.updateFont(Shadow);
	}
	
	public void SetUseRealTime(bool _UseRealTime)
	{
		UseRealTime = _UseRealTime;
	}
	
	public void SetImageLayer(int _layer)
	{
		ImageLayer = _layer;
		Image.SetLayer(_layer);
	}
	
	public void SetTextOffset(Vector2 _TextOffsetPosition)
	{
		TextOffsetPosition = _TextOffsetPosition;
	}
	
	public bool RotationAtTarget(float _tol)
	{
		// DeltaAngle wraps across 360: 350 against 10 gives 20, not 340.
		float DeltaDist = Mathf.DeltaAngle(ImageRotation, ImageTargetRotation);
		
		DeltaDist = Mathf.Abs(DeltaDist);
		
		if (DeltaDist < _tol)
		{
			return true;
		}
		
		return false;	
	}
	
	public bool PositionAtTarget(float _tol)
	{
		// Measured in screen fractions, so _tol uses those units, not pixels.
		float DeltaDist = Vector3.Distance(Pos, TargetPos);
		
		if(DeltaDist < _tol)
		{
			return true;
		}
		
		return false;	
	}
	
	public bool CheckCover(Vector2 _pos, float _w, float _h)
	{
		// if this object does not have a image active then skip out
		if (UsingImage == false) return false;
		
		Vector3 _objectpos = Pos;
		_objectpos.x *= Screen.width;
		_objectpos.y *= Screen.height;
		
		// _pos is taken as the centre of a _w by _h pixel box and moved to its lower-left corner.
		Vector2 _divobjpos = _pos;
		
		_divobjpos.x -= _w/2;
		_divobjpos.y -= _h/2;
	
		// add on the offeset of the image
		_objectpos += ImageOffset;
		
		Vector2 _imagewh = Image.GetPixelWH();
		
		// Moves from the image centre to its lower-left corner so both boxes compare the same way.
		_objectpos.x -= _imagewh.x/2;
		_objectpos.y -= _imagewh.y/2;
		
		//check if too right
		if (_divobjpos.x >= _objectpos.x + _imagewh.x)
		{
			return false;
		}
		
		//check if too left
		if(_divobjpos.x + _w < _objectpos.x)
		{
			return false;
		}
		
		if(_divobjpos.y + _h < _objectpos.y)
		{
			return false;
		}
		
		if(_divobjpos.y >= _objectpos.y + _imagewh.y)
		{
			return false;
		}
		
		return true;
	}

	public bool CheckTap(int x, int y)
	{
		if (UsingImage == false) return false;
			
		// remap the incomming tap position to work as a flat screen geometery
		x -= Screen.width/2;
		
		y -= Screen.height/2;
		
		Vector3 objectPosition = Pos;
		objectPosition.x *= Screen.width;
		objectPosition.y *= Screen.height;
		
		// add on the offeset of the image
		objectPosition += ImageOffset;
		
		Vector2 imagewh = Image.GetPixelWH();
		
		objectPosition.x -= imagewh.x/2;
		objectPosition.y -= imagewh.y/2;
		
		// A half-open box: taps on the left and bottom edges hit, taps on the right and top edges
		// miss.
		if (x < objectPosition.x) return false;
		if (x >= objectPosition.x + imagewh.x) return false;
		if (y < objectPosition.y) return false;
		if (y >= objectPosition.y + imagewh.y) return false;
		
		return true;
	}
	
	public void SetControllerButtonTexture(Texture texture)
	{
		ControllerButton.active = true;
		ControllerButton.texture = texture;
		
		if (ControllerButton != null && ControllerButton.texture != null)
		{
			// Uses the position from the last UpdateControllerButtonPosition, so it is placed
			// correctly before the next frame.
			ControllerButton.pixelInset = new Rect(controllerButtonPosition.x, 
				controllerButtonPosition.y, 
				ControllerButton.texture.width * Resolution.Scale, 
				ControllerButton.texture.height * Resolution.Scale);
		}
	}
	
	public void DisableControllerButton()
	{
		ControllerButton.active = false;
	}
	
	public void EnableControllerButton()
	{
		ControllerButton.active = true;
	}

	/// <summary>
	/// Runs every frame from Update and centres the button on the image's world position.
	/// </summary>
	public void UpdateControllerButtonPosition()
	{
		Vector3 os = Image.transform.position;
		Vector2 im = Image.GetPixelWH();

		Vector2 controllerButtonSize;

		if (ControllerButton != null && ControllerButton.texture != null)
		{
			controllerButtonSize = new Vector2(ControllerButton.texture.width * Resolution.Scale, ControllerButton.texture.height * Resolution.Scale);
		}
		else
		{
			// Without a texture, it falls back to a 75-pixel base size for centring.
			controllerButtonSize = new Vector2(75 * Resolution.Scale, 75 * Resolution.Scale);
		}

		controllerButtonPosition.x = os.x - controllerButtonSize.x / 2;
		controllerButtonPosition.y = os.y - controllerButtonSize.y / 2;

		if (ControllerButton != null && ControllerButton.texture != null)
		{
			ControllerButton.pixelInset = new Rect(controllerButtonPosition.x, 
				controllerButtonPosition.y, 
				ControllerButton.texture.width * Resolution.Scale, 
				ControllerButton.texture.height * Resolution.Scale);
		}
	}
}
