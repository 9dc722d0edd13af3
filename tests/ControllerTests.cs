/*
 * Checks Controller's saved-progress rules against a freshly started host: spending energy and its
 * timed refill, level from total score, high score, per-map mission unlocks and stars, values read
 * back after a restart, and the achievements that total score and kills unlock. Each test object
 * gets an empty prefs file of its own from HostTest, so every test starts from no saved values.
 * The refill tests shorten refillTime and sleep in real time, so they depend on the clock rather
 * than on host commands.
 */
using System.Threading;
using Xunit;

/// <summary>The rules kept by Controller, as MainMenuScene creates it.</summary>
public class ControllerTests : HostTest
{
	[Fact]
	public void EnergyIsSpentThenRefusedAtZero()
	{
		// Energy starts at eight, and each of eight spends returns true and lowers the count by
		// one, from 7 down to 0. A ninth spend is refused and leaves the count at 0 rather than
		// going negative.
		Assert.Equal(8, Controller.GetEnergyCount());
		for (int i = 7; i >= 0; i--)
		{
			Assert.True(Controller.DecreaseEnergy());
			Assert.Equal(i, Controller.GetEnergyCount());
		}
		Assert.False(Controller.DecreaseEnergy());
		Assert.Equal(0, Controller.GetEnergyCount());
	}

	[Fact]
	public void EnergyRefillsByElapsedTimeUpToEight()
	{
		// The default of 480 fits the 7 or 8 minutes shown in the energy window in MenuTests, so
		// it is seconds per unit, and setting it to 1 lets a unit come back each second.
		Assert.Equal(480, Controller.refillTime);
		Controller.refillTime = 1;
		Controller.DecreaseEnergy();
		Controller.DecreaseEnergy();
		Controller.DecreaseEnergy();
		Assert.Equal(5, Controller.GetEnergyCount());
		// After 2.2 seconds two or three units are back, taking 5 to 7 or 8; the range allows for
		// timing. By 5.4 seconds five refills would be due, but the count stops at eight.
		Thread.Sleep(2200);
		Assert.InRange(Controller.GetEnergyCount(), 7, 8);
		Thread.Sleep(3200);
		Assert.Equal(8, Controller.GetEnergyCount());
	}

	[Fact]
	public void UpdateEnergyAddsEachRefillOnce()
	{
		// With a 4-second refill and five spent (3 left), 6.2 seconds holds one full refill.
		// UpdateEnergy must add it just once, so the count reads 4, not 5.
		Controller.refillTime = 4;
		for (int i = 0; i < 5; i++) Controller.DecreaseEnergy();
		Thread.Sleep(6200);
		Controller.UpdateEnergy();
		Assert.Equal(4, Controller.GetEnergyCount());
	}

	[Fact]
	public void LevelGrowsOneEvery3000OfTotalScore()
	{
		Assert.Equal(1, Controller.GetLevel());
		// Level is 1 + total / 3000. SetTotalScore adds to the total: 2999 stays level 1, adding 1
		// makes 3000 and level 2, and adding 9000 makes 12000 and level 5.
		Controller.SetTotalScore(2999);
		Assert.Equal(1, Controller.GetLevel());
		Controller.SetTotalScore(1);
		Assert.Equal(2, Controller.GetLevel());
		Controller.SetTotalScore(9000);
		Assert.Equal(5, Controller.GetLevel());
		Assert.Equal(12000, Controller.GetTotalScore());
	}

	[Fact]
	public void HighScoreIsKeptOnlyWhenHigher()
	{
		// SetHighScore returns true only for a score above the kept one, so 0 against the starting
		// 0 and a repeat of 120 are both refused.
		Assert.False(Controller.SetHighScore(0));
		Assert.True(Controller.SetHighScore(120));
		Assert.False(Controller.SetHighScore(80));
		Assert.False(Controller.SetHighScore(120));
		Assert.Equal(120, Controller.GetHighScore());
	}

	[Fact]
	public void MissionOneIsOpenAndEachNextIsUnlockedPerMap()
	{
		// Unlocks are kept per map through envNumber. Unlocking mission 2 on map 1 leaves mission
		// 3 of map 1 and mission 2 of map 2 locked.
		Controller.envNumber = 1;
		Assert.True(Controller.IsMissionUnlocked(1));
		Assert.False(Controller.IsMissionUnlocked(2));
		Controller.UnlockMission(2);
		Assert.True(Controller.IsMissionUnlocked(2));
		Assert.False(Controller.IsMissionUnlocked(3));
		Controller.envNumber = 2;
		Assert.False(Controller.IsMissionUnlocked(2));
	}

	[Fact]
	public void StarsKeepTheirBest()
	{
		// Stars are written for the current map and mission (envNumber and missionNumber). A lower
		// later result does not replace a higher one, and another mission of the same map stays at
		// 0.
		Controller.envNumber = 3;
		Controller.missionNumber = 4;
		Assert.Equal(0, Controller.GetStars(4));
		Controller.SetStars(2);
		Controller.SetStars(1);
		Assert.Equal(2, Controller.GetStars(4));
		Controller.SetStars(3);
		Assert.Equal(3, Controller.GetStars(4));
		Assert.Equal(0, Controller.GetStars(5));
	}

	[Fact]
	public void SavedValuesAreReadAgainFromTheFile()
	{
		// One value of each saved kind is set before the host quits and starts on the same file.
		// The single spent unit is still missing afterwards (7) because far less than the
		// 480-second refill has passed.
		Controller.SetHighScore(500);
		Controller.SetTotalScore(7000);
		Controller.SetTotalKills(12);
		Controller.DecreaseEnergy();
		Controller.envNumber = 1;
		Controller.missionNumber = 1;
		Controller.UnlockMission(2);
		Controller.SetStars(3);
		Controller.SetRiderValue(true);
		Restart();
		// envNumber is set again before reading, because unlocks and stars are read for the
		// current map.
		Controller.envNumber = 1;
		Assert.Equal(500, Controller.GetHighScore());
		Assert.Equal(7000, Controller.GetTotalScore());
		Assert.Equal(12, Controller.GetTotalKills());
		Assert.Equal(7, Controller.GetEnergyCount());
		Assert.True(Controller.IsMissionUnlocked(2));
		Assert.Equal(3, Controller.GetStars(1));
		Assert.True(Controller.GetRiderValue());
	}

	[Fact]
	public void EarningsAndTacklesUnlockTheirAchievements()
	{
		// The leaderboard tap signs in first, so achievement events reach the output. A total of
		// 9990 unlocks nothing and 10010 does, and 499 kills stay short of tackle500 while 500
		// reach it. That same step also sends an increment, which the achievements page then lists
		// at 500 steps.
		Run("tap LeaderboardButton");
		Controller.SetTotalScore(9990);
		Assert.DoesNotContain("unlockAchievementSucceededEvent", Output);
		Controller.SetTotalScore(20);
		Assert.Contains("unlockAchievementSucceededEvent. achievementId: CgkI76ytxvwGEAIQFA", Output);
		Controller.SetTotalKills(499);
		Assert.DoesNotContain("tackle500", Output);
		Controller.SetTotalKills(1);
		Assert.Contains("tackle500", Output);
		Assert.Contains("incrementAchievementSucceededEvent. achievementId: CgkI76ytxvwGEAIQCw", Output);
		Assert.Contains("CgkI76ytxvwGEAIQCw: 500 steps", Run("tap AchievementsButton"));
	}
}
