// Stand-in for the OpenIAB inventory (OnePF): the purchases owned, always none here.
using System.Collections.Generic;

namespace OnePF {
	public class Inventory {
		private Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

		internal Inventory()
		{
		}

		public bool HasPurchase(string sku)
		{
			return purchases.ContainsKey(sku);
		}

		public Purchase GetPurchase(string sku)
		{
			Purchase purchase;
			purchases.TryGetValue(sku, out purchase);
			return purchase;
		}

		public override string ToString()
		{
			return "{purchases: [" + string.Join(", ", purchases.Keys) + "]}";
		}
	}
}
