/// <summary>
/// Declares an enumeration with one member, leaderboard_id.
/// </summary>
public enum LeaderboardID
{
	leaderboard_id
}
