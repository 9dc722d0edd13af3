// Stand-in for the KTGameCenter iOS Game Center plug-in: keeps and prints what it gets; the first instance stays across scenes.
using System.Collections.Generic;
using UnityEngine;

public class KTGameCenter : MonoBehaviour {
	private static KTGameCenter sharedInstance;

	public int highScoreRank;
	public int killingsRank;
	public int totalScoreRank;

	private bool authenticated;
	private Dictionary<string, int> scores = new Dictionary<string, int>();
	private Dictionary<string, float> achievements = new Dictionary<string, float>();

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

	public static KTGameCenter SharedCenter()
	{
		return sharedInstance;
	}

	/// <summary>
	/// Signs the player in at once and always succeeds, while Game Center's own sign-in is
	/// asynchronous and can fail or be cancelled.
	/// </summary>
	public void Authenticate()
	{
		authenticated = true;
		print("Game Center: local player signed in");
	}

	public void SubmitScore(int score, string id)
	{
		Keep(score, id);
	}

	public void SubmitKillsScore(int score, string id)
	{
		Keep(score, id);
	}

	private void Keep(int score, string id)
	{
		int best;
		if(!scores.TryGetValue(id, out best) || score > best)
			scores[id] = score;
		print("Game Center: score " + score + " submitted to " + id + " (best " + scores[id] + ")");
	}

	public void SubmitAchievement(float percent, string id, bool showBanner)
	{
		achievements[id] = percent;
		print("Game Center: achievement " + id + " at " + percent + "%" + (showBanner ? " (banner)" : ""));
	}

	public void ShowLeaderboard(string id)
	{
		print("Game Center leaderboards" + (authenticated ? "" : " (not signed in)") + ":");
		foreach(KeyValuePair<string, int> board in scores)
			if(id == null || id == board.Key)
				print("  " + board.Key + ": " + board.Value);
	}

	public void ShowAchievements()
	{
		print("Game Center achievements" + (authenticated ? "" : " (not signed in)") + ":");
		foreach(KeyValuePair<string, float> achievement in achievements)
			print("  " + achievement.Key + ": " + achievement.Value + "%");
	}
}
