using UnityEngine;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Screen position truncated to whole pixels; TouchNumber is the finger id, 0 for the mouse, or -1
/// for a double touch.
/// </summary>
public class TouchInformation
{
	
	public Vector2 Position;
	public int TouchNumber;

	public TouchInformation(int number, int x, int y)
	{
		Position.x = x;
		Position.y = y;
		TouchNumber = number;
	}
}

public class InputController : MonoBehaviour
{
	public bool UseIphoneInput;
	
	bool TouchDown;
	Vector3 LastTouchPosition;

	bool PinchLatch;
	bool TapLatch;
	
	float PinchFirstDistance;
	float PinchDistance;
	
	float PinchFirstAngle;
	float PinchAngle;

	Vector3 MousePinchFirst;
	
	void Awake()
	{
		// assume not touching anything
		TouchDown = false;
		PinchLatch = false;
		// This overrides any inspector value, so on device touch input is used unless this is set
		// true after Awake.
		UseIphoneInput = false;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Application.isEditor || UseIphoneInput == true)
		{
			CheckMouse();
		}
		else
		{
			CheckTouch();
		}
		
		// Broadcast every frame while a device is present, not only when it changes.
		if (GamePadController.Instance.CurrentDevice != null)
		{
			Messenger<GamePadDevice>.Broadcast("GamePadListener", GamePadController.Instance.CurrentDevice);
		}
	}
	
	void CheckTouch()
	{
		int touches = iPhoneInput.touchCount;
		
		// Three or more touches send nothing and leave both latches as they were.
		if (touches > 0)
		{
			if (touches == 1)
			{
				// if still pinching tell the pinch routine that the pinch has stopped....
				if (PinchLatch == true)
				{
					PinchLast();
				}
				
				for (int i = 0; i < touches; i++)
				{
					Touch touch = UnityEngine.Input.GetTouch(i);
					
					TouchPhase phase = touch.phase;
					
					Vector3 pos = Vector3.zero;
					pos.x = touch.position.x;
					pos.y = touch.position.y;
					
					if (touch.tapCount == 2 && touch.phase == TouchPhase.Began)
					{
						DoubleTouch(pos);
					}
				
					// if no down touches then dont look for a up touch
					if (touch.phase == TouchPhase.Began && TapLatch == false)
					{
						// send tap message
						TouchTap(touch.fingerId, pos);
						
						TapLatch = true;
					}
					
					// if no up touches then dont look for a drag
					if (touch.phase == TouchPhase.Moved && TapLatch == true)
					{
						// send drag message
						TouchHeld(touch.fingerId, pos);
					}
					
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						if (TapLatch == true)
						{
							// send up message
							TouchRelease(touch.fingerId, pos);
						
							TapLatch = false;
						}
					}
				}
			}
			else if (touches == 2)
			{
				// stop fake touch if there was one
				TapLatch = false;
				
				// if running pinch make pinch events - make the events..
				Touch touch0 = UnityEngine.Input.GetTouch(0);
			
				Vector3 touchpos0;
				touchpos0.x = touch0.position.x;
				touchpos0.y = touch0.position.y;
				touchpos0.z = 0;
				
				Touch touch1 = UnityEngine.Input.GetTouch(1);
		
				Vector3 touchpos1;
				touchpos1.x = touch1.position.x;
				touchpos1.y = touch1.position.y;
				touchpos1.z = 0;

				if (PinchLatch == false)
				{
					PinchLatch = true;
					PinchFirst(touchpos0, touch0.fingerId, touchpos1, touch1.fingerId);
				}
				else
				{
					PinchUpdate(touchpos0, touch0.fingerId, touchpos1, touch1.fingerId);
				}
				return;
			}
		}
		else
		{
			TapLatch = false;
			
			if (PinchLatch == true)
			{
				PinchLast();
			}
		}
	}
	
	void CheckMouse()
	{
		Vector3 mousePosition = UnityEngine.Input.mousePosition;
		
		//constrain mouse to screen - sometimes it goes outside
		mousePosition.x = Mathf.Clamp(mousePosition.x, 0, Screen.width);
		mousePosition.y = Mathf.Clamp(mousePosition.y, 0, Screen.height);
		mousePosition.z = 0;
		
		// Releasing the right button stands in for a double tap.
		if (UnityEngine.Input.GetMouseButtonUp(1))
		{
			// send the double touch message
			DoubleTouch(mousePosition);
		}
		
		if (UnityEngine.Input.GetMouseButton(0)) 
		{
			if (UnityEngine.Input.GetKey(KeyCode.LeftShift))
			{
				if (TouchDown == true)
				{
					TouchRelease(0, mousePosition);
				}
				
				if (PinchLatch == false)
				{
					// A fixed second finger 300 px left of where the shift-drag began, so moving
					// the mouse changes both distance and angle.
					MousePinchFirst = mousePosition + new Vector3(-300, 0, 0);
					
					PinchLatch = true;
					PinchFirst(MousePinchFirst, 0, mousePosition, 1);
				}
				else
				{
					PinchUpdate(MousePinchFirst, 0, mousePosition, 1);
				}
			}
			else
			{
				if (PinchLatch == true)
				{
					PinchLast();
				}
				
				// touch has been pressed
				if (TouchDown == false)
				{
					// make sure we have not released a touch first							
					 if (UnityEngine.Input.GetMouseButtonDown(0))
					{
						TouchDown = true;
						
						// send tap message
						TouchTap(0, mousePosition);
					}					
				}
				else
				{
					//otherwise check for another down, or a release
					
					// if there is an up touch then see if it has been released
					if (UnityEngine.Input.GetMouseButtonUp(0))
					{
						// send up message
						TouchDown = false;
						TouchRelease(0, mousePosition);
					}
					else
					{
						// otherwise look for a drag
						if (LastTouchPosition != mousePosition)
						{
							// send held message
							TouchHeld(0, mousePosition);
						}
					}
				}
			}
		}
		else
		{
			if (PinchLatch == true)
			{
				PinchLast();
			}
			
			// touch has been released
			if (TouchDown == true)
			{
				// send up message
				TouchDown = false;
				TouchRelease(0, mousePosition);
			}
		}
				
		//save last touch position
		LastTouchPosition = mousePosition;	
	}

	void PinchFirst(Vector3 v0, int id0, Vector3 v1, int id1)
	{
		PinchFirstDistance = Vector3.Distance(v0, v1);
		PinchFirstAngle = GetAngle(v0, v1);
		
		Messenger<float>.Broadcast("PinchFirstDistance", 0);
		Messenger<float>.Broadcast("PinchFirstAngle", PinchFirstAngle);
	}

	void PinchUpdate(Vector3 v0, int id0, Vector3 v1, int id1)
	{
		float dist = Vector3.Distance(v0, v1);
		// A per-frame change, not a change since the pinch began: distances 100, 110, 115 give 10,
		// then 5.
		PinchDistance = dist - PinchFirstDistance;
		PinchFirstDistance = dist;
		
		float Angle = GetAngle(v0, v1);
		PinchAngle = CalculateDifferenceBetweenAngles(PinchFirstAngle, Angle);
		PinchFirstAngle = Angle;
		
		Messenger<float>.Broadcast("PinchDistance", PinchDistance);
		Messenger<float>.Broadcast("PinchAngle", PinchAngle);
	}
	
	void PinchLast()
	{
		PinchLatch = false;
		
		Messenger<float>.Broadcast("PinchLastDistance", 0);
		Messenger<float>.Broadcast("PinchLastAngle", 0);
	}
	
	float GetAngle(Vector3 P1, Vector3 P2)
	{
		float ang;
		Vector3 dir = new Vector3(-1, 0, 0);
		
		Vector3 pos = P2-P1;
		
		ang = Vector3.Angle(pos, dir);
		

		
		// Vector3.Angle is unsigned (0..180), so points at or above P1 are mirrored to give a full
		// turn. P2 straight above P1 gives 270, straight below gives 90.
		if (P1.y <= P2.y)
		{
			ang = 360-ang;
		}
		

   		return ang;
	}

	/// <summary>
	/// Wraps the change into -180..180 so crossing 0/360 is not a near-full turn: 350 to 10 gives
	/// +20, not -340.
	/// </summary>
	float CalculateDifferenceBetweenAngles(float a0, float a1)
	{
	    //Your direction pointer is a0; the direction you want is a1.
		float rtn = a1-a0;
	
	    //If rtn is smaller than -180, add 360. This means turning right instead of left. You can also steer this way.
	    for (;rtn<-180;rtn+=360);
	
	    //If rtn is bigger than 180, subtract 360. This means turning left instead of right. You can also steer this way.
	    for (;rtn>180;rtn-=360);
	
	    return rtn;
	}

	void TouchTap(int num, Vector3 pos)
	{
		TouchInformation TI = new TouchInformation(num, (int)pos.x, (int)pos.y);
		
		Messenger<TouchInformation>.Broadcast("TouchTap", TI);
	}
	
	void DoubleTouch(Vector3 pos)
	{
		TouchInformation TI = new TouchInformation(-1, (int)pos.x, (int)pos.y);
		
		Messenger<TouchInformation>.Broadcast("DoubleTouch", TI);
	}

	void TouchRelease(int num, Vector3 pos)
	{
		TouchInformation TI = new TouchInformation(num, (int)pos.x, (int)pos.y);
		
		Messenger<TouchInformation>.Broadcast("TouchRelease", TI);
	}
	
	void TouchHeld(int num, Vector3 pos)
	{
		TouchInformation TI = new TouchInformation(num, (int)pos.x, (int)pos.y);
		
		Messenger<TouchInformation>.Broadcast("TouchHeld", TI);
	}
}
