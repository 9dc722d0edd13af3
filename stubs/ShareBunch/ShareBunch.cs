// Stand-in for the ShareBunch Android share-sheet plug-in: prints the text it would share.
using UnityEngine;

public class ShareBunch {
	private static ShareBunch instance;

	public static ShareBunch GetInstance()
	{
		if(instance == null)
			instance = new ShareBunch();
		return instance;
	}

	public void ShareText(string text)
	{
		Debug.Log("Share: " + text);
	}
}
