// Stand-in for the Prime31 Play Game Services score entry and leaderboard time scope.
public enum GPGLeaderboardTimeScope {
	AllTime
}

public class GPGScore {
	public string playerId;
	public string leaderboardId;
	public long value;
	public long rank;

	public override string ToString()
	{
		return "GPGScore: leaderboardId " + leaderboardId + ", playerId " + playerId + ", value " + value + ", rank " + rank;
	}
}
