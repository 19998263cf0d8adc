// Stand-in of the Chartboost ads plug-in (not Chartboost's code). No ad network here: an interstitial that is
// cached or shown fails to load, a frame later as the network would answer.
using System;
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		public static void init(string appId, string appSignature)
		{
			Debug.Log("Chartboost: init");
		}

		public static void cacheInterstitial()
		{
			Debug.Log("Chartboost: cacheInterstitial");
			CBManager.Fail("Default");
		}

		public static void showInterstitial()
		{
			Debug.Log("Chartboost: showInterstitial");
			CBManager.Fail("Default");
		}
	}

	public class CBManager : MonoBehaviour
	{
		public enum CBImpressionError
		{
			Internal,
			NoAdFound
		}

		public static event Action<string, CBImpressionError> didFailToLoadInterstitialEvent;
		public static event Action<string> didDismissInterstitialEvent;
		public static event Action<string> didCloseInterstitialEvent;
		public static event Action<string> didClickInterstitialEvent;
		public static event Action<string> didCacheInterstitialEvent;
		public static event Action<string> didShowInterstitialEvent;

		static CBManager instance;
		string failed;

		internal static void Fail(string location)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("CBManager");
				DontDestroyOnLoad(go);
				instance = (CBManager)go.AddComponent(typeof(CBManager));
			}
			instance.failed = location;
		}

		void Update()
		{
			if (failed == null)
				return;
			string location = failed;
			failed = null;
			if (didFailToLoadInterstitialEvent != null)
				didFailToLoadInterstitialEvent(location, CBImpressionError.NoAdFound);
		}
	}
}
