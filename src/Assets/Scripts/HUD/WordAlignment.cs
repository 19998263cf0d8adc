// Text alignments of AssetControlMgr.SetAlignment.
public static class WordAlignment
{
	public const int Right = 1;
}
