// Stand-in for the OpenIAB event manager (OnePF): the billing events, raised at once by OpenIAB. Nothing raises purchaseSucceededEvent.
using System;

#pragma warning disable 67 // events of the plug-in that the stand-in never raises

namespace OnePF {
	public static class OpenIABEventManager {
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		/// <summary>
		/// Handlers run before the OpenIAB call returns, while the real plug-in raises these events
		/// later, from store callbacks.
		/// </summary>
		internal static void RaiseBillingSupported() { if(billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void RaiseQueryInventorySucceeded(Inventory inventory) { if(queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory); }
		internal static void RaisePurchaseFailed(int code, string message) { if(purchaseFailedEvent != null) purchaseFailedEvent(code, message); }
		internal static void RaiseConsumePurchaseSucceeded(Purchase purchase) { if(consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
	}
}
