/*
 * Runs a balance mini-game in which a ball on a bar follows balanceValue within [-1, 1]. Every
 * 0.01 to 0.1 seconds SetRandomForce picks a new direction, and the value moves in that direction
 * only while the player's tilt or stick input agrees with it. Display and Hide toggle both the
 * sprites and the simulation.
 */
using UnityEngine;

public class Balance : MonoBehaviour
{	
	public GameObject SprBalanceBar;
	public GameObject SprBalanceBall;
	
	public UISprite BalanceBarScript;
	public UISprite BalanceBallScript;
	
	private float halfBarWidth;
		
	public float balanceValue;

	private bool isActive = false;
	
	private float currentTime;
	
	private float lastTime;
	
	private float minTime = 0.01f;
	
	private float maxTime = 0.1f;
	
	private bool positive = true;
	
	private float incrementValue = 0.75f;
	
	// Use this for initialization
	void Start ()
	{
		halfBarWidth = 59;
		balanceValue = 0;
		
		SetRandomForce();
		
		Hide();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isActive)
		{
			if (lastTime + currentTime < Time.time)
			{
				SetRandomForce();
			}
			
			// Left is a negative accelerometer y, or a positive left-stick x when a gamepad is
			// connected, and LandscapeRight flips either reading.
			bool leftKeyPressed = Input.acceleration.y < 0;
			
			if (GamePadController.Instance.CurrentDevice != null)
			{
				Vector2 axisValue = GamePadController.Instance.CurrentDevice.GetAxisValue( GamePadAxis.Axis_LeftStick );
				leftKeyPressed = axisValue.x > 0;
			}
			
			if (iPhoneSettings.screenOrientation == iPhoneScreenOrientation.LandscapeRight)
			{
				if (leftKeyPressed)
				{
					leftKeyPressed = false;
				}
				else
				{
					leftKeyPressed = true;
				}
			}
			
			float change = 0;

			if (positive == leftKeyPressed)
			{
				if (positive)
				{
					change = incrementValue;
					
				}
				else
				{
					change = -incrementValue;
				}
			}

			// At 0.75 per second, agreeing input takes about 1.3 s to push the ball from the
			// centre to one end.
			balanceValue += change * Time.deltaTime;
			
			balanceValue = Mathf.Clamp(balanceValue, -1, 1);
			
			SetBallPos();
		}
	}
	
	public void Display()
	{
		BalanceBarScript.Display(true);
		BalanceBallScript.Display(true);
		
		balanceValue = 0;
		
		isActive = true;
	}
	
	public void Hide()
	{
		BalanceBarScript.Display(false);
		BalanceBallScript.Display(false);
		
		isActive = false;
	}
	
	private void SetBallPos()
	{
		Vector3 temp = SprBalanceBall.transform.localPosition;
		// A halfBarWidth of 59 maps -1..1 to local x positions -59..59.
		temp.x = halfBarWidth * balanceValue;
		SprBalanceBall.transform.localPosition = temp;
	}
	
	private void SetRandomForce()
	{
		lastTime = Time.time;
		currentTime = Random.Range(minTime, maxTime);
		positive = Random.Range(0, 2) == 1;
	}
}
