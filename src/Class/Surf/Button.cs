/*
 * Reports whether a touch rests on a GUI texture's screen rect, widened by 8 pixels on each side.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	public GUITexture buttonBackground;
	private float minX, maxX;
	private float minY, maxY;

	private float buttonBorder = 8f;

	void Awake () {
		Rect rect = buttonBackground.GetScreenRect();
		// The rect is captured once, so later moves or resizes of the texture go unseen.
		minX = rect.xMin - buttonBorder;
		maxX = rect.xMax + buttonBorder;
		minY = rect.yMin - buttonBorder;
		maxY = rect.yMax + buttonBorder;
	}

	void Update () {
	
	}

	public bool IsPressed() {
		for (int i = 0; i < Input.touchCount; i ++) {
			Touch touch = Input.touches[i];
			// Ended or cancelled touches don't count, and the bounds test is strict.
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
				if (touch.position.x > minX && touch.position.x < maxX && touch.position.y > minY && touch.position.y < maxY) {
					return true;
				}
			}
		}

		return false;
	}
}
