/*
 * Drives the menu scenes with tap and wait commands and checks the printed screen, Controller
 * state and log lines. The screen text is matched for scene names, "Name: text" label lines,
 * window titles and messages, and sprite names in brackets, such as "[GreenBar]", counted once per
 * energy bar. One test reaches past the UI by reflection: it builds a Purchase and raises the
 * billing success event itself.
 */
using System;
using System.Reflection;
using OnePF;
using UnityEngine;
using Xunit;

/// <summary>The start, the menus, map and mission unlocks, energy and its purchase, the profile, sharing and the store pages, driven through the host's scenes and commands.</summary>
public class MenuTests : HostTest
{

	/// <summary>
	/// Counts separate occurrences: splitting "a[X]b[X]" on "[X]" gives three pieces, so the count
	/// is 2.
	/// </summary>
	static int Count(string text, string part) { return text.Split(new[] { part }, StringSplitOptions.None).Length - 1; }

	[Fact]
	public void StartOnAndroidSetsUpBillingAndShowsFullEnergy()
	{
		string screen = Screen();
		Assert.Equal(480, Controller.refillTime);
		Assert.Equal("energy.refill", Controller.energyRefillId);
		Assert.Equal("com.example.game", Controller.androidPackageName);
		Assert.Contains("Scene: MainMenuScene", screen);
		// Eight green bars means full energy is drawn at start, and the world rank starts at 0
		// before any submission.
		Assert.Equal(8, Count(screen, "[GreenBar]"));
		Assert.Contains("RankLabel: World Rank: 0", screen);
		// The menu music is checked on Controller's own object: one of its AudioSources must hold
		// the MenuStart clip and be playing right after start.
		Assert.Contains(Controller.gameObject.components, c => c is AudioSource && ((AudioSource)c).clip != null && ((AudioSource)c).clip.name == "MenuStart" && ((AudioSource)c).isPlaying);
		Assert.False(PlayGameServices.isSignedIn());
	}

	[Fact]
	public void StartOnIPhoneSignsInToGameCenterThenSetsUpInApp()
	{
		// The host is started again on iPhone, where sign-in and in-app setup follow each other on
		// timers. Nothing has appeared by 0.1 s, Game Center has signed in by 0.3 s, and the
		// product list has arrived by 1.3 s.
		Engine.Shutdown();
		Engine.Platform = RuntimePlatform.IPhonePlayer;
		GameHost.Begin();
		Assert.DoesNotContain("billingSupportedEvent", Run("wait 0.1"));
		Assert.Contains("Game Center: local player signed in", Run("wait 0.2"));
		Assert.Contains("KTInApp: products energy.refill", Run("wait 1"));
		Controller.DecreaseEnergy();
		// Buying from the energy window fails on this platform too, and the spent unit stays
		// missing (7).
		Assert.Contains("purchase failed with error", Run("tap EnergyButton1", "tap InAppButton"));
		Assert.Equal(7, Controller.GetEnergyCount());
	}

	[Fact]
	public void MenuButtonsMoveBetweenScenes()
	{
		Assert.Contains("Scene: SelectModeScene", Run("tap PlayButton", "show"));
		Assert.Contains("Scene: MapSelectScene", Run("tap MapsButton", "show"));
		// Choosing the maps through MapsButton leaves isMissions false, and going through
		// MissionsButton sets it once a map is tapped.
		Assert.False(Controller.isMissions);
		Assert.Contains("Scene: SelectModeScene", Run("tap BackButton", "show"));
		Run("tap MissionsButton", "tap Scene1Button");
		Assert.True(Controller.isMissions);
		Assert.Contains("Scene: MissionSelectScene", Screen());
		Assert.Contains("Scene: MapSelectScene", Run("tap BackButton", "show"));
		// Two Backs from MapSelectScene lead through SelectModeScene to the main menu, and moving
		// between menus spends no energy.
		Assert.Contains("Scene: MainMenuScene", Run("tap BackButton", "tap BackButton", "show"));
		Assert.Contains("Scene: ProfileScene", Run("tap ProfileButton", "show"));
		Assert.Contains("Scene: MainMenuScene", Run("tap BackButton", "show"));
		Assert.Equal(8, Controller.GetEnergyCount());
	}

	[Fact]
	public void TapsAreIgnoredWhileAWindowIsUp()
	{
		// With the energy window up, the taps on PlayButton and RateButton change nothing: the
		// scene stays and only one window title is shown.
		Run("tap EnergyButton1", "tap PlayButton", "tap RateButton");
		string screen = Screen();
		Assert.Contains("Scene: MainMenuScene", screen);
		Assert.Contains("Title: Energy", screen);
		Assert.Equal(1, Count(screen, "Title:"));
		// Once CancelButton closes the window, PlayButton works again.
		Assert.Contains("Scene: SelectModeScene", Run("tap CancelButton", "tap PlayButton", "show"));
	}

	[Fact]
	public void MapsOpenByLevelAndSpendEnergyInFreePlay()
	{
		// Map 2 needs level 5, and its window offers no purchase button.
		Run("tap PlayButton", "tap MapsButton", "tap Scene2Button");
		string screen = Screen();
		Assert.Contains("Title: Level", screen);
		Assert.Contains("Message: You must get to level 5 to enter the Big Game 1", screen);
		Assert.DoesNotContain("InAppButton", screen);
		// A total of 12000 gives level 5, which opens map 2 while map 3 still asks for level 15.
		Controller.SetTotalScore(12000);
		Assert.Contains("Message: You must get to level 15 to enter the Advanced Training", Run("tap CancelButton", "tap Scene3Button", "show"));
		// Entering map 2 in free play spends one unit (8 to 7), sets envNumber to 2 and scales the
		// player to 0.44, against 0.3 on map 1.
		Assert.Contains("Scene: GamePlayScene2", Run("tap CancelButton", "tap Scene2Button", "show"));
		Assert.Equal(0.44f, Goat.transform.localScale.x);
		Assert.Equal(7, Controller.GetEnergyCount());
		Assert.Equal(2, Controller.envNumber);
	}

	[Fact]
	public void MapInMissionsOpensMissionSelectWithoutEnergy()
	{
		// 70 × 3000 gives level 1 + 70 = 71, enough for map 6. In mission mode, choosing a map
		// only opens mission select and spends nothing.
		Controller.SetTotalScore(70 * 3000);
		Run("tap PlayButton", "tap MissionsButton", "tap Scene6Button");
		Assert.Contains("Scene: MissionSelectScene", Screen());
		Assert.Equal(6, Controller.envNumber);
		Assert.Equal(8, Controller.GetEnergyCount());
	}

	[Fact]
	public void MissionOneStartsAndALockedMissionDoesNothing()
	{
		// A locked mission button opens no window and spends nothing.
		Run("tap PlayButton", "tap MissionsButton", "tap Scene1Button", "tap MissionButton2");
		string screen = Screen();
		Assert.Contains("Scene: MissionSelectScene", screen);
		Assert.DoesNotContain("Title:", screen);
		Assert.Equal(8, Controller.GetEnergyCount());
		// Mission 1 loads the gameplay scene, shows its title and goal, and spends one unit.
		screen = Run("tap MissionButton1", "show");
		Assert.Contains("Scene: GamePlayScene1", screen);
		Assert.Contains("MissionTitleLabel: Mission: 1", screen);
		Assert.Contains("MissionMessageLabel: Takedown Make 5 Tackles", screen);
		Assert.Equal(7, Controller.GetEnergyCount());
	}

	[Fact]
	public void EnergyWindowTellsWhatIsLeftAndBarsTurnRed()
	{
		Assert.Contains("Message: Energy is full.", Run("tap EnergyButton1", "show"));
		// After five spends 3 remain. With 480 seconds a unit, the message may show 7 or 8 minutes
		// depending on how far the timer has run.
		for (int i = 0; i < 5; i++) Controller.DecreaseEnergy();
		string screen = Run("tap CancelButton", "tap EnergyButton1", "show");
		Assert.Matches("Message: You have 3 energy. Energy will recharge in [78] minutes and [0-9]+ seconds.", screen);
		Assert.Contains("InAppButton [Buttons_Buy]", screen);
		// SetCustomEnergy sets the count outright. At 3 the screen shows three red bars and no
		// green ones.
		Controller.SetCustomEnergy(3);
		screen = Screen();
		Assert.Equal(3, Count(screen, "[RedBar]"));
		Assert.Equal(0, Count(screen, "[GreenBar]"));
	}

	[Fact]
	public void NoEnergyOpensTheLowEnergyWindowAndLoadsNothing()
	{
		// At zero energy, choosing a map opens the low-energy window over MapSelectScene instead
		// of loading the round.
		Controller.SetCustomEnergy(0);
		string screen = Run("tap PlayButton", "tap MapsButton", "tap Scene1Button", "show");
		Assert.Contains("Scene: MapSelectScene", screen);
		Assert.Contains("Message: Out of energy! Please wait while the player recharges or Purchase more energy for $0.99", screen);
		Assert.Contains("InAppButton [Buttons_Buy]", screen);
	}

	[Fact]
	public void BuyingEnergyIsRefusedAndLeavesEnergyUnchanged()
	{
		Controller.SetCustomEnergy(0);
		// The purchase request for the refill product is logged and then fails, energy stays at 0
		// and the window is gone.
		string log = Run("tap PlayButton", "tap MapsButton", "tap Scene1Button", "tap InAppButton");
		Assert.Contains("purchase id= energy.refill", log);
		Assert.Contains("purchaseFailedEvent", log);
		Assert.Equal(0, Controller.GetEnergyCount());
		Assert.DoesNotContain("Title:", Screen());
	}

	[Fact]
	public void APurchaseMadeToSucceedInATestFillsEnergy()
	{
		Controller.SetCustomEnergy(2);
		// The Purchase is built with non-public access allowed and given the refill product's Sku.
		Purchase purchase = (Purchase)Activator.CreateInstance(typeof(Purchase), true);
		typeof(Purchase).GetProperty("Sku").SetValue(purchase, "energy.refill");
		// The static event field is read as its delegate and called, which runs the game's
		// handlers as a real success would; energy goes from 2 to 8, and all eight bars are green
		// again.
		var raise = (Action<Purchase>)typeof(OpenIABEventManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		raise(purchase);
		Assert.Equal(8, Controller.GetEnergyCount());
		Assert.Equal(8, Count(Screen(), "[GreenBar]"));
	}

	[Fact]
	public void ProfileShowsTotalsAndPlaysAMoveThenWarmUp()
	{
		// 6500 total gives level 1 + 6500 / 3000 = 3. The kills rank label shows killingsRank,
		// which is set on the Game Center object directly.
		Controller.SetTotalScore(6500);
		Controller.SetTotalKills(40);
		Controller.SetHighScore(900);
		KTGameCenter.SharedCenter().killingsRank = 12;
		string screen = Run("tap ProfileButton", "show");
		Assert.Contains("TotalKillsLabel: Total Kills: 40", screen);
		Assert.Contains("TotalKillsRankLabel: World Rank: 12", screen);
		Assert.Contains("TotalScoreLabel: Total Score: 6500", screen);
		Assert.Contains("HighScoreLabel: High Score: 900", screen);
		Assert.Contains("PlayerLevelLabel: Your Player is Level: 3", screen);
		Animation goat = GameObject.Find("Goat").animation;
		// Anim3Button plays the throw clip with its Throw sound, and after 1.3 seconds the model
		// is back on warm-up.
		Run("tap Anim3Button");
		Assert.Equal("throw", goat.playingClip);
		Assert.Equal("Throw", goat.audio.clip.name);
		Assert.True(goat.audio.isPlaying);
		Run("wait 1.3");
		Assert.Equal("warm-up", goat.playingClip);
	}

	[Fact]
	public void ShareRateMoreGamesGoProAndRider()
	{
		// Share and the rate window's button go to the store page of the package name, and GoPro
		// goes to the pro package. MoreGames goes through the ad manager, and each RiderToggle tap
		// flips the saved rider value.
		Assert.Contains("market://details?id=com.example.game", Run("tap ShareButton"));
		Assert.Contains("Message: Would you like to review our app?", Run("tap RateButton", "show"));
		Assert.Contains("OpenURL: market://details?id=com.example.game", Run("tap InAppButton"));
		Assert.Contains("AdManager:", Run("tap MoreGamesButton"));
		Assert.Contains("OpenURL: market://details?id=com.example.game.pro", Run("tap GoProButton"));
		Run("tap RiderToggle");
		Assert.True(Controller.GetRiderValue());
		Run("tap RiderToggle");
		Assert.False(Controller.GetRiderValue());
	}
}
