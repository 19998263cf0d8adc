// Backgrounds of AssetControlMgr.SetBackground.
public static class BackgroundTextures
{
	public const int MenuBackground1 = 3;
}
