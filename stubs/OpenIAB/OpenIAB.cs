// Stand-in for the OpenIAB billing plug-in (OnePF): billing is supported, but nothing is ever paid.
namespace OnePF {
	public static class OpenIAB {
		public static void init(Options options)
		{
			OpenIABEventManager.RaiseBillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			OpenIABEventManager.RaiseQueryInventorySucceeded(new Inventory());
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			OpenIABEventManager.RaisePurchaseFailed(3, "Purchase of " + sku + " refused: the billing stand-in takes no payment");
		}

		public static void consumeProduct(Purchase purchase)
		{
			OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase);
		}
	}

	public static class OpenIAB_Android {
		public const string STORE_GOOGLE = "com.google.play";
	}
}
