/*
 * Eases a GUITexture logo toward a target position given in screen fractions and converts it to a
 * pixel inset each frame, centred on that point. SetPosition snaps both the current and the target
 * position, while SetTarget moves only the target.
 */
using UnityEngine;

public class LogoControl : MonoBehaviour
{

	const float Speed = 5;
	
	float PositionX;
	float PositionY;
	float TargetX;
	float TargetY;
	public float W;
	public float H;

	GUITexture logo;
	
	// Use this for initialization
	void Start ()
	{
		logo = (GUITexture)GetComponent (typeof(GUITexture));
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each frame closes a Speed * smoothDeltaTime share of the remaining gap; at 0.02 seconds
		// that is one tenth.
		PositionX += (TargetX - PositionX) * (Speed * Time.smoothDeltaTime);
		PositionY += (TargetY - PositionY) * (Speed * Time.smoothDeltaTime);

		Rect x = logo.pixelInset;
		// A position of 0.5 on an 800-pixel-wide screen with W = 100 gives an inset x of 350.
		x.x = (PositionX * Screen.width) - (W / 2);
		x.y = (PositionY * Screen.height) - (H / 2);
		x.width = W;
		x.height = H;
		logo.pixelInset = x;
	}
	
	public bool AtTarget ()
	{
		float dx = Mathf.Abs (PositionX - TargetX);	
		float dy = Mathf.Abs (PositionY - TargetY);	

		// The logo counts as arrived when it is within 0.05 of a screen fraction on both axes.
		if (dx < 0.05f && dy < 0.05f) {
			return true;
		} else {
			return false;
		}
	}
	
	public void SetActive (bool a)
	{

	}
	

	public void SetTarget (float X, float Y)
	{
		TargetX = X;
		TargetY = Y;

	}
	
	public void SetSize (float w, float h)
	{
		W = Mathfx.KeepAspectScreen(w);
		H = Mathfx.KeepAspectScreen(h);
	}
	
	public void SetPosition (float X, float Y)
	{
		PositionX = X;
		PositionY = Y;
		TargetX = X;
		TargetY = Y;
	}
}
