using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the start, with a prefs file of the test's own, and drives it with commands.</summary>
public static class Play
{
	public static string Start()
	{
		// A new file in the temp folder for each start, so no test reads prefs another one wrote.
		string prefs = Path.Combine(Path.GetTempPath(), "surf-test-" + Guid.NewGuid().ToString("N") + ".txt");
		Program.Start(prefs);
		return prefs;
	}

	/// <summary>Runs typed commands and answers what they printed.</summary>
	public static string Run(string commands)
	{
		StringWriter output = new StringWriter();
		// Only what these commands print is answered.
		Program.Run(new StringReader(commands), output);
		return output.ToString();
	}

	/// <summary>The splash and front end, then a beach chosen as FEMaster.LoadGame does (GameType 0 career, 1 timed),
	/// with a pad connected and tilt control if asked, and the session loaded through LOADING.</summary>
	public static GameManager Session(string beach, int gameType, string pad, bool tilt)
	{
		Start();
		Run("wait 3");
		// ControllerMode 1 is tilt, as in the options test.
		PlayerPrefs.SetInt("ControllerMode", tilt ? 1 : 0);
		if (pad != null)
			Run("pad " + pad);
		// A fixed seed brings the same waves on every run.
		UnityEngine.Random.seed = 1;
		PlayerPrefs.SetString("location", beach);
		PlayerPrefs.SetInt("GameType", gameType);
		// Load 2 is what the front end stores when it starts a beach.
		PlayerPrefs.SetInt("Load", 2);
		Application.LoadLevel("scene_ipad-LOADING");
		// One second is enough for LOADING to load the game, which the next line requires.
		Run("wait 1");
		Assert.Equal("scene_game", Application.loadedLevelName);
		return (GameManager)GameObject.FindWithTag("GameManager").GetComponent(typeof(GameManager));
	}
}
