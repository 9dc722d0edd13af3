// Stand-in for the AdManager ad network (Chartboost) object: serves no ad; the first instance stays across scenes.
using UnityEngine;

public class AdManager : MonoBehaviour {
	private static AdManager sharedInstance;

	void Awake()
	{
		if(sharedInstance == null)
		{
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public static AdManager SharedController()
	{
		return sharedInstance;
	}

	public void ShowChartboost()
	{
		print("AdManager: no interstitial ad available");
	}

	public void ShowChartboostMoreApps()
	{
		print("AdManager: no more-apps page available");
	}

	public void ShowChartboostVideo()
	{
		print("AdManager: no video ad available");
	}
}
