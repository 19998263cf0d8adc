/*
 * Sets the texture, tint and pixel-inset size or position of the object's GUITexture and hit-tests
 * a screen point against it; each inset setter keeps the other two values.
 */
using UnityEngine;

public class Icons : MonoBehaviour {
	public void SetTexture (Texture texture) {
		guiTexture.texture = texture;
	}

	public void SetSize (float width, float height) {
		Rect r = guiTexture.pixelInset;
		r.width = width;
		r.height = height;
		guiTexture.pixelInset = r;
	}

	public void SetPos (float x, float y) {
		Rect r = guiTexture.pixelInset;
		r.x = x;
		r.y = y;
		guiTexture.pixelInset = r;
	}

	public void SetColor (Color color) {
		guiTexture.color = color;
	}

	public bool CheckHit (float x, float y) {
		return guiTexture.HitTest(new Vector3(x, y, 0));
	}
}
