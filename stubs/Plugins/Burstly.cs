// Stand-in of the Burstly ads and currency plug-in (not Burstly's code): no ad network here, so no callback comes.
using UnityEngine;

public static class BurstlyAds
{
	public static void setCallbackGameObjectName(string name)
	{
		Debug.Log("Burstly: ads callbacks to " + name);
	}
}

public static class BurstlyCurrency
{
	public static void setCallbackGameObjectName(string name)
	{
		Debug.Log("Burstly: currency callbacks to " + name);
	}
}
