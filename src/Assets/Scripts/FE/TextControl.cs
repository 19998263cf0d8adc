/*
 * Draws one string twice, as text and as a shadow 2 pixels right and 2 pixels down, and keeps the
 * two in step.
 */
using UnityEngine;

public class TextControl : MonoBehaviour
{
	public GUIText Text;
	public GUIText Shadow;

	public void SetText(string text)
	{
		Text.text = text;
		Shadow.text = text;
	}

	public void SetPos(float x, float y)
	{
		Text.pixelOffset = new Vector2(x, y);
		Shadow.pixelOffset = new Vector2(x + 2, y - 2);
	}

	public void SetPosX(float x)
	{
		SetPos(x, Text.pixelOffset.y);
	}

	public void SetColor(Color colour)
	{
		// Only the front text is recoloured; the shadow keeps its own colour.
		Text.material.color = colour;
	}

	public void SetAnchor(int anchor)
	{
		Text.anchor = (TextAnchor)anchor;
		Shadow.anchor = (TextAnchor)anchor;
	}

	public void EnableShadow(bool enable)
	{
		Shadow.enabled = enable;
	}
}
