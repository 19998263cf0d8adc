/*
 * Slides a GUITexture toward a target point given in screen fractions, centered on that point,
 * easing toward it each frame.
 */
using UnityEngine;

public class MenuControl : MonoBehaviour 
{
	const float Speed = 5f;
	
	float PositionX;
	float PositionY;
	
	float TargetX;
	float TargetY;
	
	public float W = 360;
	public float H = 340;
	
	GUITexture menu;
	
	void Awake()
	{
		menu = GetComponent(typeof(GUITexture)) as GUITexture;
	}
	
	void Update()
	{
		// Each frame closes Speed * smoothDeltaTime of the remaining gap, for example 10% at 0.02
		// s, so the texture slows as it nears the target.
		PositionX += (TargetX - PositionX) * (Speed * Time.smoothDeltaTime);
		PositionY += (TargetY - PositionY) * (Speed * Time.smoothDeltaTime);
		
		Rect r = menu.pixelInset;
		// Subtracting half of W and H centers the texture on the point. For example, x = 0.5 on a
		// 1000 px wide screen with W = 360 gives an inset of 320.
		r.x = (PositionX * Screen.width) - W / 2f;
		r.y = (PositionY * Screen.height) - H / 2f;
		r.width = W;
		r.height = H;
		menu.pixelInset = r;
	}
	
	public bool AtTarget()
	{
		float x = Mathf.Abs(PositionX - TargetX);
		float y = Mathf.Abs(PositionY - TargetY);
		
		// Easing never lands exactly on the target, so AtTarget allows a gap of 0.05 on each axis.
		if(x < 0.05f && y < 0.05f)
		{
			return true;
		}				
		return false;
	}
	
	public void SetActive(bool a)
	{
	}
	
	public void SetTarget(float X, float Y)
	{
		TargetX = X;
		TargetY = Y;
	}
	
	public void SetSize(float w, float h)
	{
		W = w;
		H = h;
	}
	
	public void SetPosition(float X, float Y)
	{
		PositionX = X;
		PositionY = Y;
		
		Rect r = menu.pixelInset;
		r.x = (PositionX * Screen.width) - W / 2f;
		r.y = (PositionY * Screen.height) - H / 2f;
		r.width = W;
		r.height = H;
		menu.pixelInset = r;
		
		// The target is set to the new position, so the texture stays put until SetTarget is
		// called.
		TargetX = X;
		TargetY = Y;
	}
}
