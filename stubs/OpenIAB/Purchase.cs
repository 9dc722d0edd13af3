// Stand-in for an OpenIAB purchase (OnePF): no public way to make one; only a test may, through reflection.
namespace OnePF {
	public class Purchase {
		public string Sku { get; private set; }

		private Purchase()
		{
		}

		public override string ToString()
		{
			return "SKU:" + Sku;
		}
	}
}
