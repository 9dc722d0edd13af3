// Stand-in for the OpenIAB init options (OnePF): held, not acted on.
using System.Collections.Generic;

namespace OnePF {
	public enum OptionsVerifyMode {
		VERIFY_ONLY_KNOWN
	}

	public class Options {
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}
}
