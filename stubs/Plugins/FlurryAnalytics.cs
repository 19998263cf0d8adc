// Stand-in of the Flurry analytics plug-in (not Flurry's code): events are written to the log, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAnalytics
{
	public static void StartSession(string apiKey)
	{
		Debug.Log("Flurry: session started");
	}

	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log("Flurry: " + eventName + " " + string.Join(",", parameters));
	}

	public static void LogEvent(string eventName, bool isTimed)
	{
		Debug.Log("Flurry: " + eventName);
	}

	public static void EndSession()
	{
		Debug.Log("Flurry: session ended");
	}
}
