/*
 * Reports whether any active touch lies on a GUI button. It uses the button's screen rectangle,
 * read once in Awake and widened by buttonBorder on every side.
 */
using UnityEngine;

public class TurboButton : MonoBehaviour
{
	public GUITexture			buttonBackground;
	public GUIText				buttonText;
	
	private float				minX;
	private float				maxX;
	private float				minY;
	private float				maxY;
	
	private float				buttonBorder = 8.0f;
	
	private void Awake()
	{
		Rect rect = buttonBackground.GetScreenRect();
		
		minX = rect.xMin - buttonBorder;
		maxX = rect.xMax + buttonBorder;
		minY = rect.yMin - buttonBorder;
		maxY = rect.yMax + buttonBorder;
	}
	
	private void Update ()
	{	
	}
	
	public bool IsPressed()
	{
		for(int i=0; i <Input.touchCount; i++)
		{
			Touch t = Input.touches[i];
			// Ended and cancelled touches are skipped. The bounds are strict, so a touch exactly
			// on the widened edge does not count.
			if(t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
			{
				if(t.position.x > minX)
				if(t.position.x < maxX)
				if(t.position.y > minY)
				if(t.position.y < maxY)
				{
					return true;
				}
			}
		}
			return false;
	}
}
