/*
 * Plays rounds and missions through text commands. "touch" and "leave" start and end contact with
 * named objects, "key", "button" and "stick" give the controls, "wait N" runs the host N seconds
 * on, and "tap" and "show" work the UI as in the menu tests. StartRound waits out the 8-second
 * loading of a free round on map 1, and StartMission opens a mission past its start window.
 * Assertions read labels, Controller totals, the player's state and animation, objects found by
 * name, and the log lines of the leaderboard services.
 */
using UnityEngine;
using Xunit;

/// <summary>Rounds and missions played through the host's gameplay scene: controls, bombs, rampage events, world objects, pause and restart, leaderboards, the video offer and saved progress.</summary>
public class PlayTests : HostTest
{
	[Fact]
	public void FreeRoundScoresEachKindThenEndsAndSaves()
	{
		// Before "wait 8" the round is still loading: the clock shows 03:00 with four bombs, and
		// the player is scaled 0.3 on map 1.
		Run("tap PlayButton", "tap MapsButton", "tap Scene1Button");
		string screen = Screen();
		Assert.Contains("TimeLabel: 03:00", screen);
		Assert.Contains("LoadingLabel: Loading...", screen);
		Assert.Contains("BombsLabel: 4", screen);
		Assert.Equal(0.3f, Goat.transform.localScale.x);
		// Car 10 + Tree 10 + Man 15 make 35; only the man counts as a kill, and the bonus label
		// shows the last hit.
		Run("wait 8", "touch Car", "touch Tree", "touch Man");
		screen = Screen();
		Assert.Contains("ScoreLabel: 35", screen);
		Assert.Contains("BonusLabel: Man +$ 15", screen);
		Assert.Contains("KillsLabel: 1", screen);
		Assert.Matches("TimeLabel: 02:5[89]", screen);
		// Shrooms add 15 seconds: from 02:58 or 02:59 the clock jumps to 03:13 or 03:14, and the
		// Shrooms object is removed.
		Assert.Contains("MsgLabel: Time Extended", Run("touch Shrooms", "show"));
		Assert.Matches("TimeLabel: 03:1[34]", Screen());
		Assert.Null(GameObject.Find("Shrooms"));
		while (Label("TimeLabel") != "00:30") Run("wait 0.5");
		Assert.Contains(Goat.gameObject.components, c => c is AudioSource && ((AudioSource)c).clip.name == "Seconds30");
		Run("wait 40");
		screen = Screen();
		Assert.Contains("GameOverLabel: Game Over", screen);
		Assert.Contains("TimeLabel: 00:00", screen);
		// At round end the player counts as dead but is idle. The first score of 35 beats the
		// stored 0, so Cheer plays and 35 is saved as both high score and total, with one kill.
		Assert.True(Goat.hasDied);
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
		Assert.Equal("Cheer", SoundManager.SharedController().hitSource.clip.name);
		Assert.Equal(35, Controller.GetHighScore());
		Assert.Equal(35, Controller.GetTotalScore());
		Assert.Equal(1, Controller.GetTotalKills());
	}

	[Fact]
	public void ScoreTableByKindAndNothingForAnUnknownName()
	{
		// Each kind's score is the change in ScoreLabel around one touch. An empty label, before
		// any score, counts as 0, and Spider must add nothing.
		StartRound();
		foreach (var kind in new[] { "Car 10", "Tree 10", "Man 15", "Plane1 50", "football 100", "Container 5", "Streetlight 3", "Hydrant 2", "Train1 30", "Gas_bottle 2", "Spider 0" })
		{
			string[] parts = kind.Split(' ');
			int before = Label("ScoreLabel") == string.Empty ? 0 : int.Parse(Label("ScoreLabel"));
			Run("touch " + parts[0]);
			Assert.Equal(before + int.Parse(parts[1]), Label("ScoreLabel") == string.Empty ? 0 : int.Parse(Label("ScoreLabel")));
		}
	}

	[Fact]
	public void NoCheerWithoutANewHighScore()
	{
		Controller.SetHighScore(1000);
		StartRound();
		Run("touch Car", "wait 200");
		Assert.Contains("GameOverLabel: Game Over", Screen());
		// A round of 10 under a high score of 1000 adds to the total but keeps the high score and
		// plays no Cheer; the clip may be unset, hence the null check.
		Assert.NotEqual("Cheer", SoundManager.SharedController().hitSource.clip == null ? null : SoundManager.SharedController().hitSource.clip.name);
		Assert.Equal(1000, Controller.GetHighScore());
		Assert.Equal(10, Controller.GetTotalScore());
	}

	[Fact]
	public void MissionCompletedWithThreeStarsOpensTheNext()
	{
		Run("tap PlayButton", "tap MissionsButton", "tap Scene1Button", "tap MissionButton1");
		// Mission 1 asks for five tackles. While its start window is up the clock stays at 03:00,
		// and a car hit does not count toward the goal (4/5 after four men and a car).
		Assert.Contains("CoinLabel: 0/5", Screen());
		Run("wait 5");
		Assert.Contains("TimeLabel: 03:00", Screen());
		Run("tap MissionStartWindow", "wait 1");
		Assert.DoesNotContain("MissionTitleLabel", Screen());
		for (int i = 1; i <= 4; i++) Run("touch Male" + i);
		Assert.Contains("CoinLabel: 4/5", Run("touch Car", "show"));
		// The fifth tackle ends the mission; CancelButton dismisses the window shown at the end
		// before the end screen is read.
		Run("touch Male5", "wait 3", "tap CancelButton");
		string screen = Screen();
		Assert.Contains("MissionEndTitleLabel: Mission Completed", screen);
		Assert.Contains("LeftStar [Star]", screen);
		Assert.Contains("MiddleStar [Star]", screen);
		Assert.Contains("RightStar [Star]", screen);
		Assert.Contains("TacklesLabel: Tackles: 5", screen);
		Assert.Contains("EarningsLabel: Earnings: $ 10", screen);
		// The total of 85 is the car's 10 plus 75 for the five men, the same 75 the next test gets
		// from the men alone.
		Assert.Contains("TotalEarningsLabel: Total Earnings: $ 85", screen);
		// After completion the clock no longer runs.
		string time = Label("TimeLabel");
		Run("wait 5");
		Assert.Equal(time, Label("TimeLabel"));
		Assert.True(Controller.IsMissionUnlocked(2));
		Assert.Equal(3, Controller.GetStars(1));
		Assert.Equal(85, Controller.GetTotalScore());
	}

	[Fact]
	public void ACompletedMissionIsSavedWithoutTheAdNetwork()
	{
		// The ad manager's object is destroyed first, so the mission end has to save progress
		// without it.
		Object.Destroy(AdManager.SharedController().gameObject);
		StartMission(1);
		for (int i = 1; i <= 5; i++) Run("touch Male" + i);
		Assert.Contains("MissionEndTitleLabel: Mission Completed", Screen());
		Assert.Equal(75, Controller.GetTotalScore());
		Assert.Equal(5, Controller.GetTotalKills());
	}

	[Fact]
	public void CargoAndCarrotAreNotCarsInScoreOrMissions()
	{
		// 12000 reaches level 5 for map 2. Renaming a car to Cargo1 and a tree to Carrot checks
		// that names merely starting with Car are neither scored as cars (Cargo gives 2) nor
		// counted toward the 3 cars.
		Controller.SetTotalScore(12000);
		StartMission(5, 2);
		Assert.Contains("Smash 3 Cars", Controller.GetMissionInfo());
		GameObject.Find("Car").name = "Cargo1";
		GameObject.Find("Tree").name = "Carrot";
		Assert.Contains("BonusLabel: Cargo +$ 2", Run("touch Cargo1", "show"));
		Assert.Contains("CoinLabel: 0/3", Run("touch Carrot", "show"));
	}

	[Fact]
	public void MissionRunsOutAndFailsWithoutStars()
	{
		StartMission(1);
		// One tackle and 182 seconds let the 180-second clock run out; the mission fails, saves no
		// stars and leaves mission 2 locked.
		Run("touch Male1", "wait 182");
		string screen = Screen();
		Assert.Contains("MissionEndTitleLabel: Mission Failed", screen);
		Assert.DoesNotContain("[Star]", screen);
		Assert.Contains("TacklesLabel: Tackles: 1", screen);
		Assert.Equal(0, Controller.GetStars(1));
		Assert.False(Controller.IsMissionUnlocked(2));
	}

	[Fact]
	public void MissionCountsAnObjectOnceAndPointsMissionsAddScore()
	{
		StartMission(3);
		// In mission 3 the count is still 1 after Hydrant1 and a car are hit as well, each object
		// counting once.
		Assert.Contains("CoinLabel: 1/30", Run("touch Hydrant", "wait 1.5", "touch Hydrant1", "touch Car", "show"));
		Engine.Shutdown();
		GameHost.Begin();
		StartMission(6);
		// Mission 6 counts points rather than hits: 10 + 10 + 15 make 35 of 1000, and another car
		// hit 1.5 s later adds 10.
		Assert.Contains("CoinLabel: 35/1000", Run("touch Car", "touch Tree", "touch Man", "show"));
		Assert.Contains("CoinLabel: 45/1000", Run("wait 1.5", "touch Car", "show"));
	}

	[Fact]
	public void MissionTwelveOfAMapUnlocksItsAchievement()
	{
		Run("tap LeaderboardButton");
		StartMission(12);
		// EndMissions(false) is called directly, without playing; ending mission 12 of the map
		// must still unlock its achievement.
		GameController.SharedController().EndMissions(false);
		Assert.Contains("unlockAchievementSucceededEvent. achievementId: CgkI76ytxvwGEAIQEQ", Output);
	}

	[Fact]
	public void KeysJoystickAndButtonsMoveThePlayer()
	{
		StartRound();
		// UpArrow jumps. After 1.5 s the player is falling, and touching Terrain lands it idle;
		// DownArrow throws and RightArrow attacks.
		Run("key UpArrow");
		Assert.Equal(GoatController.GoatState.kGoatStateJumpingUp, Goat.State);
		Run("wait 1.5");
		Assert.Equal(GoatController.GoatState.kGoatStateJumpingDown, Goat.State);
		Run("touch Terrain");
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
		Run("key DownArrow");
		Assert.Equal(GoatController.GoatState.kGoatStateThrow, Goat.State);
		Run("wait 1.5", "key RightArrow");
		Assert.Equal("attack", Goat.model.animation.playingClip);
		Vector3 start = Goat.transform.position;
		// A stick push of 0.3 starts walking, a full forward push for one second moves the player
		// more than 5 along z, and ending the stick leaves it idle.
		Run("wait 1", "stick 0 0.3");
		Assert.Equal(GoatController.GoatState.kGoatStateWalking, Goat.State);
		Run("stick 0 1", "wait 1");
		Assert.True(Goat.transform.position.z > start.z + 5);
		Run("stick end");
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
		// The on-screen buttons repeat the keys: JumpButton2 throws, JumpButton jumps and
		// AttackButton attacks.
		Run("button JumpButton2");
		Assert.Equal(GoatController.GoatState.kGoatStateThrow, Goat.State);
		Run("wait 1.5", "button JumpButton");
		Assert.Equal(GoatController.GoatState.kGoatStateJumpingUp, Goat.State);
		Run("wait 1.5", "touch Terrain", "button AttackButton");
		Assert.Equal("attack", Goat.model.animation.playingClip);
	}

	[Fact]
	public void ButtonsAndStickDoNothingWhileLoadingTurningPausedOrDown()
	{
		// Jump and stick input leave the player idle while loading, while paused and after the
		// round-end death.
		Run("tap PlayButton", "tap MapsButton", "tap Scene1Button", "button JumpButton", "stick 0 1");
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
		Run("stick end", "wait 8", "tap PauseButton", "button JumpButton", "stick 0 1");
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
		Run("stick end", "tap ResumeButton", "wait 180", "stick 0 1");
		Assert.True(Goat.hasDied);
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
		Engine.Shutdown();
		GameHost.Begin();
		StartMission(1);
		// In a mission the camera's starting turn blocks the jump, and it is over within 3
		// seconds.
		Assert.True(Camera.main.GetComponent<CameraScript>().startingRotation);
		Run("button JumpButton");
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
		Run("wait 3", "button JumpButton");
		Assert.False(Camera.main.GetComponent<CameraScript>().startingRotation);
		Assert.Equal(GoatController.GoatState.kGoatStateJumpingUp, Goat.State);
	}

	[Fact]
	public void FourBombsARoundThenRefused()
	{
		StartRound();
		Run("button BombButton", "wait 0.5");
		// The thrown bomb appears as GoatBomb(Clone).
		GameObject bomb = GameObject.Find("GoatBomb(Clone)");
		Assert.NotNull(bomb);
		Assert.Contains("BombsLabel: 3", Run("key B", "show"));
		// About 3.5 s after the throw the explosion shows at the bomb's spot with the player
		// exploding, and a second later the bomb is gone.
		Run("wait 3");
		Assert.True(GameObject.Find("Explosion").activeSelf);
		Assert.Equal(bomb.transform.position, GameObject.Find("Explosion").transform.position);
		Assert.Equal(GoatController.GoatState.kGoatStateExploding, Goat.State);
		Run("wait 1");
		Assert.Null(GameObject.Find("GoatBomb(Clone)"));
		for (int i = 0; i < 3; i++) Run("key B", "wait 4");
		Assert.Contains("BombsLabel: 0", Screen());
		// Once the label reads 0 a further throw is refused with a message that clears within 1.5
		// seconds.
		Assert.Contains("CountingLabel: Sorry, you only get 4 per round", Run("key B", "show"));
		Assert.DoesNotContain("Sorry", Run("wait 1.5", "show"));
	}

	/// <summary>
	/// Finds an effect by name among the children of the Effects object, so its active flag can be
	/// read.
	/// </summary>
	static GameObject Effect(string name) { return GameObject.Find("Effects").transform.FindChild(name).gameObject; }

	[Fact]
	public void TwentyHitsStartRainFireRainAndSnow()
	{
		StartRound();
		// The first hydrant hit starts a spray. Nineteen hits on Hydrant1 follow, and rain starts
		// only on the last of them.
		Run("touch Hydrant", "wait 1");
		Assert.True(GameObject.Find("Spray") != null);
		TouchTimes("Hydrant1", 18);
		Assert.False(Effect("Rain").activeSelf);
		Assert.Contains("MsgLabel: Rain Game", Run("touch Hydrant1", "show"));
		Assert.True(Effect("Rain").activeSelf);
		// The twentieth streetlight hit starts fire rain, which switches the skybox to NightSky,
		// turns rain off and dims the main light within 3 s.
		TouchTimes("Streetlight", 19);
		float light = GameObject.Find("MainLight").GetComponent<Light>().intensity;
		Assert.Contains("MsgLabel: Fire Rain", Run("touch Streetlight", "show"));
		Assert.Equal("NightSky", RenderSettings.skybox.name);
		Assert.True(Effect("FireRain").activeSelf);
		Assert.False(Effect("Rain").activeSelf);
		Run("wait 3");
		Assert.True(GameObject.Find("MainLight").GetComponent<Light>().intensity < light);
		// The twentieth container hit starts snow and clears the skybox.
		TouchTimes("Container", 19);
		Assert.Contains("MsgLabel: Snow Game", Run("touch Container", "show"));
		Assert.True(Effect("SnowStorm").activeSelf);
		Assert.Null(RenderSettings.skybox);
	}

	[Fact]
	public void GasTankBlastHitsWhatIsNearAndTheFenceStartsTheGastaroid()
	{
		StartRound();
		// The gas tank scores 5 at once, and its blast about 1.2 s later adds 5 + 1 + 15 = 21, the
		// 15 bringing the round's one kill.
		Run("touch Gas_Tank");
		Assert.Equal("5", Label("ScoreLabel"));
		Assert.Equal("Gas_Tank2", GameObject.Find("Gas_Tank2").name);
		Run("wait 1.2");
		Assert.Equal(5 + 5 + 1 + 15, int.Parse(Label("ScoreLabel")));
		Assert.Equal("1", Label("KillsLabel"));
		// Hitting the metal fence sets the Gastaroid running, more than 5 along z in one second.
		Run("touch Metal_Fance1");
		Vector3 start = GameObject.Find("Gastaroid").transform.position;
		Run("wait 1");
		Assert.Equal("run", GameObject.Find("Gastaroid").animation.playingClip);
		Assert.True(GameObject.Find("Gastaroid").transform.position.z > start.z + 5);
	}

	[Fact]
	public void WorldObjectsMoveReactAndComeBack()
	{
		StartRound();
		GameObject train = GameObject.Find("Train1");
		float z = train.transform.position.z;
		Run("wait 0.5");
		// The train moves 14 to 16 along z in half a second while x stays 400. Contact between an
		// end marker and the train turns it back toward the other end.
		Assert.InRange(train.transform.position.z - z, 14, 16);
		Assert.Equal(400, train.transform.position.x);
		Run("touch TrainEnd2 Train1", "wait 1.5");
		Assert.InRange(train.transform.position.z, 400, 410);
		Run("touch TrainEnd1 Train1", "wait 1.5");
		Assert.InRange(train.transform.position.z, 90, 100);
		// About 5.3 s after a hit, a new TrainGroup(Clone) is in the scene and the old group no
		// longer holds Train1.
		Run("touch Train1", "wait 5.3");
		Assert.NotNull(GameObject.Find("TrainGroup(Clone)"));
		Assert.Null(GameObject.Find("TrainGroup").transform.FindChild("Train1"));

		Vector3 car = GameObject.Find("Car2").transform.position;
		Assert.True(car.x > 350);
		// A car reaching VehicleEnd loses its path mover at once and is removed about 1.2 s later.
		Run("touch VehicleEnd Car2");
		Assert.Null(GameObject.Find("Car2").GetComponent<hoMove>());
		Run("wait 1.2");
		Assert.Null(GameObject.Find("Car2"));

		GameObject plane = GameObject.Find("Plane1");
		Vector3 flying = plane.transform.position;
		Assert.NotEqual(new Vector3(250, 30, 450), flying);
		// The plane in flight scores 50 when hit and within about 5 s is back within 5 of (250,
		// 30, 450).
		Assert.Contains("BonusLabel: Plane +$ 50", Run("touch Plane1", "show"));
		Run("wait 5.1");
		Assert.InRange(Vector3.Distance(new Vector3(250, 30, 450), plane.transform.position), 0, 5);

		// The moving pallet lifts the player while touched and is back at height 0 a second after
		// being left.
		Run("touch MovingPallet", "wait 1");
		Assert.True(Goat.transform.position.y > 2);
		Assert.True(GameObject.Find("MovingPallet").transform.position.y > 1);
		Run("leave MovingPallet", "wait 1");
		Assert.Equal(0, GameObject.Find("MovingPallet").transform.position.y);
		Animation heli = GameObject.Find("Huey1").animation;
		// The still pallet starts the helicopter's fly clip and sound, and leaving it stops the
		// clip.
		Run("touch StillPallet");
		Assert.Equal("fly", heli.playingClip);
		Assert.True(heli.audio.isPlaying);
		Run("leave StillPallet");
		Assert.Null(heli.playingClip);

		// The launch counts down from 10 and reads 7 after 3 s; at about 10.2 s the rocket fire is
		// on and the rocket rising, and 3 s later the rocket is gone.
		Assert.Contains("CountingLabel: 10", Run("tap LaunchButton", "show"));
		Assert.Contains("CountingLabel: 7", Run("wait 3", "show"));
		Run("wait 7.2");
		Assert.True(GameObject.Find("RocketFire").activeSelf);
		Assert.True(GameObject.Find("Rocket").transform.position.y > 1);
		Run("wait 3");
		Assert.Null(GameObject.Find("Rocket"));

		GameObject spider = GameObject.Find("Spider");
		spider.transform.eulerAngles = new Vector3(0, 90, 0);
		Vector3 from = spider.transform.position;
		Run("wait 1");
		// Turned to 90 degrees, the spider ends up within 0.2 of 4 units back along its forward
		// vector after one second. Hitting it plays attack, and walk again after 3.1 s.
		Assert.InRange(Vector3.Distance(from - spider.transform.forward * 4, spider.transform.position), 0, 0.2f);
		Run("touch Spider");
		Assert.Equal("attack", spider.animation.playingClip);
		Run("wait 3.1");
		Assert.Equal("walk", spider.animation.playingClip);

		Run("touch Barrel6");
		// Hitting Barrel6 switches on Barrel7's first child. The grill's spray child is on after a
		// hit and removed about 3.6 s later.
		Assert.True(GameObject.Find("Barrel7").transform.GetChild(0).gameObject.activeSelf);
		Run("touch Grill");
		GameObject spray = GameObject.Find("Grill1").transform.GetChild(0).gameObject;
		Assert.True(spray.activeSelf);
		Run("wait 3.6");
		Assert.Equal(0, GameObject.Find("Grill1").transform.childCount);
	}

	[Fact]
	public void ATrainCarHitJustAfterTurningStopsAndANewTrainComes()
	{
		StartRound();
		// Turning the train and hitting it in the same step must still bring a new train.
		Run("touch TrainEnd2 Train1", "touch Train1", "wait 5.3");
		Assert.NotNull(GameObject.Find("TrainGroup(Clone)"));
	}

	[Fact]
	public void PauseResumeRestartAndHome()
	{
		StartRound();
		string screen = Run("tap PauseButton", "show");
		Assert.Contains("PausedLabel: Paused", screen);
		Assert.Contains("AdManager:", screen);
		// Pausing sets timeScale to 0, which freezes the clock until ResumeButton.
		Assert.Equal(0, Time.timeScale);
		string time = Label("TimeLabel");
		Run("wait 3");
		Assert.Equal(time, Label("TimeLabel"));
		Run("tap ResumeButton", "wait 2");
		Assert.DoesNotContain("PausedLabel", Screen());
		Assert.NotEqual(time, Label("TimeLabel"));
		Run("touch Car", "tap PauseButton", "tap RestartButton");
		// Restart sets timeScale back to 1 and spends a unit, so the two rounds take energy from 8
		// to 6, while the car's 10 stays in the total.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(6, Controller.GetEnergyCount());
		Assert.Equal(10, Controller.GetTotalScore());
		Assert.Contains("LoadingLabel: Loading...", Screen());
		Controller.SetCustomEnergy(0);
		Run("wait 8", "tap PauseButton", "tap RestartButton");
		screen = Screen();
		// At zero energy, restart opens the out-of-energy window over the still-paused round;
		// HomeButton then returns to the menu with timeScale 1.
		Assert.Contains("Message: Out of energy!", screen);
		Assert.Contains("PausedLabel", screen);
		Run("tap CancelButton", "tap HomeButton");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("Scene: MainMenuScene", Screen());
	}

	[Fact]
	public void AndroidSignsInThenRoundEndsFeedTheBoards()
	{
		// The first leaderboard tap signs in and the second shows the boards.
		Assert.Contains("authenticationSucceededEvent", Run("tap LeaderboardButton"));
		Assert.Contains("Play Games leaderboards", Run("tap LeaderboardButton"));
		Assert.Contains("Play Games achievements", Run("tap AchievementsButton"));
		StartRound();
		// The first round scores 25 (Car 10 + Man 15) and submits kills and total, giving
		// high-score rank 1 and total rank 0.
		string log = Run("touch Car", "touch Man", "wait 200");
		Assert.Contains("submit killings= 1", log);
		Assert.Contains("submit total= 25", log);
		Assert.Equal(1, KTGameCenter.SharedCenter().highScoreRank);
		Assert.Equal(0, KTGameCenter.SharedCenter().totalScoreRank);
		Engine.Shutdown();
		GameHost.Begin();
		StartRound();
		// A second round of 10 brings the total to 35 with kills and total ranks at 1, while the
		// high score board keeps 25, and the menu then shows world rank 1.
		log = Run("touch Tree", "wait 200");
		Assert.Equal(1, KTGameCenter.SharedCenter().killingsRank);
		Assert.Equal(1, KTGameCenter.SharedCenter().totalScoreRank);
		Assert.Contains("board.totalscore\nplayerId: local-player\nscore: 35", log);
		Assert.Contains("board.totalkills\nplayerId: local-player\nscore: 1", log);
		Assert.Contains("board.highscore, playerId local-player, value 25, rank 1", log);
		Assert.Contains("World Rank: 1", Run("tap CancelButton", "tap HomeButton", "show"));
	}

	[Fact]
	public void TheFirstRoundEndOffersAVideoThenEveryFifthAfter()
	{
		StartRound();
		// The first round end offers a video for an extra unit.
		string screen = Run("wait 200", "show");
		Assert.Contains("Message: Would you like to watch a video to earn an extra energy?", screen);
		Assert.Contains("AdManager:", Run("tap InAppButton"));
		for (int round = 2; round <= 5; round++)
		{
			// The checks for rounds 2 to 5 call the ad manager without opening a window, and the
			// check for round 6 offers the video again.
			Controller.CheckForChartboostVideo();
			Assert.Contains("AdManager:", Run("wait 0.3"));
			Assert.DoesNotContain("Title:", Screen());
		}
		Controller.CheckForChartboostVideo();
		Assert.Contains("Title: Energy", Run("wait 0.3", "show"));
	}

	[Fact]
	public void ProgressIsStillThereAfterQuittingAndStartingAgain()
	{
		StartRound();
		// After a round of 25 and a restart, the totals and high score are read back from the
		// file, energy stays at 7, and GetTimeDiff is between 0 and 30.
		Run("touch Car", "touch Man", "wait 200");
		Restart();
		string screen = Run("tap ProfileButton", "show");
		Assert.Contains("Total Score: 25", screen);
		Assert.Contains("Total Kills: 1", screen);
		Assert.Contains("High Score: 25", screen);
		Assert.Equal(7, Controller.GetEnergyCount());
		Assert.InRange(Controller.GetTimeDiff(), 0, 30);
	}
}

/// <summary>On iPhone, the round's scores go to Game Center.</summary>
public class IPhonePlayTests : HostTest
{
	/// <summary>
	/// Passes IPhonePlayer to the base, so the host starts on iPhone.
	/// </summary>
	public IPhonePlayTests() : base(RuntimePlatform.IPhonePlayer) { }

	[Fact]
	public void RoundEndSubmitsToGameCenter()
	{
		// The 0.3-second wait lets Game Center sign in before the leaderboard tap. The round's 25
		// then goes to the high and total score boards and its one kill to the kills board.
		Run("wait 0.3");
		Assert.Contains("Game Center leaderboards:", Run("tap LeaderboardButton"));
		StartRound();
		string log = Run("touch Car", "touch Man", "wait 200");
		Assert.Contains("Game Center: score 25 submitted to gc.highscore", log);
		Assert.Contains("Game Center: score 1 submitted to gc.totalkills", log);
		Assert.Contains("Game Center: score 25 submitted to gc.totalscore", log);
	}
}
