// Stand-in for the KTInApp iOS in-app purchase plug-in: it takes no payment, every purchase fails.
using System;
using UnityEngine;

#pragma warning disable 67 // the success and restore events are never raised: nothing is paid

public class KTInApp {
	private static KTInApp sharedInstance;

	public event Action<string> KTPurchaseSuccessful;
	public event Action<string> KTPurchaseFailed;
	public event Action<string> KTRestorePurchaseSuccessful;
	public event Action<string> KTRestorePurchaseFailed;

	private string[] productIds = new string[0];

	public static KTInApp SharedController()
	{
		if(sharedInstance == null)
			sharedInstance = new KTInApp();
		return sharedInstance;
	}

	// The two flags are the plug-in's options; the stand-in ignores them.
	public void InitializeInApps(string[] ids, string[] names, bool flag1, bool flag2)
	{
		productIds = ids;
		Debug.Log("KTInApp: products " + string.Join(", ", productIds));
	}

	public void Purchase(string id)
	{
		if(KTPurchaseFailed != null)
			KTPurchaseFailed("Purchase of " + id + " refused: the in-app stand-in takes no payment");
	}
}
