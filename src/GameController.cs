/*
 * Runs one timed round of the game: a countdown, score, bomb and kill counters, the energy bar,
 * and the end-of-round or mission result windows. Start reads settings from the Controller
 * singleton, which sets the round length, bomb allowance and mission intro. Update then routes
 * keyboard input to the goat, ticks the timer and dims the lights during the night effect. Touch
 * joystick and button callbacks feed the same goat actions. When time runs out or EndMissions is
 * called, scores and counts go to Controller and the leaderboard services. Other scripts reach
 * this object through the static SharedController accessor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
	[HideInInspector]
	public bool isUsingControls;
	public Light mainLight;


	public GameObject energyGroup;

	public UILabel scoreLabel, timeLabel, msgLabel, bonusLabel, cheerLabel, loadingLabel, countingLabel, killsLabel, bombsLabel;
	public GameObject explosionEffect, goatBomb, trainGroup, coinsSprite, pausePanel;
	public Gastaroid gastroid;
	public MissionStartWindow missionStartWindow;
	public MissionEnd missionEndWindow;
	public GameObject gameOverBox;
	
	public RocketScript rocket;

	/// <summary>
	/// Start picks one clip at random from these arrays, so each needs at least one entry.
	/// </summary>
	public AudioClip[] successTone, failTone;
	public AudioClip timesUpClip, seconds30Clip;

	public Material nightSkybox;
	[HideInInspector]
	public Material daySkybox;

	/// <summary>
	/// Set by the first instance to wake and returned by SharedController().
	/// </summary>
	private static GameController sharedInstance;

	/// <summary>
	/// Seconds left in the round. It counts down in UpdateTime and can go below zero, which is what
	/// ends the round.
	/// </summary>
	private float time;
	/// <summary>
	/// maxBombCount is the number of bombs still allowed. rocketCount is the rocket countdown,
	/// which starts at 10 and drops by one each second once launched.
	/// </summary>
	private int score, maxBombCount, rocketCount;
	private int totalKillings, totalHydrants, totalPlanes;
	private bool canPlaceBomb, isRocketLaunched;
	[HideInInspector]
	public bool areMissionCompleted, createNewTrain;
	/// <summary>
	/// switchLight turns on the gradual dimming in Update. The played flags stop one-shot sounds
	/// from repeating every frame.
	/// </summary>
	private bool switchLight, isTimesUpSoundPlayed, is30SecSoundPlayed, hasCheckedForCBVideo;

	void Awake ()
	{
		// Only the first instance registers itself, so a later GameController never replaces the
		// one others already hold.
		if(sharedInstance == null)
		{
			sharedInstance = this;
		}
	}

	void Start () 
	{
		// The skybox is read here, before any night effect changes it, so HideFireRainEffect can
		// restore the day one.
		daySkybox = RenderSettings.skybox;
		missionEndWindow.gameObject.SetActive (false);
		missionStartWindow.gameObject.SetActive (false);
		pausePanel.SetActive (false);

		isRocketLaunched = false;
		createNewTrain = false;

		isUsingControls = false;
		canPlaceBomb = true;
		// Default round is 180 seconds with 4 bombs. Unlimited dynamite or the pro flag raises
		// this to 240 and 8. Mission mode then replaces the time with the mission's own value.
		time = 180f;
		maxBombCount = 4;
		rocketCount = 10;
		isTimesUpSoundPlayed = false;
		switchLight = false;

		areMissionCompleted = false;
		hasCheckedForCBVideo = false;
		
		// All Controller-driven setup is skipped when no Controller exists, and the defaults above
		// are kept.
		if (Controller.SharedController ()) 
		{
			UpdateEnergy ();
			Controller.SharedController ().source.enabled = false;
			Controller.SharedController ().listener.enabled = false;
			int energy = Controller.SharedController().GetEnergyCount();

			float adValue = energy / 8f;

			int missionNumber = Controller.SharedController().missionNumber;
			string missionString = string.Empty;
			if(Controller.SharedController().envNumber == 1 || Controller.SharedController().envNumber == 3)
			{
				switch(missionNumber)
				{
				case 1:
					missionString = "Shrooms";
					break;
				case 2:
					missionString = "Barrel";
					break;
				case 3:
					missionString = "Horses";
					break;
				case 4:
					missionString = "People";
					break;
				case 5:
					missionString = "Knights";
					break;
				case 6:
					missionString = "Boxes";
					break;
				}
			}
			else
			{
				switch(missionNumber)
				{
				case 1:
					missionString = "Crates";
					break;
				case 2:
					missionString = "Lamps";
					break;
				case 3:
					missionString = "Horses";
					break;
				case 4:
					missionString = "People";
					break;
				case 5:
					missionString = "Knights";
					break;
				case 6:
					missionString = "Boxes";
					break;
				}
			}
			if(Controller.SharedController().IsUnlimitedDynamitePurchased() || Controller.SharedController().isProVersion)
			{
				time = 240f;
				maxBombCount = 8;
			}
			else
			{

			}

			// Outside missions the loading label is shown, and that holds the timer: Update only
			// counts down once the label is inactive. In missions the label is emptied and the
			// mission start window is shown instead.
			if (!Controller.SharedController().isMissions)  
			{
				loadingLabel.text = "Loading...";
			}
			else 
			{
				time = Controller.SharedController().GetMissionTime();
				loadingLabel.text = string.Empty;
				missionStartWindow.titleLabel.text = "Mission: " + Controller.SharedController().missionNumber;
				missionStartWindow.messageLabel.text = Controller.SharedController().GetMissionInfo();
				missionStartWindow.gameObject.SetActive (true);
			}
		} 

		if (explosionEffect) 
		{
			explosionEffect.SetActive (false);
		}

		
		// The starting time is formatted as mm:ss. For example, 180 gives 3 and 0, shown as
		// "03:00", and 240 gives "04:00".
		int minutes = ((int)time) / 60;
		int seconds = ((int)time) % 60;

		string minString = minutes.ToString ("00");
		string secString = seconds.ToString ("00");

		timeLabel.text = string.Empty + minString + ":" + secString;

		is30SecSoundPlayed = false;
		score = 0;

		msgLabel.gameObject.SetActive (false);
		bonusLabel.gameObject.SetActive (false);
		cheerLabel.gameObject.SetActive (false);

		// A loading label with text stays up for 7 seconds on iPhone and Android and is hidden at
		// once elsewhere, which starts the timer right away on other platforms.
		if (loadingLabel.gameObject.activeSelf && !loadingLabel.text.Equals(string.Empty)) 
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) 
			{
				StartCoroutine (RemoveLoadingLabel ());
			} 
			else 
			{
				loadingLabel.gameObject.SetActive (false);
			}
		}
		countingLabel.text = string.Empty;
		if(AdManager.SharedController ()) 
		{
		}
		totalKillings = 0;
		bombsLabel.text = maxBombCount.ToString();
		killsLabel.text = totalKillings.ToString();
	} 

	/// <summary>
	/// Shows one bar per energy point by finding children named Energy1, Energy2 and so on up to
	/// the child count. With energy 3 or less the visible bars use the red sprite. For example,
	/// energy 3 shows Energy1 to Energy3 in red and hides the rest. Energy defaults to 8 when no
	/// Controller exists.
	/// </summary>
	public void UpdateEnergy()
	{
		int energy = 8;
		if (Controller.SharedController ()) 
		{
			energy = Controller.SharedController().GetEnergyCount();
		}
		bool isLow = false;
		if (energy <= 3) 
		{
			isLow = true;
		}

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

	void Update ()
	{
		// Each arrow key works only while the goat is neither exploding, dying nor dead. Up jumps,
		// Down tackles and Right attacks.
		if (Input.GetKeyDown (KeyCode.UpArrow) 
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDying
		    && !GoatController.SharedController ().hasDied) 
		{
			GoatController.SharedController ().Jump ();
		}

		if (Input.GetKeyDown (KeyCode.DownArrow) 
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDying
		    && !GoatController.SharedController ().hasDied) 
		{
			GoatController.SharedController ().Tackle ();
		}

		if (Input.GetKeyDown (KeyCode.RightArrow) 
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDying
		    && !GoatController.SharedController ().hasDied) 
		{
			GoatController.SharedController ().Attack ();
		}

		if (Input.GetKeyDown (KeyCode.B)) 
		{
			PlaceBomb();
		}

		// The timer waits for the loading label to go away, so the round clock does not run during
		// loading.
		if(!loadingLabel.gameObject.activeSelf) 
		{
			UpdateTime ();
		}

		// Once the night effect is on, the ambient colour eases toward dark grey each frame. Light
		// intensity drops by 0.25 per second down to a floor of 0.25, so a light at intensity 1
		// reaches the floor after 3 seconds.
		if(switchLight)
		{
			RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, new Color(0.09803922f, 0.09803922f, 0.09803922f), Time.deltaTime * 0.5f);
			mainLight.intensity -= Time.deltaTime * 0.25f;
			if(mainLight.intensity < 0.25f)
			{
				mainLight.intensity = 0.25f;
			}
		}
	}

	public static GameController SharedController()
	{
		return sharedInstance;
	}
	
	/// <summary>
	/// Adds val to the score only while time remains and val is positive. Zero, negative and
	/// after-time awards are ignored entirely, with no label either.
	/// </summary>
	public void UpdateScore(int val, string name)
	{
		if (time > 0 && val > 0) 
		{
			// Names containing "coin" are shown as given. Other names get the amount added, for
			// example "Horse +$ 50".
			if(name.Contains ("coin")) 
			{
				bonusLabel.text = name;
			}
			else
			{
				bonusLabel.text = name + " +$ " + val;
			}
			score += val;
			
			//Achievement Code Starts
			if(score >= 5000 && score <= 5100)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100f,"grp.com.football.rampage.score5000",true);
				PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQCA",true);
			}
			else if(score >= 4000 && score <= 4100)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100f,"grp.com.football.rampage.score4000",true);
				PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQBw",true);
			}
			else if(score >= 3000 && score <= 3100)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100f,"grp.com.football.rampage.score3000",true);
				PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQBg",true);
			}
			else if(score >= 2000 && score <= 2100)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100f,"grp.com.football.rampage.score2000",true);
				PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQBQ",true);
			}
			else if(score >= 1000 && score <= 1100)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100f,"grp.com.football.rampage.score1000",true);
				PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQBA",true);
			}
			//Achievement Code Ends
			
			scoreLabel.text = string.Empty + score;
			// An empty name updates the score without showing the bonus label. HideBonus is still
			// scheduled to hide it after one second.
			if (!name.Equals (string.Empty)) 
			{
				bonusLabel.gameObject.SetActive (true);
			}
			StartCoroutine (HideBonus ());
		}
	}

	/// <summary>
	/// Adds 15 seconds. Turning the message label off and then on again triggers its enable
	/// callbacks even if it was already showing; it hides after one second.
	/// </summary>
	public void IncreaseTime()
	{
		time += 15;
		msgLabel.text = "Time Extended";
		msgLabel.gameObject.SetActive (false);
		msgLabel.gameObject.SetActive (true);
		StartCoroutine (HideTimeMessage ());
		SoundManager.SharedController ().PlayTimeIncrementSound ();
	}

	/// <summary>
	/// Removes 10 seconds, but never below zero. For example, 6 seconds left becomes 0, and the
	/// next UpdateTime tick pushes it negative and ends the round.
	/// </summary>
	public void DecreaseTime()
	{
		time -= 10;
		if(time < 0)
		{
			time = 0;
		}
		msgLabel.text = "Time Reduced";
		msgLabel.gameObject.SetActive (false);
		msgLabel.gameObject.SetActive (true);
		StartCoroutine (HideTimeMessage ());
		SoundManager.SharedController ().PlayTimeIncrementSound ();
	}

	public void IncreaseKillings()
	{
		totalKillings++;
		killsLabel.text = totalKillings.ToString ();
	}
	
	/// <summary>
	/// The rain effect starts only on the exact call that reaches 20 hydrants. The message hides
	/// after 2 seconds and the rain stops after 20. The running count goes to Controller on every
	/// call.
	/// </summary>
	public void IncreaseHydrants()
	{
		totalHydrants++;
		if(totalHydrants == 20)
		{
			GoatController.SharedController().rainEffect.SetActive(true);
			msgLabel.gameObject.SetActive(true);
			msgLabel.text = "Rain Game";
			StartCoroutine(HideMessageLabel());
			StartCoroutine(HideRain());

		}
		if(Controller.SharedController ())
		{
			Controller.SharedController().SetTotalRainmaker(totalHydrants);
		}
	}

	IEnumerator HideMessageLabel()
	{
		yield return new WaitForSeconds(2);
		msgLabel.gameObject.SetActive (false);
	}
	
	IEnumerator HideRain()
	{
		yield return new WaitForSeconds(20);
		GoatController.SharedController().rainEffect.SetActive(false);
	}

	public void IncreasePlanes()
	{
		totalPlanes++;	
		if(Controller.SharedController())
		{
			Controller.SharedController().SetTotalSnowman(totalPlanes);
		}
	}

	/// <summary>
	/// The isRocketLaunched flag lets this start only once. StartRocketCount then runs after 1
	/// second and every second after that.
	/// </summary>
	void LaunchRocket()
	{
		if(!isRocketLaunched)
		{
			isRocketLaunched = true;
			countingLabel.gameObject.SetActive(true);
			countingLabel.text = string.Empty + rocketCount;
			InvokeRepeating("StartRocketCount", 1, 1);
		}
	}

	/// <summary>
	/// Counts down from 10. The label shows 10, then 9 after one second, and so on; at 0, 10
	/// seconds in, it stops repeating, hides the label and fires the rocket.
	/// </summary>
	void StartRocketCount()
	{
		rocketCount--;
		countingLabel.text = string.Empty + rocketCount;
		if(rocketCount == 0)
		{
			CancelInvoke("StartRocketCount");
			countingLabel.gameObject.SetActive(false);
			ActivateRocket();
		}
	}

	/// <summary>
	/// Does nothing when no rocket is assigned.
	/// </summary>
	public void ActivateRocket()
	{
		if (rocket) 
		{
			rocket.Activate();
		}
	}
	
	IEnumerator HideTimeMessage()
	{
		yield return new WaitForSeconds(1);
		msgLabel.gameObject.SetActive (false);
	}

	IEnumerator RemoveLoadingLabel() 
	{
		yield return new WaitForSeconds(7f);
		if(loadingLabel.gameObject.activeSelf) 
		{
			loadingLabel.gameObject.SetActive (false);
		}
	}

	IEnumerator HideBonus() 
	{
		yield return new WaitForSeconds(1);
		bonusLabel.gameObject.SetActive (false);
	}

	void On_JoystickTouchStart(MovingJoystick move)
	{
		isUsingControls = true;
	}

	/// <summary>
	/// Called every frame from Update. It stops counting once areMissionCompleted is set, which
	/// keeps a won mission from also hitting the time-out branch.
	/// </summary>
	void UpdateTime()
	{
		if(areMissionCompleted) {
			return;
		}
		time -= Time.deltaTime;
		if (time >= 0) 
		{
			int minutes = ((int)time) / 60;
			int seconds = ((int)time) % 60;

			// The whole part of the time equals 30 for about a full second of frames, so the flag
			// keeps the warning to a single play.
			if (!is30SecSoundPlayed && (int)time == 30) 
			{
				is30SecSoundPlayed = true;
				// A temporary AudioSource is added to the goat and destroyed when the clip's
				// length has passed.
				AudioSource playerSource = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
				playerSource.volume = 1;
				playerSource.playOnAwake = false;
				playerSource.clip = seconds30Clip;
				playerSource.rolloffMode = AudioRolloffMode.Linear;
				playerSource.Play();
				
				Destroy(playerSource, playerSource.clip.length);
			}

			string minString = minutes.ToString ("00");
			string secString = seconds.ToString ("00");

			timeLabel.text = string.Empty + minString + ":" + secString;
		}
		else 
		{
			// This branch runs on every frame once time is negative. The times-up flag and the
			// active checks on the end windows keep the sound, results and score submission to a
			// single pass. Without a Controller, the goat is idled and ragdolled again on each of
			// those frames.
			if (Controller.SharedController ()) 
			{
				if(!isTimesUpSoundPlayed)
				{
					isTimesUpSoundPlayed = true;
					AudioSource playerSource = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
					playerSource.volume = 1;
					playerSource.playOnAwake = false;
					playerSource.clip = timesUpClip;
					playerSource.rolloffMode = AudioRolloffMode.Linear;
					playerSource.Play();
					
					Destroy(playerSource, playerSource.clip.length);
				}

				if(Controller.SharedController().isMissions)
				{
					if(!missionEndWindow.gameObject.activeSelf) 
					{
						ShowMissionEndWindow (0);
						GoatController.SharedController ().BecomeIdle ();
						GoatController.SharedController ().CreateRagdoll ();
						if(Controller.SharedController ()) 
						{
							CalculateAndSubmitScore();
						}
					}
				}
				else
				{
					if(!gameOverBox.activeSelf)
					{
						gameOverBox.SetActive(true);
						GoatController.SharedController().BecomeIdle ();
						GoatController.SharedController().CreateRagdoll ();
						if(Controller.SharedController ())
						{
							CalculateAndSubmitScore();
						}
					} 
				}
			}
			else
			{
				GoatController.SharedController().BecomeIdle ();
				GoatController.SharedController().CreateRagdoll ();
			}
		}
	}

	/// <summary>
	/// Zero stars shows a failed mission with all stars hidden. Any other value shows a completed
	/// mission with all three stars. This method needs a Controller instance, because it calls
	/// SetStars without a null check.
	/// </summary>
	void ShowMissionEndWindow(int stars)
	{
		missionEndWindow.gameObject.SetActive (true);
		AudioSource playerSource = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
		playerSource.playOnAwake = false;
		playerSource.volume = 1;
		playerSource.rolloffMode = AudioRolloffMode.Linear;

		if (stars == 0) 
		{
			missionEndWindow.titleLabel.text = "Mission\nFailed";
			missionEndWindow.middleStar.SetActive(false);
			missionEndWindow.leftStar.SetActive(false);
			missionEndWindow.rightStar.SetActive(false);
			playerSource.clip = failTone[Random.Range(0, failTone.Length)];
		} 
		else 
		{
			missionEndWindow.titleLabel.text = "Mission\nCompleted";
			missionEndWindow.middleStar.SetActive(true);
			missionEndWindow.leftStar.SetActive(true);
			missionEndWindow.rightStar.SetActive(true);

			playerSource.clip = successTone[Random.Range(0, successTone.Length)];
		}
		playerSource.Play ();
		
		Destroy (playerSource, playerSource.clip.length);

		Controller.SharedController ().SetStars(stars);
		missionEndWindow.killedLabel.text = "Tackles: " + totalKillings.ToString();
		// Each tackle is taken to be worth 15, so object earnings are the score minus tackles
		// times 15. For example, a score of 600 with 20 tackles shows 300.
		missionEndWindow.objectsLabel.text = "Earnings: $ " + (score - totalKillings * 15);
		missionEndWindow.scoreLabel.text = "Total Earnings: $ " + score;
		missionEndWindow.gameObject.SetActive (true);
	}

	/// <summary>
	/// SetHighScore's result chooses the cheer or game-over sound, but only outside missions.
	/// Leaderboard submission happens only for a positive score, and only on iPhone or Android.
	/// </summary>
	public void CalculateAndSubmitScore()
	{
		bool result = Controller.SharedController().SetHighScore(score);
		Controller.SharedController().SetTotalScore(score);
		Controller.SharedController().SetTotalKills(totalKillings);
		
		if (!Controller.SharedController ().isMissions) 
		{		
			if (result) 
			{
				SoundManager.SharedController ().PlayCheerSound ();
			} 
			else 
			{
				SoundManager.SharedController ().PlayGameOverSound ();
			}
		}
		
		if (score > 0) 
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitScore(score, Controller.highScoreId);
				KTGameCenter.SharedCenter().SubmitKillsScore(totalKillings, Controller.totalKillingsId);
				KTGameCenter.SharedCenter().SubmitKillsScore(score, Controller.totalScoreId);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				// On Android the kills and total are also stored in Controller's static fields,
				// and the high-score board is set as the current leaderboard before its scores are
				// loaded.
				Controller.shouldAdd = true;
				Controller.killingsScore = totalKillings;
				Controller.totalScore = score; 
				
				print ("killings= " + totalKillings);
				print ("totalScore= " + score);

				PlayGameServices.submitScore(Controller.androidHighScoreKey,score);
				Controller.currentLeaderboardId = Controller.androidHighScoreKey;
				PlayGameServices.loadScoresForLeaderboard(Controller.androidHighScoreKey, GPGLeaderboardTimeScope.AllTime, false, false);
			}

		}
		// The video check runs at most once per round, and only after time has run out.
		if(AdManager.SharedController () && time <= 0f && !hasCheckedForCBVideo)
		{
			hasCheckedForCBVideo = true;
			Controller.SharedController().CheckForChartboostVideo();
		}
	}

	/// <summary>
	/// Unlocks the next mission and sets areMissionCompleted, which freezes the timer. It then
	/// shows a three-star result. Mission 12 in environments 1 to 6 also sends that environment's
	/// pass achievement. The playSound argument is not read.
	/// </summary>
	public void EndMissions(bool playSound)
	{
		if (GetComponent<AudioSource> ()) 
		{
			GetComponent<AudioSource>().mute = false;
			GetComponent<AudioSource>().Play();
		}

		int missionNumber = Controller.SharedController().missionNumber;
		int env = Controller.SharedController().envNumber;
		Controller.SharedController().UnlockMission(missionNumber + 1);
		areMissionCompleted = true;

		if(missionNumber == 12 && env == 1) 
		{	
			KTGameCenter.SharedCenter().SubmitAchievement(100f,"grp.com.football.rampage.passbasic",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQEQ",true);
		}
		else if(missionNumber == 12 && env == 2) 
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100f,"grp.com.football.rampage.passbiggame1",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQDg",true);
		}
		else if(missionNumber == 12 && env == 3) 
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100f,"grp.com.football.rampage.passadvanced",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQEw",true);
		}
		else if(missionNumber == 12 && env == 4) 
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100f,"grp.com.football.rampage.passbiggame2",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQDw",true);
		}
		else if(missionNumber == 12 && env == 5) 
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100f,"grp.com.football.rampage.passsupersmash",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQEg",true);
		}
		else if(missionNumber == 12 && env == 6) 
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100f,"grp.com.football.rampage.passbiggame3",true);
			PlayGameServices.unlockAchievement("CgkI76ytxvwGEAIQEA",true);
		}
		ShowMissionEndWindow (3);
		GoatController.SharedController ().BecomeIdle ();
		GoatController.SharedController ().CreateRagdoll ();
		
		if(AdManager.SharedController ()) 
		{
			
			Controller.SharedController ().CheckForChartboostVideo ();
		}
		CalculateAndSubmitScore();
	}

	void On_JoystickMoveStart(MovingJoystick move)
	{
		ApplyWalkOrRunAnimation (move);
		isUsingControls = true;
	}

	void On_JoystickMove(MovingJoystick move)
	{
		ApplyWalkOrRunAnimation (move);
		isUsingControls = true;
	}

	/// <summary>
	/// Releasing the stick idles the goat unless it is exploding or dead. It ends the
	/// isUsingControls flag either way.
	/// </summary>
	void On_JoystickMoveEnd(MovingJoystick move)
	{
		if (GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath)
		{
			GoatController.SharedController().BecomeIdle();
		}
		isUsingControls = false;
	}

	void On_JoystickTap(MovingJoystick move)
	{
	}

	void On_JoystickDoubleTap(MovingJoystick move)
	{
	}

	void On_JoystickTouchUp(MovingJoystick move)
	{
		isUsingControls = false;
	}

	/// <summary>
	/// Checks are made in this order: a dying or elevating goat, the camera's starting rotation,
	/// the pause panel, then the loading label. Any of them blocks every button. While loading,
	/// input is still allowed if the goat is exploding or dead.
	/// </summary>
	void On_ButtonDown(string buttonName)
	{
		if (GoatController.SharedController ().State == GoatController.GoatState.kGoatStateDying
		   || GoatController.SharedController ().isElevating) {
			return;
		}
		
		if (Camera.main.GetComponent<CameraScript> ().startingRotation) 
		{
			return;
		}

		if (GameController.SharedController ().pausePanel.activeSelf) {
			return;
		}

		if (loadingLabel.gameObject.activeSelf
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) 
		{
			return;
		}

		// The jump and tackle buttons are ignored while the goat is exploding or dead. The bomb,
		// fire and attack buttons are not gated here.
		if(buttonName.Equals("JumpButton")
		   && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
		   && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		   && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) 
		{
			GoatController.SharedController().Jump();
		}

		if(buttonName.Equals("JumpButton2")
		   && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
		   && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		   && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) 
		{
			GoatController.SharedController().Tackle();
		}

		if(buttonName.Equals("BombButton")) 
		{
			PlaceBomb();
		}

		if(buttonName.Equals("FireButton")) 
		{
			GoatController.SharedController().BreathFire();
		}

		if(buttonName.Equals("AttackButton")) 
		{
			GoatController.SharedController().Attack();
		}
	}

	/// <summary>
	/// Uses the same pause, goat and camera gates as the buttons, but a goat with hasDied set also
	/// blocks movement.
	/// </summary>
	void ApplyWalkOrRunAnimation(MovingJoystick stick)
	{
		if (GameController.SharedController ().pausePanel.activeSelf) {
			return;
		}

		if (GoatController.SharedController ().State == GoatController.GoatState.kGoatStateDying 
		    || GoatController.SharedController ().isElevating || GoatController.SharedController ().hasDied) {
			return;
		}
		
		if (Camera.main.GetComponent<CameraScript> ().startingRotation) {
			return;
		}

		if (loadingLabel.gameObject.activeSelf
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown) 
		{
			return;
		}

		// A forward push of 0.5 or more runs the goat and anything less walks it. For example, y
		// of 0.7 runs, while 0.3 or a backward push walks.
		if (stick.joystickAxis.y >= 0.5f) 
		{
			GoatController.SharedController().Run(stick.joystickValue);
		}
		else
		{
			GoatController.SharedController().Walk(stick.joystickValue);
		}
	}

	/// <summary>
	/// Only one explosion effect is shared. A new explosion moves it and turns it off and on again,
	/// so it plays at the new place. Stopping the name-started RemoveExplosion means it hides 3
	/// seconds after the latest explosion. RemoveExplosive is started from an enumerator, so the
	/// string stop does not cancel it, and each passed object is still destroyed after 1 second.
	/// </summary>
	public void PlayExplosion(GameObject obj)
	{
		StopCoroutine ("RemoveExplosion");
		StopCoroutine ("RemoveExplosive");
		GoatController.SharedController().Explode();
		explosionEffect.SetActive (false);
		explosionEffect.transform.position = obj.transform.position;
		explosionEffect.SetActive (true);
		StartCoroutine ("RemoveExplosion", 3f);
		StartCoroutine (RemoveExplosive (obj, 1));
	}

	IEnumerator RemoveExplosion(float delay)
	{
		yield return new WaitForSeconds (delay);
		explosionEffect.SetActive (false);
	}

	IEnumerator RemoveExplosive(GameObject obj, float delay)
	{
		yield return new WaitForSeconds (delay);
		Destroy (obj);
	}

	/// <summary>
	/// Does nothing once time is up. canPlaceBomb is cleared when a bomb spawns and set again by
	/// TogglePlaceBomb, so a press in between does nothing, with no message either.
	/// </summary>
	void PlaceBomb()
	{
		if (time <= 0) 
		{
			return;
		}

		if (canPlaceBomb && maxBombCount > 0)
		{
			GoatController.SharedController().Throw();
		}
		else if (canPlaceBomb)
		{
			// Shown only when bombs are used up. The label clears after one second.
			countingLabel.text = "Sorry, you only get\n 4 per round";
			if(Controller.SharedController().isProVersion)
			{
				countingLabel.text = "Sorry, you only get\n 8 per round";
			}
			StartCoroutine(RemoveMsg());
		}
	}

	/// <summary>
	/// Uses up one bomb and spawns it at the goat's ball. The bomb keeps only the goat's yaw, so it
	/// stays upright, and takes the goat's scale before Set is called on its bomb script.
	/// </summary>
	public void InitalizeBomb()
	{
		maxBombCount--;
		bombsLabel.text = string.Empty + maxBombCount;
		canPlaceBomb = false;
		GameObject obj = Instantiate(goatBomb, GoatController.SharedController().footBall.transform.position, GoatController.SharedController().footBall.transform.rotation) as GameObject;
		obj.transform.localEulerAngles = new Vector3(0f, GoatController.SharedController().transform.eulerAngles.y, 0f);
		obj.transform.localScale = GoatController.SharedController().transform.localScale;
		obj.GetComponent<GoatBombScript>().Set();
	}

	IEnumerator RemoveMsg() 
	{
		yield return new WaitForSeconds(1);
		countingLabel.text = string.Empty;
	}

	public void TogglePlaceBomb()
	{
		canPlaceBomb = true;
	}

	/// <summary>
	/// Switches to the night skybox and starts the dimming in Update. After 20 seconds the day
	/// skybox comes back and the goat's fire rain effect is hidden.
	/// </summary>
	public void SwitchLights()
	{
		RenderSettings.skybox = SharedController().nightSkybox;
		switchLight = true;
		StartCoroutine (HideFireRainEffect ());
	}

	IEnumerator HideFireRainEffect()
	{
		yield return new WaitForSeconds(20);
		RenderSettings.skybox = SharedController().daySkybox;
		GoatController.SharedController().fireRainEffect.SetActive(false);
	}
}
