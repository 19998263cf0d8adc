// Stand-in of the Prime31 Google Play in-app billing plug-in (not Prime31's code). This device has no Google Play:
// an inventory query answers, a frame later as the store would, that nothing was bought; a purchase never goes
// through. Only a test's own call (ReportPurchase) may report a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId;
	}
}

public class GoogleSkuInfo
{
	public string productId;

	public override string ToString()
	{
		return "<GoogleSkuInfo> productId: " + productId;
	}
}

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		GoogleIABManager.Instance();
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> info = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
			info.Add(new GoogleSkuInfo { productId = sku });
		GoogleIABManager.Instance().Answer(delegate
		{
			GoogleIABManager.InventoryQueried(new List<GooglePurchase>(), info);
		});
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB: no Google Play on this device, " + sku + " was not bought");
	}
}

public class GoogleIABManager : MonoBehaviour
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;

	static GoogleIABManager instance;
	List<Action> answers = new List<Action>();

	internal static GoogleIABManager Instance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			instance = (GoogleIABManager)go.AddComponent(typeof(GoogleIABManager));
		}
		return instance;
	}

	internal static void InventoryQueried(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(purchases, skus);
	}

	internal void Answer(Action answer)
	{
		answers.Add(answer);
	}

	/// <summary>For a test only: the store reports that this product was bought.</summary>
	public static void ReportPurchase(string productId)
	{
		Instance().Answer(delegate
		{
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(new GooglePurchase { productId = productId });
		});
	}

	void Update()
	{
		Action[] due = answers.ToArray();
		answers.Clear();
		foreach (Action a in due)
			a();
	}
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			System.Collections.IEnumerable list = obj as System.Collections.IEnumerable;
			if (list == null)
			{
				Debug.Log(obj);
				return;
			}
			foreach (object item in list)
				Debug.Log(item);
		}
	}
}
