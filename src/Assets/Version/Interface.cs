// The game's version: which build runs (read by BSTListners, Upgrade, GameManager, Version and the tutorials)
// and whether every beach was unlocked.
public class Interface
{
	public enum GameVersion
	{
		VERIZON,
		ANDROID,
		IOS,
		SE,
		SEFREE,
		DALRADEX,
		Indo
	}

	public static GameVersion Version;

	public static bool HasAllBeachesUnlocked;
}
