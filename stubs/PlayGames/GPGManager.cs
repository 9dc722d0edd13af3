// Stand-in for the Prime31 Play Game Services event manager: the events Controller subscribes, raised at once by PlayGameServices.
using System;
using System.Collections.Generic;

#pragma warning disable 67 // events of the plug-in that the stand-in never raises

public static class GPGManager {
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action licenseCheckFailedEvent;
	public static event Action<string> profileImageLoadedAtPathEvent;
	public static event Action<string> finishedSharingEvent;
	public static event Action userSignedOutEvent;
	public static event Action<string> reloadDataForKeyFailedEvent;
	public static event Action<string> reloadDataForKeySucceededEvent;
	public static event Action<string> loadCloudDataForKeyFailedEvent;
	public static event Action<int, string> loadCloudDataForKeySucceededEvent;
	public static event Action<string> updateCloudDataForKeyFailedEvent;
	public static event Action<int, string> updateCloudDataForKeySucceededEvent;
	public static event Action<string> clearCloudDataForKeyFailedEvent;
	public static event Action<string> clearCloudDataForKeySucceededEvent;
	public static event Action<string> deleteCloudDataForKeyFailedEvent;
	public static event Action<string> deleteCloudDataForKeySucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string, string> incrementAchievementFailedEvent;
	public static event Action<string, bool> incrementAchievementSucceededEvent;
	public static event Action<string, string> revealAchievementFailedEvent;
	public static event Action<string> revealAchievementSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;

	/// <summary>
	/// Each Raise method runs its subscribers inside the PlayGameServices call that triggers it, so
	/// a handler runs before that call returns, while the real plug-in delivers these events later,
	/// from native callbacks.
	/// </summary>
	internal static void RaiseAuthenticationSucceeded(string playerId) { if(authenticationSucceededEvent != null) authenticationSucceededEvent(playerId); }
	internal static void RaiseUnlockAchievementFailed(string id, string error) { if(unlockAchievementFailedEvent != null) unlockAchievementFailedEvent(id, error); }
	internal static void RaiseUnlockAchievementSucceeded(string id, bool newlyUnlocked) { if(unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(id, newlyUnlocked); }
	internal static void RaiseIncrementAchievementFailed(string id, string error) { if(incrementAchievementFailedEvent != null) incrementAchievementFailedEvent(id, error); }
	internal static void RaiseIncrementAchievementSucceeded(string id, bool newlyUnlocked) { if(incrementAchievementSucceededEvent != null) incrementAchievementSucceededEvent(id, newlyUnlocked); }
	internal static void RaiseSubmitScoreFailed(string id, string error) { if(submitScoreFailedEvent != null) submitScoreFailedEvent(id, error); }
	internal static void RaiseSubmitScoreSucceeded(string id, Dictionary<string, object> report) { if(submitScoreSucceededEvent != null) submitScoreSucceededEvent(id, report); }
	internal static void RaiseLoadScoresFailed(string id, string error) { if(loadScoresFailedEvent != null) loadScoresFailedEvent(id, error); }
	internal static void RaiseLoadScoresSucceeded(List<GPGScore> scores) { if(loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores); }
}
