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
		string prefs = Path.Combine(Path.GetTempPath(), "surf-test-" + Guid.NewGuid().ToString("N") + ".txt");
		Program.Start(prefs);
		return prefs;
	}

	/// <summary>Runs typed commands and answers what they printed.</summary>
	public static string Run(string commands)
	{
		StringWriter output = new StringWriter();
		Program.Run(new StringReader(commands), output);
		return output.ToString();
	}
}
