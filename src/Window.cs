/*
 * Runs a popup whose title, message and buttons are set by Init from a WindowType. TapHandler
 * instantiates it and calls Init, and Update then refreshes the energy countdown for kEnergy
 * windows. Init hides any stars showing on GameController's mission-end window and remembers which
 * ones, and CancelPressed or InAppPressed restore them through DisplayStars before destroying the
 * popup. InAppPressed opens the store review page for kReview; otherwise it either plays a video
 * ad or starts an energy purchase, depending on the object's name.
 */
using UnityEngine;

public class Window : MonoBehaviour {
	
	public UILabel titleLabel;
	public UILabel messageLabel;
	public UIButton inAppButton;
	public UIButton cancelButton;
	
	/// <summary>
	/// Set only by Init; Update and InAppPressed branch on it.
	/// </summary>
	private Window.WindowType windowType;
	/// <summary>
	/// Record which mission-end stars Init hid, so DisplayStars turns back on only those.
	/// </summary>
	private bool leftStarShowing = false;
	private bool rightStarShowing = false;
	private bool centerStarShowing = false;
	
	public enum WindowType
	{
		kEnergy,
		kLessEnergy,
		kLowLevel,
		kVideoAd,
		kNoAd,
		kReview
	}
	
	// Use this for initialization
	void Start () {
	
	
	}
	
	void Update ()
	{
		if (windowType == WindowType.kEnergy)
		{
			// Seconds left until the next refill; for example, 475 gives 7 minutes and 55 seconds.
			// While energy is below 8, this text replaces the one SetupForEnergy wrote, on every
			// frame.
			int timeDiff = Controller.SharedController().refillTime - Controller.SharedController().GetTimeDiff();
			int energy = Controller.SharedController().GetEnergyCount();
			// 8 counts as full energy here and in SetupForEnergy.
			if (energy < 8)
			{
				int minutes = timeDiff / 60;
				int seconds = timeDiff % 60;
				
				messageLabel.text = "You have " + energy + " energy.\n Energy will recharge in " + minutes + " minutes\n and " + seconds + " seconds.";
			}
			else
			{
				messageLabel.text = "Energy is full.";
			}
		}
	}
	
	public void Init (Window.WindowType type)
	{
		windowType = type;
		
		switch (type)
		{
			case WindowType.kEnergy:
				SetupForEnergy();
				break;
			case WindowType.kLessEnergy:
				titleLabel.text = "Energy";
				messageLabel.text = "Out of energy! Please wait while\n the player recharges or\n Purchase more energy for $0.99";
				
				// Two-button layout with purchase at x 75 and cancel at x -75, also used by
				// kReview, kVideoAd and a non-full kEnergy; windows that hide the in-app button
				// keep cancel at its prefab position.
				inAppButton.gameObject.SetActive(true);
				inAppButton.transform.localPosition = new Vector3(75, inAppButton.transform.localPosition.y, inAppButton.transform.localPosition.z);
				cancelButton.transform.localPosition = new Vector3(-75, cancelButton.transform.localPosition.y, cancelButton.transform.localPosition.z);
				break;
			case WindowType.kReview:
				titleLabel.text = "Review";
				messageLabel.text = "Would you like to review our app?";
				// Reskins every sprite state of the in-app button as the accept button.
				UIImageButton button = inAppButton.gameObject.GetComponent<UIImageButton>();
				button.normalSprite = "Buttons_Accept";
				button.hoverSprite = "Buttons_Accept";
				button.disabledSprite = "Buttons_Accept";
				button.pressedSprite = "Buttons_Accept";
				inAppButton.gameObject.GetComponentInChildren<UISprite>().spriteName = "Buttons_Accept";
				inAppButton.gameObject.SetActive(true);
				inAppButton.transform.localPosition = new Vector3(75, inAppButton.transform.localPosition.y, inAppButton.transform.localPosition.z);
				cancelButton.transform.localPosition = new Vector3(-75, cancelButton.transform.localPosition.y, cancelButton.transform.localPosition.z);
				break;
			case WindowType.kLowLevel:
				titleLabel.text = "Level";
				int env = Controller.SharedController().envNumber;
				int level = 0;
				string envName = string.Empty;
				// Thresholds match TapHandler.CheckForGamePlay; for example, envNumber 4 reads
				// "level 25" and "Big Game 2". Environment 1 or any other value leaves level 0 and
				// an empty name.
				switch (env)
				{
					case 6:
						envName = "Big Game 3";
						level = 70;
						break;
					case 5:
						envName = "Super Smash";
						level = 55;
						break;
					case 4:
						envName = "Big Game 2";
						level = 25;
						break;
					case 3:
						envName = "Advanced Training";
						level = 15;
						break;
					case 2:
						envName = "Big Game 1";
						level = 5;
						break;
				}
				messageLabel.text = "You must get to level " + level + "\nto enter the " + envName;
				
				inAppButton.gameObject.SetActive(false);
				break;
			case WindowType.kVideoAd:
				titleLabel.text = "Energy";
				messageLabel.text = "Would you like to watch a video\n to earn an extra energy?";
				
				inAppButton.gameObject.SetActive(true);
				inAppButton.transform.localPosition = new Vector3(75, inAppButton.transform.localPosition.y, inAppButton.transform.localPosition.z);
				cancelButton.transform.localPosition = new Vector3(-75, cancelButton.transform.localPosition.y, cancelButton.transform.localPosition.z);
				break;
			case WindowType.kNoAd:
				titleLabel.text = "Ad";
				messageLabel.text = "Unable to load Ad.\nTry again Later.";
				
				inAppButton.gameObject.SetActive(false);
				break;
		}
		
		// When the mission-end window is active, each visible star is hidden and its flag set so
		// DisplayStars can restore it.
		if (GameController.SharedController() && GameController.SharedController().missionEndWindow.gameObject.activeSelf)
		{
			if (GameController.SharedController().missionEndWindow.leftStar.activeSelf)
			{
				leftStarShowing = true;
				GameController.SharedController().missionEndWindow.leftStar.SetActive(false);
			}
			if (GameController.SharedController().missionEndWindow.rightStar.activeSelf)
			{
				rightStarShowing = true;
				GameController.SharedController().missionEndWindow.rightStar.SetActive(false);
			}
			if (GameController.SharedController().missionEndWindow.middleStar.activeSelf)
			{
				centerStarShowing = true;
				GameController.SharedController().missionEndWindow.middleStar.SetActive(false);
			}
		}
	}
	
	private void SetupForEnergy ()
	{
		titleLabel.text = "Energy";
		
		int energy = Controller.SharedController().GetEnergyCount();
		if (energy >= 8)
		{
			messageLabel.text = "Energy is full.";
			inAppButton.gameObject.SetActive(false);
		}
		else
		{
			// Uses GetTimeDiff as it is; from the next frame Update rewrites this message using
			// refillTime minus GetTimeDiff.
			int timeDiff = Controller.SharedController().GetTimeDiff();
			int minutes = timeDiff / 60;
			int seconds = timeDiff % 60;
			
			messageLabel.text = "You have " + energy + " energy.\n Energy will recharge in " + minutes + " minutes\n and " + seconds + " seconds.";
			
			inAppButton.gameObject.SetActive(true);
			inAppButton.transform.localPosition = new Vector3(75, inAppButton.transform.localPosition.y, inAppButton.transform.localPosition.z);
			cancelButton.transform.localPosition = new Vector3(-75, cancelButton.transform.localPosition.y, cancelButton.transform.localPosition.z);
		}
	}
	
	public void CancelPressed ()
	{
		// Restores the mission-end stars before the popup is destroyed.
		DisplayStars();
		
		Destroy (gameObject);
	}
	
	private void DisplayStars ()
	{
		// A star is shown again only if Init hid it, and only while the mission-end window is
		// still active.
		if (GameController.SharedController() && GameController.SharedController().missionEndWindow.gameObject.activeSelf)
		{
			if (leftStarShowing)
			{
				leftStarShowing = false;
				GameController.SharedController().missionEndWindow.leftStar.SetActive(true);
			}
			if (rightStarShowing)
			{
				rightStarShowing = false;
				GameController.SharedController().missionEndWindow.rightStar.SetActive(true);
			}
			if (centerStarShowing)
			{
				centerStarShowing = false;
				GameController.SharedController().missionEndWindow.middleStar.SetActive(true);
			}
		}
	}
	
	public void InAppPressed ()
	{
		DisplayStars();
		
		print("transformName= " + transform.name);
		
		// kReview opens the store for Android or iOS; on other platforms it just closes the popup.
		if (windowType == WindowType.kReview){
			if (Application.platform == RuntimePlatform.Android){
				Application.OpenURL("market://details?id=" + Controller.androidPackageName);
			}else if (Application.platform == RuntimePlatform.IPhonePlayer){
				OpenRateURLiOS();
			}
			Destroy(gameObject);
			return;
		}
		
		// Instantiate names copies after the prefab with a "(Clone)" suffix, so windows from
		// TapHandler.CreateWindow are named "Window(Clone)" and take the PurchaseEnergy branch;
		// only an object whose name contains Window2 plays a video ad.
		if (transform.name.Contains("Window2"))
		{
			AdManager.SharedController().ShowChartboostVideo();
		}
		else
		{
			Controller.SharedController().PurchaseEnergy();
		}
		
		Destroy(gameObject);
	}
	
	private void OpenRateURLiOS(){
		// Same store choice as TapHandler.OpenRateURLiOS: iOS 7 and later open the app page, and
		// earlier versions open the review listing.
		if(Controller.SharedController().iOSVersion >= 7){
			Application.OpenURL("itms-apps://itunes.apple.com/app/id" + Controller.iosAppId);
		}else{
			Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + Controller.iosAppId);
		}
	}
}
