/*
 * Sets up the menu screen: on Start it turns the shared Controller's audio source and listener
 * back on, if a Controller exists, then fills the energy bar and the world-rank label. The pro
 * button opens the store page for the running platform.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour
{
	public GameObject energyGroup;
	public UILabel rankLabel;

	void Start ()
	{
		if (Controller.SharedController ()) 
		{
			Controller.SharedController ().source.enabled = true;
			Controller.SharedController ().listener.enabled = true;
		}
		UpdateEnergy ();
		UpdateRank ();
	}

	public void UpdateEnergy()
	{
		// With no Controller the bar shows eight units.
		int energy = 8;
		if (Controller.SharedController ()) 
		{
			energy = Controller.SharedController().GetEnergyCount();
		}
		bool isLow = false;
		// At three or fewer units every shown unit turns red instead of green.
		if (energy <= 3) 
		{
			isLow = true;
		}

		// Children are found by name as Energy1, Energy2 and so on; with energy 5, Energy1 to
		// Energy5 show and the rest hide.
		for (int i = 0; i < energyGroup.transform.childCount; i++) 
		{
			GameObject child = energyGroup.transform.FindChild("Energy" + (i + 1)).gameObject;
			if (i + 1 <= energy) 
			{
				if(isLow)
				{
					child.GetComponent<UISprite> ().spriteName = "RedBar";
				}
				else
				{
					child.GetComponent<UISprite> ().spriteName = "GreenBar";
				}
				child.SetActive(true);
			} 
			else 
			{
				child.SetActive(false);
			}
		}
	}

	public void UpdateRank()
	{
		// Without a KTGameCenter the label keeps its text.
		if (KTGameCenter.SharedCenter ()) 
		{
			rankLabel.text = "World Rank: " + KTGameCenter.SharedCenter ().highScoreRank;
		}
	}

	public void ShowProPopup()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/id" + Controller.SharedController ().iosProAppleId);
		}
		else
		{
			Application.OpenURL("market://details?id=" + Controller.SharedController ().androidProPackageName);
		}
	}
}
