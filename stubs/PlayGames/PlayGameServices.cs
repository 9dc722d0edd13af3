// Stand-in for the Prime31 Play Game Services plug-in: a local player; leaderboards and achievements kept in memory for the run.
using System.Collections.Generic;
using UnityEngine;

public class GPGPlayerInfo {
	public string playerId;
}

public static class PlayGameServices {
	private const string notSignedIn = "Not signed in";
	private static readonly GPGPlayerInfo localPlayer = new GPGPlayerInfo { playerId = "local-player" };
	private static bool signedIn;
	private static Dictionary<string, long> bestScores = new Dictionary<string, long>();
	private static List<string> unlocked = new List<string>();
	private static Dictionary<string, int> steps = new Dictionary<string, int>();

	public static void authenticate()
	{
		signedIn = true;
		GPGManager.RaiseAuthenticationSucceeded(localPlayer.playerId);
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return signedIn ? localPlayer : new GPGPlayerInfo();
	}

	public static void submitScore(string leaderboardId, long score)
	{
		if(!signedIn)
		{
			GPGManager.RaiseSubmitScoreFailed(leaderboardId, notSignedIn);
			return;
		}
		long best;
		bool newBest = !bestScores.TryGetValue(leaderboardId, out best) || score > best;
		if(newBest)
			bestScores[leaderboardId] = score;
		Dictionary<string, object> report = new Dictionary<string, object>();
		report["leaderboardId"] = leaderboardId;
		report["playerId"] = localPlayer.playerId;
		report["score"] = score;
		report["newBest"] = newBest;
		GPGManager.RaiseSubmitScoreSucceeded(leaderboardId, report);
	}

	/// <summary>
	/// Ignores the time scope, social and window arguments and lists at most the local player's own
	/// best, ranked 1; a real leaderboard also holds other players.
	/// </summary>
	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		if(!signedIn)
		{
			GPGManager.RaiseLoadScoresFailed(leaderboardId, notSignedIn);
			return;
		}
		List<GPGScore> scores = new List<GPGScore>();
		long best;
		if(bestScores.TryGetValue(leaderboardId, out best))
			scores.Add(new GPGScore { playerId = localPlayer.playerId, leaderboardId = leaderboardId, value = best, rank = 1 });
		GPGManager.RaiseLoadScoresSucceeded(scores);
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		if(!signedIn)
		{
			GPGManager.RaiseUnlockAchievementFailed(achievementId, notSignedIn);
			return;
		}
		bool newlyUnlocked = !unlocked.Contains(achievementId);
		if(newlyUnlocked)
			unlocked.Add(achievementId);
		GPGManager.RaiseUnlockAchievementSucceeded(achievementId, newlyUnlocked);
	}

	/// <summary>
	/// Adds the steps but never unlocks and always reports false, while Play Games unlocks an
	/// incremental achievement once its steps reach the total.
	/// </summary>
	public static void incrementAchievement(string achievementId, int numSteps)
	{
		if(!signedIn)
		{
			GPGManager.RaiseIncrementAchievementFailed(achievementId, notSignedIn);
			return;
		}
		int held;
		steps.TryGetValue(achievementId, out held);
		steps[achievementId] = held + numSteps;
		GPGManager.RaiseIncrementAchievementSucceeded(achievementId, false);
	}

	public static void showLeaderboards()
	{
		Debug.Log("Play Games leaderboards (" + bestScores.Count + "):");
		foreach(KeyValuePair<string, long> board in bestScores)
			Debug.Log("  " + board.Key + ": " + board.Value + ", rank 1");
	}

	public static void showAchievements()
	{
		Debug.Log("Play Games achievements (" + (unlocked.Count + steps.Count) + "):");
		foreach(string id in unlocked)
			Debug.Log("  " + id + ": unlocked");
		foreach(KeyValuePair<string, int> achievement in steps)
			Debug.Log("  " + achievement.Key + ": " + achievement.Value + " steps");
	}
}
