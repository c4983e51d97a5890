/// <summary>
/// Immutable pair of a user id and a long score, which leaderboards produce when listing their
/// entries.
/// </summary>
public sealed class LeaderboardEntry {
    private readonly string userId;
    private readonly long score;

    public LeaderboardEntry(string userId, long score) {
        this.userId = userId;
        this.score = score;
    }

    public string UserId { get { return userId; } }
    public long Score { get { return score; } }
}
