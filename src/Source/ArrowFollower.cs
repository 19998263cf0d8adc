/*
 * Draws the gamepad's Y button icon, 64 pixels scaled by Resolution.Scale, beside the arrow's
 * screen position. With no gamepad, or with the arrow hidden, it clears the texture and parks the
 * inset far off screen.
 */
using UnityEngine;


public class ArrowFollower : MonoBehaviour
{
	public Arrow arrow;
	public Texture ButtonTexture;
	
	void Start()
	{		
		if( GamePadController.Instance.CurrentDevice != null )
		{
			// Find the texture that corresponds to the button.
			ButtonTexture = GamePadController.Instance.CurrentDevice.GetButtonTexture( GamePadButton.Button_Y );
		}
	}
	
	void Update()
	{
		if (GamePadController.Instance.CurrentDevice == null)
		{
			guiTexture.texture = null;
			guiTexture.pixelInset = new Rect(10000, 10000, 1, 1);
			return;
		}
		
		var relativePos = Camera.main.WorldToScreenPoint(arrow.transform.position);

		// The inset's lower-left corner sits 32 scaled pixels left of and above the arrow's
		// projected point.
		guiTexture.pixelInset = new Rect(relativePos.x - 32 * Resolution.Scale, relativePos.y + 32 * Resolution.Scale, 64 * Resolution.Scale, 64 * Resolution.Scale);
		
		if (arrow.renderer.enabled && arrow.gameObject.active)
		{
			guiTexture.texture = ButtonTexture;
		}
		else
		{
			guiTexture.texture = null;
			guiTexture.pixelInset = new Rect(10000, 10000, 1, 1);
		}
	}
}
