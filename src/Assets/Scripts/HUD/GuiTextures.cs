// Bar textures of AssetControlMgr.SetGuiTexture.
public static class GuiTextures
{
	public const int None = 0;
	public const int TextBarF3 = 1;
}
