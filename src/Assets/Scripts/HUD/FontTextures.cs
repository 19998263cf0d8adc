// Fonts of AssetControlMgr.SetFont (BarControl.fonts).
public static class FontTextures
{
	public const int SmallChunkyFont = 0;
	public const int ChunkyFont = 1;
	public const int ChunkyEditFont = 2;
}
