/*
 * Loads one of three font sets into static fields, chosen by screen height, so other code can read
 * them without holding this instance. Awake runs the choice once and keeps the object across scene
 * loads. updateFont maps a GUIText's current font onto the loaded set, and setFont assigns one by
 * size number.
 */
using UnityEngine;

public class ResManager : MonoBehaviour
{
	public static Font tinyFont;
	public static Font SmallFont;
	public static Font MediumFont;
	public static Font LargeFont;
	
	public ResManager ()
	{
	}
	
	private void Awake ()
	{
		// Up to 480 pixels, up to 900, and above 900 each get their own files. In the middle set,
		// tiny and small load the same font.
		if (Screen.height <= 480) {
			tinyFont = (Font)Resources.Load ("Fonts/BMSPA___");
			SmallFont = (Font)Resources.Load ("Fonts/cordiaud14");
			MediumFont = (Font)Resources.Load ("Fonts/cordiaud16");
			LargeFont = (Font)Resources.Load ("Fonts/cordiaud13");
		} else if (Screen.height <= 900) {
			// iPad
			tinyFont = (Font)Resources.Load ("Fonts/ipadBMSPA___");
			SmallFont = (Font)Resources.Load ("Fonts/ipadBMSPA___");
			MediumFont = (Font)Resources.Load ("Fonts/ipadcordiaub16");
			LargeFont = (Font)Resources.Load ("Fonts/ipadcordiaub21");
		} else {
			tinyFont = (Font)Resources.Load ("Fonts/FHDipadBMSPA___");
			SmallFont = (Font)Resources.Load ("Fonts/FHDcordiaud14");
			MediumFont = (Font)Resources.Load ("Fonts/FHDipadcordiaub16");
			LargeFont = (Font)Resources.Load ("Fonts/FHDipadcordiaub21");
		}
		
		DontDestroyOnLoad (this);
	} // End Awake
	
	// Update is called once per frame
	private void Update ()
	{
	
	}
	
	public Font GetSmallFont ()
	{
		return SmallFont;
	} // End GetSmallFont
	
	public Font GetMediumFont ()
	{
		return MediumFont;
	} // End GetMediumFont
	
	public Font GetLargeFont ()
	{
		return LargeFont;
	} // End GetLargeFont
	
	/// <summary>
	/// A font matches a slot either by one of the listed names or by already being that slot's
	/// loaded font. The material is copied along with the font so the glyphs render from that
	/// font's texture. With no match, the text is left unchanged.
	/// </summary>
	public void updateFont (GUIText Text)
	{
		if (Text.font.name == "ipad BMSPA___ " || Text.font == tinyFont) {
			Text.font = tinyFont;
			Text.material = tinyFont.material;
		} else if (Text.font.name == "cordiaud14" || Text.font == SmallFont) {
			Text.font = SmallFont;
			Text.material = SmallFont.material;
		} else if (Text.font.name == "ipad cordiaub16" || Text.font == MediumFont) {
			Text.font = MediumFont;
			Text.material = MediumFont.material;
		} else if (Text.font.name == "ipad cordiaub21" || Text.font == LargeFont) {
			Text.font = LargeFont;
			Text.material = LargeFont.material;
		}
	}
	
	/// <summary>
	/// Sizes 0 to 3 mean tiny, small, medium and large; any other value leaves the text unchanged.
	/// </summary>
	public void setFont (GUIText text, int size)
	{
		switch (size) {
		case 0:
			text.font = tinyFont;
			text.material = tinyFont.material;
			break;
		case 1:
			text.font = SmallFont;
			text.material = SmallFont.material;
			break;
		case 2:
			text.font = MediumFont;
			text.material = MediumFont.material;
			break;
		case 3:
			text.font = LargeFont;
			text.material = LargeFont.material;
			break;
		}
	} // End setFont
}
