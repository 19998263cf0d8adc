// Menu bars (BarControl).
public static class Bar
{
	// Text alignments of AssetControlMgr.SetAlignment.
	public enum Align
	{
		Left = 1
	}
}
