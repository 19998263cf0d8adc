/*
 * Produces a two-axis value, position, from a game pad stick, a recorded tutorial path or touches.
 * Awake scales the textures from a 480x320 layout to the real screen using the smaller axis scale,
 * keeping right-hand sticks the same scaled gap from the right edge, and stores the rest geometry.
 * Update reads a game pad stick when one was present at Start. Otherwise it plays override data or
 * handles touches. For touches, a static list of all joysticks lets a newly latched finger be
 * released from the others, the knob texture or the touch-down point gives the offset, and a dead
 * zone is applied. Setting enumeratedJoysticks to false makes the next Update rebuild that list.
 */
using UnityEngine;

/** Joystick
 * This class handles both the fixed joystick, and touchpad controls.
 * Both operate very similarly, the difference being the touchpad
 * measures movement from the point where the user first touches
 * inside its zone, while the joystick follows the finger from its centre.
 * When a game pad is connected, its sticks are used instead.
 * The joystick also has the added feature of being able to be overidden
 * with control data.  This is used for the tutorial so that the player sees
 * the path they will take as they step through the tutorial.
 **/
public class Joystick : MonoBehaviour
{
/* Public Variables */
    public bool touchPad;
    /// <summary>
    /// For the touchpad, Awake replaces this with the texture's scaled inset when a texture is set;
    /// otherwise the inspector value is used.
    /// </summary>
    public Rect touchZone;
    /// <summary>
    /// Per-axis values below these magnitudes become 0. With normalize, the rest of the range is
    /// stretched back to 0..1.
    /// </summary>
    public Vector2 deadZone = Vector2.zero;
    public bool normalize;
    /// <summary>
    /// Knob mode gives a length of at most 1, and touchpad mode clamps each axis to ±1. Game pad
    /// and override values are not dead-zoned.
    /// </summary>
    public Vector2 position;
    public int tapCount;
    public Camera UICamera;
    public UISprite Sprite;
    public UISprite Arrow;
    public bool FlashArrow;
    public bool IsLeft = false;


/* Private Variables */
    int lastFingerId = -1;
    /// <summary>
    /// Counts down from tapTimeDelta after a first tap. tapCount is zeroed in any frame where it is
    /// no longer positive.
    /// </summary>
    private float tapTimeWindow;
    private Vector2 fingerDownPos;
    /// <summary>
    /// The scaled rest rectangle, restored by ResetJoystick.
    /// </summary>
    private Rect defaultRect;
    /// <summary>
    /// The knob rectangle is placed by its corner, so half its size is subtracted to turn finger
    /// positions into corner positions.
    /// </summary>
    private Vector2 centreOffset;
    /// <summary>
    /// The rest corner (x, y) of the knob, not its middle.
    /// </summary>
    private Vector2 defaultCentre;
    /// <summary>
    /// The farthest the knob corner may move from rest: half the larger side.
    /// </summary>
    private float maxDistance;
    private Color defaultArrowColour;
    private Color highlightArrowColour = Color.red;
    private bool overrideControls;
    /// <summary>
    /// The override path. Each datum is played by lerping from the current position to its position
    /// over its time in seconds.
    /// </summary>
    private JoystickControlDatum[] controlData;
    private int currentControlIndex;
    private Vector2 startPosition;
    private Vector2 endPosition;
    private float lerpValue;
    private float lerpRate;
    private bool UseGamePad;


/* Static Variables */
    static private float tapTimeDelta = 0.3f; //time allowed between taps
    /// <summary>
    /// Shared by all instances and filled lazily by the first Update that sees enumeratedJoysticks
    /// false.
    /// </summary>
    static private Joystick[] joysticks; //all instantiated joysticks
    static private bool enumeratedJoysticks = false;
    public GUITexture joystickTexture; //reference to the texture for the joystick background (should not be null)
    public GUITexture joystickTextureOuter; //reference to the texture for the joystick oultine (should not be null)

    public Vector2 IpadOffset;
    public Vector2 IpadTouchOffset;
    public Vector2 iPhone4Offset;
    public Vector2 iPhone4TouchOffset;
	

/* Functions */
    private void Awake()
    {
        FlashArrow = false;

        Mathfx.SetupMachine();

        // Uniform scale from the 480x320 layout. For example, 1024x768 gives 2.133 and 2.4, and
        // the smaller 2.133 is used so that nothing is stretched.
        float hScale = Screen.width / 480.0f;
        float vScale = Screen.height / 320.0f;
        float minimumScale = hScale;
        if(vScale < hScale)
        {
            minimumScale = vScale;
        }

        bool scale = true;

        // Joystick texture
        Rect tmpRect = joystickTexture.pixelInset;
        if(!IsLeft)
        {
            // The gap to the right edge in the layout. For example, x 380 with width 80 gives 20;
            // at scale 2 the width becomes 160 and x becomes Screen.width - 200.
            float buffer = 480.0f - (tmpRect.x + tmpRect.width);

            if(scale)
            {
                tmpRect.width *= minimumScale;
                tmpRect.height *= minimumScale;
            }
            tmpRect.x = Screen.width - (tmpRect.width + buffer * minimumScale);
            tmpRect.y *= minimumScale;
        }
        else
        {
            if(scale)
            {
                tmpRect.width *= minimumScale;
                tmpRect.height *= minimumScale;
            }
            tmpRect.x *= minimumScale;
            tmpRect.y *= minimumScale;
        }
        // The centre of the scaled knob; the outline is centred on it.
        float centreX = tmpRect.x + tmpRect.width / 2.0f;
        float centreY = tmpRect.y + tmpRect.height / 2.0f;
        joystickTexture.pixelInset = tmpRect;

        // Joystick outline
        tmpRect = joystickTextureOuter.pixelInset;
        if(scale)
        {
            tmpRect.width *= minimumScale;
            tmpRect.height *= minimumScale;
        }
        tmpRect.x = centreX - tmpRect.width / 2.0f;
        tmpRect.y = centreY - tmpRect.height / 2.0f;
        joystickTextureOuter.pixelInset = tmpRect;
        // Taken after scaling, so a reset returns the knob to its scaled rest place.
        defaultRect = joystickTexture.pixelInset;


        //save texture area

        if(touchPad)
        {
            if(joystickTexture.texture)
            {
                touchZone = joystickTexture.pixelInset;
            }
        }

        else
        {
            // With a rest rect of (20,20,100,100), centreOffset is (50,50), defaultCentre is
            // (20,20) and maxDistance is 50.
            centreOffset = new Vector2(defaultRect.width * 0.5f, defaultRect.height * 0.5f);
            defaultCentre = new Vector2(defaultRect.x, defaultRect.y);
            maxDistance = Mathf.Max(defaultRect.width * 0.5f, defaultRect.height * 0.5f);

            //position the arrows around the joystick
            InitialiseArrows(42.0f);
        }

        // Forces the next Update to rebuild the shared list so that it includes this joystick.
        Joystick.enumeratedJoysticks = false;
    } //End Awake

    // Use this for initialization
    private void Start()
    {
        // With a game pad present, both textures are cleared to hide the on-screen stick, and
        // Update reads the pad from then on.
        if(GamePadController.Instance.CurrentDevice != null)
        {
            UseGamePad = true;
            joystickTexture.texture = null;
            joystickTextureOuter.texture = null;
        }
    } //End Function

    /// <summary>
    /// Deactivates this object and flags the shared list for rebuilding.
    /// </summary>
    private void Disable()
    {
        gameObject.active = false;
        Joystick.enumeratedJoysticks = false;
    } //End Function

    /// <summary>
    /// Returns the knob to rest and drops the finger. The touchpad is dimmed to alpha 0.025,
    /// against 0.15 while it is touched.
    /// </summary>
    private void ResetJoystick()
    {
        //release control
        joystickTexture.pixelInset = defaultRect;
        lastFingerId = -1;
        position = Vector2.zero;
        fingerDownPos = Vector2.zero;

        if(touchPad)
        {
            Color color = joystickTexture.color;
            color.a = 0.025f;
            joystickTexture.color = color;
        }
    } //End Function

    private bool IsFingerDown()
    {
        return (lastFingerId != -1);
    } //End Function

    /// <summary>
    /// Called by another joystick that has just latched fingerId, so each finger drives at most one
    /// joystick.
    /// </summary>
    private void LatchedFinger(int fingerId)
    {
        //if another joystick has latched this finger, then we must release it
        if(lastFingerId == fingerId)
        {
            ResetJoystick();
        }
    } //End Function

    private void Update()
    {
        if(UseGamePad)
        {
            if(IsLeft)
            {
                position = GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick);
            }
            else
            {
                position = GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_RightStick);
            }
        }
        else
        {
            if(overrideControls)
            {
                //process overridden
                lerpValue = lerpValue + lerpRate * Time.deltaTime;
                if(lerpValue >= 1.0f)
                {
                    lerpValue = 1.0f;
                    position = endPosition;
                    ++currentControlIndex;
                    if(currentControlIndex < controlData.Length)
                    {
                        SetOverrideLerpValues(controlData[currentControlIndex]);
                    }
                    else
                    {
                        overrideControls = false;
                    }
                }
                position.x = Mathf.Lerp(startPosition.x, endPosition.x, lerpValue);
                position.y = Mathf.Lerp(startPosition.y, endPosition.y, lerpValue);
                // The result is clamped to the unit circle and the knob is drawn at that offset so
                // that the path is visible.
                if(position.magnitude > 1.0f)
                {
                    position = position / position.magnitude;
                }

                Rect pixelInset = joystickTexture.pixelInset;
                pixelInset.x = defaultCentre.x + position.x * maxDistance;
                pixelInset.y = defaultCentre.y + position.y * maxDistance;
                joystickTexture.pixelInset = pixelInset;
            }
            else
            {
                //do this once, as FindObjectsOfType is VERY slow ~25ms (on an iPhone)
                if(!Joystick.enumeratedJoysticks)
                {
                    Joystick.joysticks = (Joystick[])FindObjectsOfType(typeof(Joystick));
                    Joystick.enumeratedJoysticks = true;
                }

                int touchCount = Input.touchCount;

                // Adjust the tap count
                if(tapTimeWindow > 0)
                {
                    tapTimeWindow -= Time.deltaTime;
                }
                else
                {
                    tapCount = 0;
                }

                // With no touches at all, the joystick is released in every such frame.
                if(touchCount == 0)
                {
                    ResetJoystick();
                }
                else
                {
                    for(int i = 0; i < touchCount; i++)
                    {
                        Touch touch = Input.GetTouch(i);
                        Vector2 fingerPos;
                        fingerPos.x = touch.position.x;
                        fingerPos.y = touch.position.y;

                        bool insideJoystick = false;
                        // The touchpad tests its fixed zone. The joystick tests the knob's current
                        // inset, which moves with the finger, so a touch must land on the knob
                        // itself.
                        if(touchPad)
                        {
                            if(touchZone.Contains(touch.position))
                            {
                                insideJoystick = true;
                            }
                        }
                        else
                        {
                            if(joystickTexture.pixelInset.Contains(fingerPos))
                            {
                                insideJoystick = true;
                            }
                        }

	                    // TOUCH DOWN
                        if(insideJoystick)
                        {
                            // Latches a touch inside the area when no finger is held or when the
                            // finger differs, so a second finger inside takes over.
                            if(lastFingerId == -1 || lastFingerId != touch.fingerId)
                            {
                                if(touchPad)
                                {
                                    Color color = joystickTexture.color;
                                    color.a = 0.15f;
                                    joystickTexture.color = color;

                                    lastFingerId = touch.fingerId;
                                    fingerDownPos = touch.position;
                                }

                                lastFingerId = touch.fingerId;
                                // Taps within 0.3 seconds of the first tap raise the count. The
                                // window is not extended by later taps.
                                if(tapTimeWindow > 0)
                                {
                                    ++tapCount;
                                }
                                else
                                {
                                    tapCount = 1;
                                    tapTimeWindow = tapTimeDelta;
                                }

                                // Forget other touches
                                foreach(Joystick triggeredJoystick in Joystick.joysticks)
                                {
                                    // Unity's == also treats destroyed joysticks in the cached
                                    // list as null, so they are skipped.
                                    if(triggeredJoystick != null && triggeredJoystick != this)
                                    {
                                        triggeredJoystick.LatchedFinger(touch.fingerId);
                                    }
                                }
                            }
                        }

                        // TOUCH MOVE
                        if(lastFingerId == touch.fingerId)
                        {
                            // Adjust Thumbstick Position

                            if(touchPad)
                            {
                                // The offset from the touch-down point over half the zone. For
                                // example, a zone 200 wide with the finger 50 to the right gives
                                // 0.5.
                                position.x = Mathf.Clamp((touch.position.x - fingerDownPos.x) / (touchZone.width / 2), -1, 1);
                                position.y = Mathf.Clamp((touch.position.y - fingerDownPos.y) / (touchZone.height / 2), -1, 1);
                            }
                            else
                            {
                                Rect pixelInset = joystickTexture.pixelInset;

                                // This is the finger's offset from the rest centre. For example, a
                                // rest rect of (20,20,100,100) and a finger at (100,70) give
                                // (30,0), well within 50, so the knob corner moves to x 50.
                                Vector2 nextPos = fingerPos - centreOffset - defaultCentre;
                                if(nextPos.magnitude > maxDistance)
                                {
                                    nextPos = nextPos / nextPos.magnitude * maxDistance;
                                }

                                pixelInset.x = defaultCentre.x + nextPos.x;
                                pixelInset.y = defaultCentre.y + nextPos.y;
                                joystickTexture.pixelInset = pixelInset;
                            }

                            // TOUCH UP
                            if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                            {
                                ResetJoystick();
                            }
                        }
                    }
                }

                if(!touchPad)
                {
                    // The knob's displacement over maxDistance; the earlier 30 over 50 gives 0.6.
                    position.x = (joystickTexture.pixelInset.x - defaultCentre.x) / maxDistance;
                    position.y = (joystickTexture.pixelInset.y - defaultCentre.y) / maxDistance;
                }

                float xo = Mathf.Abs(position.x);
                float yo = Mathf.Abs(position.y);

                // For example, a dead zone of 0.2 with normalize maps 0.6 to (0.6-0.2)/0.8 = 0.5,
                // and 0.1 to 0.
                if(xo < deadZone.x)
                {
                    position.x = 0;
                }
                else if(normalize)
                {
                    position.x = Mathf.Sign(position.x) *
                        ((Mathf.Abs(position.x) - deadZone.x) / (1 - deadZone.x));
                }

                if(yo < deadZone.y)
                {
                    position.y = 0;
                }
                else if(normalize)
                {
                    position.y = Mathf.Sign(position.y) *
                        ((Mathf.Abs(position.y) - deadZone.y) / (1 - deadZone.y));
                }
            }
        }
    } //End Function

    private void InitialiseArrows(float arrowRadius)
    {
    }
    
    public void SetArrowHighlight(EDirection8 arrowDirection, bool highlight)
    {
    }

    /// <summary>
    /// Each step starts from the current position and reaches its end after time seconds.
    /// </summary>
    private void SetOverrideLerpValues(JoystickControlDatum controlDatum)
    {
        startPosition = position;
        endPosition = controlDatum.position;
        lerpValue = 0.0f;
        lerpRate = 1.0f / controlDatum.time;
    } //End Function

    /// <summary>
    /// Needs at least one datum, because an empty array throws on index 0. The caller's array is
    /// kept by reference.
    /// </summary>
    public void SetOverrideControl(JoystickControlDatum[] controlData)
    {
        this.controlData = controlData;
        currentControlIndex = 0;
        SetOverrideLerpValues(this.controlData[currentControlIndex]);
        overrideControls = true;
    } //End Function

} //End Class
