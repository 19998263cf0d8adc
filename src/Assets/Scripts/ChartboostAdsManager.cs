/*
 * Shows Chartboost interstitial ads through static calls. One ad is preloaded at start and another
 * after each ad is shown, unless a stored purchase flag or UpgradedGame blocks ads. isAdShowing
 * acts as that block: showAd requests an ad only while it is false. WaitingForAd turns true when
 * an ad is requested and back to false when Chartboost reports the ad failed to load, was shown,
 * was dismissed or was closed.
 */
using UnityEngine;

public class ChartboostAdsManager : MonoBehaviour {
	
	/// <summary>
	/// Setting this to true stops showAd from requesting ads. Awake clears it; Start or
	/// UpgradedGame can set it.
	/// </summary>
	public static bool isAdShowing = false;
	public static bool WaitingForAd = false;
	

	void Awake () 
	{
		RegisterActions();
		Chartboost.CBBinding.init( "YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE" );
		isAdShowing = false;
	}
	
	void Start()
	{
		// A stored value of 1 under "SEPurchased" blocks ads and skips preloading; otherwise one
		// interstitial is cached so showAd has one ready.
		if(PlayerPrefs.GetInt("SEPurchased", 0) == 1)
		{
			isAdShowing = true;
		}
		else
			Chartboost.CBBinding.cacheInterstitial();
	}
		
	
	void Update () 
	{}	
	
	
	void RegisterActions()
	{					
		Chartboost.CBManager.didFailToLoadInterstitialEvent			+= didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent			+= didDismissInterstitialEvent;
		Chartboost.CBManager.didCloseInterstitialEvent				+= didCloseInterstitialEvent;
		Chartboost.CBManager.didClickInterstitialEvent				+= didClickInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent				+= didCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent				+= didShowInterstitialEvent;
	}
	
	private void sessionStarted()
	{
	}
	
	// Called when an interstitial fails to load.
	void didFailToLoadInterstitialEvent( string location, Chartboost.CBManager.CBImpressionError error)
	{
		Debug.Log( "Chartboost :: didFailToLoadInterstitialEvent: " + location + " Error: " + error );	
		WaitingForAd = false;
	}

	// Called when an interstitial has explicitly been dismissed or has timed out.
	void didDismissInterstitialEvent( string location ) 
	{
		Debug.Log( "Chartboost :: didDismissInterstitialEvent: " + location );
		WaitingForAd = false;
	}

	// Called after an interstitial has been closed.
	void didCloseInterstitialEvent( string location ) 
	{
		Debug.Log( "Chartboost :: didCloseInterstitialEvent: " + location );
		WaitingForAd = false;
	}

	// Called after an interstitial has been clicked.
	void didClickInterstitialEvent( string location ) 
	{
		Debug.Log( "Chartboost :: didClickInterstitialEvent: " + location );
	}

	// Called when an interstitial is cached (you can display the interstitial at this point).
	void didCacheInterstitialEvent( string location ) 
	{
		Debug.Log( "Chartboost :: didCacheInterstitialEvent: " + location );
	}

	// Called when an interstitial is displayed on screen.
	void didShowInterstitialEvent( string location ) 
	{
		Debug.Log( "Chartboost :: didShowInterstitialEvent: " + location );
		WaitingForAd = false;
		// Caches the next interstitial right away so a later showAd call has one ready.
		Chartboost.CBBinding.cacheInterstitial();
	}
	
	void UnRegisterActions()
	{
		// CBManager's events are static and keep a reference to this component. Removing the
		// handlers in OnDestroy stops a destroyed instance from still receiving callbacks.
		Chartboost.CBManager.didFailToLoadInterstitialEvent			-= didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent			-= didDismissInterstitialEvent;
		Chartboost.CBManager.didCloseInterstitialEvent				-= didCloseInterstitialEvent;
		Chartboost.CBManager.didClickInterstitialEvent				-= didClickInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent				-= didCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent				-= didShowInterstitialEvent;
	}
	
	/// <summary>
	/// Does nothing while ads are blocked. Otherwise it requests the interstitial and sets
	/// WaitingForAd until one of the result events clears it.
	/// </summary>
	public static void showAd()
	{		
		if(!isAdShowing)
		{
			Chartboost.CBBinding.showInterstitial();
			WaitingForAd = true;
		}
		
	}
	
	void OnDestroy()
	{			
		UnRegisterActions();
	}

	public static void UpgradedGame()
	{
		isAdShowing = true;
	}
	
	
}
