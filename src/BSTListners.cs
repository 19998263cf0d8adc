/*
 * Keeps the game's edition flags in step with Google Play billing results: while enabled, the
 * component handles three GoogleIABManager events, and each handler writes Interface.Version, the
 * "SEPurchased" PlayerPrefs int and Intro.IS_FULL_VERSION together. A successful purchase, or an
 * inventory holding the upgrade product, selects the full edition, while an inventory without it
 * or a failed query selects the free one.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;

public class BSTListners : MonoBehaviour
{

	#region unity

	void OnEnable()
	{
		GoogleIABManager.queryInventorySucceededEvent += queryInventory;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceeded;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailed;

	}

	/// <summary>
	/// The events are static, so the handlers are removed here to stop calls into a disabled or
	/// destroyed component.
	/// </summary>
	void OnDisable()
	{		GoogleIABManager.queryInventorySucceededEvent -= queryInventory;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailed;
	}

	#endregion


	void queryInventory( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) ); 
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );

		foreach (GooglePurchase purchase in purchases)
		{
			if (purchase.productId == "com.allelor.bstse.upgrade")
			{
				Interface.Version = Interface.GameVersion.SE;
				PlayerPrefs.SetInt("SEPurchased",1);
				Intro.IS_FULL_VERSION = true;
				// Returning on the first match skips the free-edition defaults below.
				return;
			}
		}
		
		Interface.Version = Interface.GameVersion.SEFREE;
		PlayerPrefs.SetInt("SEPurchased",0);
		Intro.IS_FULL_VERSION = false;
	}
	
	
	void purchaseSucceeded( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		Interface.Version = Interface.GameVersion.SE;
		PlayerPrefs.SetInt("SEPurchased",1);
		Intro.IS_FULL_VERSION = true;
		FlurryAnalytics.LogEvent("game_upgraded", false);
		ChartboostAdsManager.UpgradedGame();
	}
	
	void queryInventoryFailed( string error )
	{
		Debug.Log( "Error Retreving Inventory from Store: " + error);
		// A failed query resets SEPurchased to 0 even if it was 1 before.
		Interface.Version = Interface.GameVersion.SEFREE;
		PlayerPrefs.SetInt("SEPurchased",0);
		Intro.IS_FULL_VERSION = false;
	}
	
}
