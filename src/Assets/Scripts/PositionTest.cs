/*
 * Keeps a GUITexture beside a 3D text each frame: it projects the text's world position to screen
 * pixels, then places the texture's left edge 10 pixels before it, vertically centred.
 */
using UnityEngine;

public class PositionTest : MonoBehaviour
{
	public GUITexture positionTexture;
	public TextMesh position3DText;
	public Vector3 screenCoords;
	private float marginOffset = 10f;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		screenCoords = Camera.main.WorldToScreenPoint(position3DText.transform.position);
		Rect new_pixelInset = positionTexture.pixelInset;
		new_pixelInset.x = screenCoords.x - marginOffset;
		// Half the inset height is subtracted so the texture's middle aligns with the text's
		// screen y.
		new_pixelInset.y = screenCoords.y - 0.5f * new_pixelInset.height;
		positionTexture.pixelInset = new_pixelInset;
		
	}
}
