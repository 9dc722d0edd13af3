// Stand-in for the OpenIAB inventory (OnePF): the purchases owned, always none here.
namespace OnePF {
	public class Inventory {
		internal Inventory()
		{
		}

		public bool HasPurchase(string sku)
		{
			return false;
		}

		public Purchase GetPurchase(string sku)
		{
			return null;
		}

		public override string ToString()
		{
			return "{purchases: []}";
		}
	}
}
