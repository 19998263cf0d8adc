/*
 * Receives string callbacks from the Burstly ads and currency plugins and turns them into
 * Messenger broadcasts of the event names declared here. Start registers this GameObject's name as
 * the callback target for both, and BurstlyCallback sorts each message by its exact text or its
 * numeric flag.
 */
using UnityEngine;

public class BurstlyEvents : MonoBehaviour
{
    public const string BurstlyAdsEventSucceeded = "BurstlyAdsEventSucceeded";
    public const string BurstlyAdsEventFailed    = "BurstlyAdsEventFailed";

    public const string BurstlyAdsEventTakeoverFullscreen = "BurstlyAdsEventTakeoverFullscreen";
    public const string BurstlyAdsEventDismissFullscreen  = "BurstlyAdsEventDismissFullscreen";
    public const string BurstlyAdsEventHidden = "BurstlyAdsEventHidden";
    public const string BurstlyAdsEventShown  = "BurstlyAdsEventShown";
    public const string BurstlyAdsEventCached  = "BurstlyAdsEventCached";
    public const string BurstlyAdsEventClicked = "BurstlyAdsEventClicked";
		
	// The two responses are:
	// 
	// BurstlyCurrencyEventUpdateSucceeded
	// BurstlyCurrencyEventUpdateFailed
	//
    public const string BurstlyCurrencyEventUpdateSucceeded = "BurstlyCurrencyEventUpdateSucceeded";
    public const string BurstlyCurrencyEventUpdateFailed    = "BurstlyCurrencyEventUpdateFailed";

    void Start ()
    {
        // Set the object name in the unity3d message.
        BurstlyAds.setCallbackGameObjectName (this.gameObject.name);
        BurstlyCurrency.setCallbackGameObjectName (this.gameObject.name);
    }
	
	//
	// All the same callback type, the result of the call is differentiated by the message
	//
	void BurstlyCallback(string message)
	{
		//
		// BurstlyCurrency
		//
		if(message == "UPDATED")
		{
			// Plain currency replies are matched whole and handled before any parsing.
			Messenger.Broadcast(BurstlyCurrencyEventUpdateSucceeded);
			return;
		}
		if(message == "FAILED")
		{
			Messenger.Broadcast(BurstlyCurrencyEventUpdateFailed);
			return;
		}
		
		// Not a valid message
		if (!message.Contains("|"))
		{
			return;
		}
	
		string[] m = message.Split(new char[]{'|'});
		// Ad messages must have the form action|flags, with exactly one separator and both parts
		// non-empty; anything else is dropped.
		if (m.Length != 2)
		{
			return;
		}
	
		// get the action
		string action = m[0];
		string flags  = m[1];
		if (action.Length == 0)
		{
			return;
		}
	
		// get the flags if they're there
		if (flags.Length == 0)
		{
			return;
		}
		// int.Parse throws on a non-numeric flag part.
		int iFlags = int.Parse(flags);
		
		string eventType = string.Empty;
		
		// Flags are compared as whole values, not bits, so 3 matches nothing. For example x|64
		// broadcasts the shown event, while 2, 8, 16 and 128 only clear AddsManager.WaitingForAd
		// and broadcast nothing.
		if(iFlags == 1)
		{
			eventType = BurstlyAdsEventSucceeded ;
		}
		
		if(iFlags == 2)
		{
			AddsManager.WaitingForAd = false;
		}
		
		if(iFlags==4)
		{
			eventType = BurstlyAdsEventFailed ;
		}
		if(iFlags == 8)
		{
			AddsManager.WaitingForAd = false;
		}
		if(iFlags == 16)
		{
			AddsManager.WaitingForAd = false;
		}
		
		if(iFlags == 32)
			eventType = BurstlyAdsEventDismissFullscreen ;
		if(iFlags == 64)
		{
			eventType = BurstlyAdsEventShown ;
		}
		if(iFlags == 128)
		{
			AddsManager.WaitingForAd = false;
		}
		
		if(eventType == string.Empty)
		{
			return;
		}
		
		Messenger.Broadcast(eventType);
	}
}
