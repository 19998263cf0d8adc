/*
 * Turns touches, device tilt, shakes and the on-screen left joystick into values that other code
 * reads from public fields. Awake finds the player, the camera and the UI joystick, and reads the
 * calibration, mode, sensitivity and curve settings. Each frame, Update follows one touch by
 * finger ID, records the largest new tap count, flags a shake when the acceleration jumps, and
 * then calls CalculateTilt. That method turns either the joystick or the calibrated, shaped
 * accelerometer reading into two tilt vectors: one relative to the camera's yaw and one that also
 * accounts for the player's rotation.
 */
using UnityEngine;

/**
 * The InputManager handles the input velocity of the user.
 * It handles the accelerometer input, and joystick input.
 **/
public class InputManager : MonoBehaviour
{
/* Public Variables */
    public Vector3 cameraRelativeTilt;
    /// <summary>
    /// Differs from cameraRelativeTilt only by a further player.workingRotation degrees about the
    /// vertical axis.
    /// </summary>
    public Vector3 playerRelativeTilt;
    /// <summary>
    /// Compared with the size of the change in acceleration between two frames, not with the raw
    /// acceleration.
    /// </summary>
    public float shakeThreshold = 1.0f;
    public bool shakeDone;
    public bool touchActive;
    /// <summary>
    /// Maps a 480x320 space onto -1..1. For example, x 0 gives -1, 240 gives 0 and 480 gives 1.
    /// Points beyond that space fall outside the range.
    /// </summary>
    public Vector2 touchOffset;
    public int tapCount;
    public bool gamePadActive;


/* Private Variables */
    private Quaternion controllerRotation;
    private Vector3 previousTiltAcceleration;
    private Player player;
    private GameCamera gameCamera;
    private Joystick joystickLeft;
    private float sensitivity;
    private float exponential;
    public bool useJoystick;
    /// <summary>
    /// -1 means no touch is being followed.
    /// </summary>
    int touchID = -1;


/* Functions */
    private void Awake()
    {
        GameObject gameObject = GameObject.FindWithTag("Player");
        player = (Player)gameObject.GetComponent(typeof(Player));
        gameObject = GameObject.FindWithTag("MainCamera");
        gameCamera = (GameCamera)gameObject.GetComponent(typeof(GameCamera));
        gameObject = GameObject.FindWithTag("UI");
        joystickLeft = ((UI)gameObject.GetComponent(typeof(UI))).joystickLeft;

        Vector3 calibrationDirection = Vector3.zero;
        calibrationDirection.x = PlayerPrefs.GetFloat("ControllerCalibrationX", 0);
        calibrationDirection.y = PlayerPrefs.GetFloat("ControllerCalibrationY", 0);
        // The defaults give (0,0,-1), which makes controllerRotation the identity rotation.
        // Otherwise the rotation turns the saved rest direction onto (0,0,-1).
        calibrationDirection.z = PlayerPrefs.GetFloat("ControllerCalibrationZ", -1);
        calibrationDirection.Normalize();

        controllerRotation = Quaternion.FromToRotation(calibrationDirection, new Vector3(0,0,-1));

        previousTiltAcceleration = Input.acceleration;

        // Only mode 1 selects the accelerometer; any other value, including the default 0, uses
        // the on-screen joystick.
        int controllerMode = PlayerPrefs.GetInt("ControllerMode", 0);
        if(controllerMode == 1)
        {
            useJoystick = false;
        }
        else
        {
            useJoystick = true;
        }

        // Sensitivity is 2 + s*0.08: 0 gives 2, the default 50 gives 6 and 100 gives 10. The
        // exponent is 0.5 + e*0.01, so the default 50 gives 1.0, a linear response, and the range
        // is 0.5 to 1.5.
        sensitivity = 2.0f + PlayerPrefs.GetInt("Sensitivity", 50) * 0.01f * 8.0f;
        exponential = 0.5f + PlayerPrefs.GetInt("Exponential", 50) * 0.01f;

        // Set only here, when a device is present at Awake.
        if(GamePadController.Instance.CurrentDevice != null)
        {
            gamePadActive = true;
        }
    }

    private void Update()
    {
        touchActive = false;

        // Every live touch overwrites touchID and touchOffset. The loop stops at the first touch
        // whose ID equals touchID as it stands when that touch is reached. With ID 3 tracked and
        // live touches ordered 3,1, it stops at 3; ordered 1,3,5, it ends on 5.
        for(int count = 0; count < Input.touchCount; ++count)
        {
            Touch touch = Input.touches[count];
            if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                bool sameID = false;
                if(touchID == touch.fingerId)
                {
                    sameID = true;
                }

                touchID = touch.fingerId;
                touchActive = true;
                touchOffset.x = (touch.position.x - 240) / 240.0f;
                touchOffset.y = (touch.position.y - 160) / 160.0f;
                if(sameID)
                {
                    break;
                }
            }
        }

        // Holds the highest tap count among touches that began this frame, and 0 when none began.
        tapCount = 0;
        for(int count = 0; count < Input.touchCount; ++count)
        {
            Touch touch = Input.touches[count];
            if(touch.phase == TouchPhase.Began && touch.tapCount > tapCount)
            {
                tapCount = touch.tapCount;
            }
        }

        // Forgets the followed finger when no touch is live, so the next touch starts fresh.
        if(!touchActive)
        {
            touchID = -1;
        }

        // Shake Input
        Vector3 currentTiltAcceleration = Input.acceleration;
        // shakeDone is true only for a frame in which the change exceeds the threshold. The
        // previous reading is then stored for the next frame's comparison.
        float currentConstant = (currentTiltAcceleration - previousTiltAcceleration).magnitude;
        if(currentConstant > shakeThreshold)
        {
            shakeDone = true;
        }
        else
        {
            shakeDone = false;
        }
        previousTiltAcceleration = currentTiltAcceleration;

        CalculateTilt(currentTiltAcceleration);
    }

    // Gets the movement of the tracked touch since the last frame
    public Vector3 GetTouchDelta()
    {
        // Returns the followed finger's movement since the last frame, with z at 0, or zero when
        // no finger is followed.
        for(int count = 0; count < Input.touchCount; ++count)
        {
            Touch touch = Input.touches[count];
            if(touch.fingerId == touchID)
            {
                return touch.deltaPosition;
            }
        }
        return Vector3.zero;
    }

    // Process the raw acceleration data through the calibration rotation, exponentials and sensitivity
    private void CalculateTilt(Vector3 currentTiltAcceleration)
    {
        if(useJoystick)
        {
            // Joystick has slightly different output to the accelerometer
            // Do a quick reformatting to account for this
            currentTiltAcceleration.x = joystickLeft.position.y;
            currentTiltAcceleration.y = 0;
            currentTiltAcceleration.z = -joystickLeft.position.x;

            // Yaw only: the camera's local y angle minus 90 degrees, about the world up axis. The
            // player version also subtracts workingRotation.
            Quaternion cameraX = Quaternion.Euler(new Vector3(0.0f, gameCamera.transform.localEulerAngles.y - 90.0f, 0.0f));
            cameraRelativeTilt = cameraX * currentTiltAcceleration;

            Quaternion playerX = Quaternion.Euler(new Vector3(0.0f, gameCamera.transform.localEulerAngles.y - 90 - player.workingRotation, 0.0f));
            playerRelativeTilt = playerX * currentTiltAcceleration;
		}
        else
        {
            // The reading is first rotated by the calibration. Its y is then moved into z so that
            // tilting the screen maps onto the horizontal plane, and the result is clamped to
            // length 1 so each axis stays within ±1.
            currentTiltAcceleration = controllerRotation * currentTiltAcceleration;

            currentTiltAcceleration.z = currentTiltAcceleration.y;
            currentTiltAcceleration.y = 0.0f;
            if(currentTiltAcceleration.sqrMagnitude > 1.0f)
            {
                currentTiltAcceleration.Normalize();
            }
            // A sign-keeping power curve is applied to each axis. For example, 0.5 with exponent
            // 1.5 becomes about 0.354, and after sensitivity 6 that is about 2.12. y is always 0
            // here and stays 0.
            currentTiltAcceleration.x = Mathf.Sign(currentTiltAcceleration.x) * Mathf.Pow(Mathf.Abs(currentTiltAcceleration.x), exponential);
            currentTiltAcceleration.y = Mathf.Sign(currentTiltAcceleration.y) * Mathf.Pow(Mathf.Abs(currentTiltAcceleration.y), exponential);
            currentTiltAcceleration.z = Mathf.Sign(currentTiltAcceleration.z) * Mathf.Pow(Mathf.Abs(currentTiltAcceleration.z), exponential);

            currentTiltAcceleration *= sensitivity;

            Quaternion cameraX = Quaternion.Euler(new Vector3(0.0f, gameCamera.transform.localEulerAngles.y - 90.0f, 0.0f));
            cameraRelativeTilt = cameraX * currentTiltAcceleration;

            Quaternion playerX = Quaternion.Euler(new Vector3(0.0f, gameCamera.transform.localEulerAngles.y - 90 - player.workingRotation, 0.0f));
            playerRelativeTilt = playerX * currentTiltAcceleration;
        }
    } //End Function


} //End Class
