// Stand-in of the Unity engine (not Unity's code): GUITexture and GUIText, placed on the screen by their transform's
// position (0..1 of the screen), scale and pixel inset or offset; nothing is drawn, their screen rectangles are real.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum TextAlignment
	{
		Left,
		Center,
		Right
	}

	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect()
		{
			return new Rect(0f, 0f, 0f, 0f);
		}

		public bool HitTest(Vector3 screenPosition)
		{
			return GetScreenRect().Contains(screenPosition);
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w * 0.5f + pixelInset.x, p.y * Screen.height - h * 0.5f + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public Vector2 pixelOffset;
		public int fontSize;
		Material textMaterial;

		public Material material
		{
			get
			{
				if (textMaterial == null)
					textMaterial = new Material();
				return textMaterial;
			}
			set { textMaterial = value; }
		}

		/// <summary>The text's box, from a glyph of about half the font size wide and the font size high.</summary>
		public override Rect GetScreenRect()
		{
			// A fontSize of 0, which in Unity means the font's own size, is taken here as 16
			// pixels.
			float size = fontSize > 0 ? fontSize : 16f;
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			float w = longest * size * 0.5f, h = lines.Length * size;
			Vector3 p = transform.position;
			float x = p.x * Screen.width + pixelOffset.x, y = p.y * Screen.height + pixelOffset.y;
			int column = (int)anchor % 3, row = (int)anchor / 3;
			return new Rect(x - w * column * 0.5f, y - h + h * row * 0.5f, w, h);
		}
	}
}
