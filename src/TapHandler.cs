/*
 * Routes taps from many UI buttons by the tapped object's name: one OnClick switch loads scenes,
 * pauses and resumes, opens leaderboards and sharing, and spawns popup windows. Shared state lives
 * on the shared Controller instance (energy, level, isMissions, envNumber, missionNumber, pro
 * flags) and on GameController (pause panel, loading label, score submission). OnClick ignores
 * taps while an object tagged LoadingGroup or Window exists, so an open popup or loading overlay
 * blocks the buttons beneath it. The map flow runs MapsButton or MissionsButton, then a SceneN
 * button through CheckForGamePlay, then, for missions, a MissionButtonN through CheckForMission.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TapHandler : MonoBehaviour {
	
	// Use this for initialization
	void  Start (){
		// Gives each button a press-scale effect unless one is already attached; the object named
		// EnergyButton2 is left without it.
		if(gameObject.GetComponent<UIButtonScale>() == null && transform.name.Equals("EnergyButton2") == false ) {
			gameObject.AddComponent<UIButtonScale>();
		}
	}
	
	
	void  OnEnable ()
	{
		StartCoroutine(RegisterForAlertView());
	}
	
	
	void  OnDisable ()
	{

	}
	
	IEnumerator  RegisterForAlertView (){
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// iOS 7 and later open the app's store page directly; earlier versions open the store's review
	/// listing, both keyed by Controller.iosAppId.
	/// </summary>
	private void OpenRateURLiOS(){
		if(Controller.SharedController().iOSVersion >= 7){
			Application.OpenURL("itms-apps://itunes.apple.com/app/id" + Controller.iosAppId);
		}else{
			Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + Controller.iosAppId);
		}
	}
	
	
	
	private void  OnClick ()
	{
		// Don't do anything when window is showing up
		if (GameObject.FindWithTag("LoadingGroup") || GameObject.FindWithTag("Window"))
			return;
			
		// The switch key is the GameObject's name, so renaming a button in the scene changes or
		// removes its action; a name with no case does nothing.
		switch (transform.name) {
			// Main Menu
			case "MapsButton":
				// isMissions is read later by CheckForGamePlay in the map-select scene to choose
				// between starting a game and opening mission select.
				Controller.SharedController().isMissions=false;
				Resources.UnloadUnusedAssets();
				Application.LoadLevel("MapSelectScene");
				break;
				
			case "MissionsButton":
				Controller.SharedController().isMissions=true;
				Resources.UnloadUnusedAssets();
				Application.LoadLevel("MapSelectScene");
				break;
				
			case "BackButton":
				Resources.UnloadUnusedAssets();
				string levelName = "";
				
				// Each scene maps to its parent: Profile and SelectMode go back to MainMenu behind
				// a loading overlay, MapSelect goes to SelectMode, and MissionSelect goes to
				// MapSelect.
				switch (Application.loadedLevelName) {
					case "ProfileScene":
						CreateLoadingGroup();
						levelName = "MainMenuScene";
						break;
					case "SelectModeScene":
						CreateLoadingGroup();
						levelName = "MainMenuScene";
						break;
					case "MapSelectScene":
						levelName = "SelectModeScene";
						break;
					case "MissionSelectScene":
						levelName = "MapSelectScene";
						break;
				}
				
				Application.LoadLevelAsync(levelName);
				break;
				
			case "BackButton2":
				Resources.UnloadUnusedAssets();
				Application.LoadLevel("MapsScene");
				break;
				
			case "RestartButton":
				// Blocked while the in-game loading label is showing, so a second tap during a
				// reload does nothing.
				if (GameController.SharedController().loadingLabel.gameObject.activeSelf)
					return;
				
				// DecreaseEnergy must return true for the restart to go ahead; on false only the
				// low-energy popup opens and the scene stays as it is.
				if(Controller.SharedController().DecreaseEnergy() == false){
					LaunchLowEnergyWindow();
				}else{
					if(Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().isProVersion){
						GameController.SharedController().CalculateAndSubmitScore();
					}
					
					// timeScale is global and survives scene loads, so it is set back to 1 in case
					// the game was paused before the restart.
					Time.timeScale = 1;
					
					if( AdManager.SharedController()){
					}
					CreateLoadingGroup();
					
					if (GameController.SharedController())
						GameController.SharedController().CalculateAndSubmitScore();
					
					// Reloads the scene that is currently open, by its own name.
					Application.LoadLevelAsync(Application.loadedLevelName);
				}
				break;
				
			case "LeaderboardButton":
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					KTGameCenter.SharedCenter().ShowLeaderboard(null);
				}
				else if (Application.platform == RuntimePlatform.Android)
				{
					// On Android a player who is not signed in is only sent to authenticate; a
					// further tap is needed to see the leaderboard after sign-in.
					if ( PlayGameServices.isSignedIn() )
					{
						PlayGameServices.showLeaderboards();
					}
					else
					{
						PlayGameServices.authenticate( );
					}
				}
				break;
				
			case "AchievementsButton":
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					KTGameCenter.SharedCenter().ShowAchievements();
				}
				else if (Application.platform == RuntimePlatform.Android)
				{
					// Same sign-in rule as the leaderboard: authenticate first, show achievements
					// on a later tap.
					if ( PlayGameServices.isSignedIn() )
					{
						PlayGameServices.showAchievements();
					}
					else
					{
						PlayGameServices.authenticate( );
					}
				}
				break;
				
			case "RiderToggle":
				UIToggle toggle = gameObject.GetComponent<UIToggle>();
				print("value= " + toggle.value);
				// Passes the toggle's current value to the Controller.
				Controller.SharedController().SetRiderValue(toggle.value);
				break;
				
			case "TreesButton":
				// Starts mission 1 in environment 3 directly, with no level or energy check made
				// here.
				Controller.SharedController().missionNumber = 1;
				Controller.SharedController().StartGamePlay(3);
				break;
				
			case "MoreGamesButton":
				AdManager.SharedController().ShowChartboostMoreApps();
				break;
				
			case "EnergyButton1":
				LaunchEnergyWindow();
				break;
				
			case "EnergyButton2":
				LaunchEnergyWindow();
				break;
				
			case "PauseButton":
				// Pausing is refused while the loading label is shown or once the game-over box is
				// up.
				if (GameController.SharedController().loadingLabel.gameObject.activeSelf ||
					GameController.SharedController().gameOverBox.activeSelf)
					return;
					
				// The timeScale check keeps repeated pause taps from showing the ad and panel
				// again; ResumeButton in turn acts only from timeScale 0.
				if (Time.timeScale == 1)
				{
					Time.timeScale = 0;
					AdManager.SharedController().ShowChartboost();
					GameController.SharedController().pausePanel.SetActive(true);
				}
				break;
				
			case "ResumeButton":
				if (Time.timeScale == 0)
				{
					Time.timeScale = 1;
					GameController.SharedController().pausePanel.SetActive(false);
				}
				break;
				
			case "GoProButton":
				GameObject.Find("MainMenu").GetComponent<MainMenuScript>().ShowProPopup();
				break;
				
			case "ProfileButton":
				CreateLoadingGroup();
				Resources.UnloadUnusedAssets();
				Application.LoadLevelAsync("ProfileScene");
				break;
				
			case "Anim1Button":
				GameObject.Find("Profile").GetComponent<ProfileScript>().Anim1Pressed();
				break;
			case "Anim2Button":
				GameObject.Find("Profile").GetComponent<ProfileScript>().Anim2Pressed();
				break;
			case "Anim3Button":
				GameObject.Find("Profile").GetComponent<ProfileScript>().Anim3Pressed();
				break;
			case "Anim4Button":
				GameObject.Find("Profile").GetComponent<ProfileScript>().Anim4Pressed();
				break;
				
			case "PlayButton":
				CreateLoadingGroup();
				Resources.UnloadUnusedAssets();
				Application.LoadLevelAsync("SelectModeScene");
				break;
				
			// Scene numbers 1 to 6 become envNumber and the suffix of the GamePlaySceneN scene
			// that gets loaded.
			case "Scene1Button":
				CheckForGamePlay(1);
				break;
			case "Scene3Button":
				CheckForGamePlay(3);
				break;
			case "Scene4Button":
				CheckForGamePlay(4);
				break;
			case "Scene2Button":
				CheckForGamePlay(2);
				break;
			case "Scene5Button":
				CheckForGamePlay(5);
				break;
			case "Scene6Button":
				CheckForGamePlay(6);
				break;
				
			case "HomeButton":
				CreateLoadingGroup();
				// The score is submitted before leaving only when a GameController exists in the
				// current scene.
				if (GameController.SharedController())
					GameController.SharedController().CalculateAndSubmitScore();
				// A paused game has timeScale 0, which would otherwise carry over and freeze the
				// main menu.
				Time.timeScale = 1;
				Resources.UnloadUnusedAssets();
				Application.LoadLevelAsync("MainMenuScene");
				break;
				
			// Mission buttons pass only their number; the environment comes from the envNumber
			// already stored by CheckForGamePlay.
			case "MissionButton1":
				CheckForMission(1);
				break;
			case "MissionButton2":
				CheckForMission(2);
				break;
			case "MissionButton3":
				CheckForMission(3);
				break;
			case "MissionButton4":
				CheckForMission(4);
				break;
			case "MissionButton5":
				CheckForMission(5);
				break;
			case "MissionButton6":
				CheckForMission(6);
				break;
			case "MissionButton7":
				CheckForMission(7);
				break;
			case "MissionButton8":
				CheckForMission(8);
				break;
			case "MissionButton9":
				CheckForMission(9);
				break;
			case "MissionButton10":
				CheckForMission(10);
				break;
			case "MissionButton11":
				CheckForMission(11);
				break;
			case "MissionButton12":
				CheckForMission(12);
				break;
				
			case "ShareButton":
				Share();
				break;
				
			case "RateButton":
				// The review window opens only if no Window-tagged object exists, so popups never
				// stack.
				if (GameObject.FindWithTag("Window") == null)
					CreateWindow(Window.WindowType.kReview);
				break;
		}
	}
	
	private void Share ()
	{
		// iOS shares through ShareController with a store link built from Controller.iosAppId;
		// every other platform uses ShareBunch with a market link from
		// Controller.androidPackageName.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ShareController.SharedController().ShowView("You have never seen a football game like this. Football Rampage. Grow your player from a little guy to a GIANT at level 100." +
						" https://itunes.apple.com/us/app/football-rampage-simulator/id" + Controller.iosAppId + "?ls=1&mt=8" );
		}
		else
		{
			ShareBunch.GetInstance().ShareText("You have never seen a football game like this. Football Rampage. Grow your player from a little guy to a GIANT at level 100." +
						" market://details?id=" + Controller.androidPackageName );
		}
	}
	
	private void CreateLoadingGroup ()
	{
		// Loads the LoadingGroup prefab and centres it under the object tagged CenterAnchor at
		// scale 360 on each axis; a CenterAnchor must exist in the scene or the lookup fails.
		GameObject loadingGroup = (GameObject)Instantiate(Resources.Load("LoadingGroup"));
		loadingGroup.transform.parent = GameObject.FindWithTag("CenterAnchor").transform;
		loadingGroup.transform.localPosition = Vector3.zero;
		loadingGroup.transform.localScale = new Vector3(360, 360, 360);
	}
	
	private void CheckForGamePlay(int number)
	{
		// envNumber is stored before any check so that a kLowLevel window and CheckForMission can
		// later read which environment was tapped.
		Controller.SharedController().envNumber = number;
		
		int level = Controller.SharedController().GetLevel();
		
		// Free players need a minimum level per environment: 2 needs 5, 3 needs 15, 4 needs 25, 5
		// needs 55, 6 needs 70, and 1 is always open; the pro version skips the check. For
		// example, at level 20 Scene4 fails 20 >= 25 and opens the low-level window instead.
		if(Controller.SharedController().isMissions==false){//gameplay
			if (Controller.SharedController().isProVersion){
				LaunchGamePlay(number);
			}else{
				if (number == 2 && level >= 5)			// For big game 1 unlock
					LaunchGamePlay(number);
				else if (number == 3 && level >= 15)	// For advanced training unlock
					LaunchGamePlay(number);
				else if (number == 4 && level >= 25)	// For big game 2 unlock
					LaunchGamePlay(number);
				else if (number == 5 && level >= 55)	// For super smash unlock
					LaunchGamePlay(number);
				else if (number == 6 && level >= 70)	// For big game 3 unlock
					LaunchGamePlay(number);
				else if (number == 1)
					LaunchGamePlay(number);
				else
					LaunchLevelWindow();
			}
		}else{//missions
			// The mission branch uses the same thresholds but opens mission select without
			// spending energy; energy is spent later in CheckForMission.
			if(Controller.SharedController().isProVersion){
				LaunchMissions();
			}else{
				if (number == 2 && level >= 5)			// For big game 1 unlock
					LaunchMissions();
				else if (number == 3 && level >= 15)	// For advanced training unlock
					LaunchMissions();
				else if (number == 4 && level >= 25)	// For big game 2 unlock
					LaunchMissions();
				else if (number == 5 && level >= 55)	// For super smash unlock
					LaunchMissions();
				else if (number == 6 && level >= 70)	// For big game 3 unlock
					LaunchMissions();
				else if (number == 1)
					LaunchMissions();
				else
					LaunchLevelWindow();
			}
		}
	}
	
	private void LaunchGamePlay (int number)
	{
		// Energy is spent before the load starts; when DecreaseEnergy fails, the low-energy popup
		// shows instead and no scene loads.
		if (Controller.SharedController().DecreaseEnergy())
		{
			CreateLoadingGroup();
			Resources.UnloadUnusedAssets();
			Application.LoadLevelAsync("GamePlayScene" + number);
		}
		else
		{
			LaunchLowEnergyWindow();
		}
	}
	
	private void LaunchMissions ()
	{
		Resources.UnloadUnusedAssets();
		// Loads synchronously, with no loading overlay.
		Application.LoadLevel("MissionSelectScene");
	}
	
	/// <summary>
	/// Each of these three launchers opens its popup only when no Window-tagged object exists.
	/// </summary>
	private void LaunchEnergyWindow ()
	{
		if (GameObject.FindWithTag("Window") == null)
			CreateWindow(Window.WindowType.kEnergy);
	}
	
	private void LaunchLevelWindow()
	{
		if (GameObject.FindWithTag("Window") == null)
			CreateWindow(Window.WindowType.kLowLevel);
	}
	
	private void LaunchLowEnergyWindow ()
	{
		if (GameObject.FindWithTag("Window") == null)
			CreateWindow(Window.WindowType.kLessEnergy);
	}
	
	private void CreateWindow (Window.WindowType type)
	{
		// Init runs on the fresh copy before it is parented, then the window is centred under
		// CenterAnchor at scale 1.3.
		GameObject window = (GameObject)Instantiate(Resources.Load("Window"));
		window.GetComponent<Window>().Init(type);
		
		window.transform.parent = GameObject.FindWithTag("CenterAnchor").transform;
		window.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		window.transform.localPosition = Vector3.zero;
	}
	
	private void CheckForMission (int missionNumber)
	{
		// A locked mission does nothing at all; no popup is shown.
		if (Controller.SharedController().IsMissionUnlocked(missionNumber))
		{
			if (Controller.SharedController().DecreaseEnergy())
			{
				// missionNumber is set only after energy is spent, so a failed attempt keeps the
				// previous value. For example, envNumber 3 and MissionButton5 load GamePlayScene3
				// with missionNumber 5.
				Controller.SharedController().missionNumber = missionNumber;
				CreateLoadingGroup();
				Resources.UnloadUnusedAssets();
				Application.LoadLevelAsync("GamePlayScene" + Controller.SharedController().envNumber);
			}
			else
			{
				LaunchLowEnergyWindow();
			}
		}
	}
	
	private void ShowLockAlert ()
	{
		string[] buttonArray = {"Purchase Pro Version"};
		KTAlertView.sharedInstance.ShowAlertViewCS("Unlock Map", "You will need to purchase pro version to unlock this map.", "Ok", buttonArray, 10);
	}
}
