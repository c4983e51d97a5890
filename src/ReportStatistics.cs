using UnityEngine;

/// <summary>
/// Uploads the last run's score to the platform's leaderboard for that level when this object
/// starts; a streamed level uploads nothing.
/// </summary>
public sealed class ReportStatistics : MonoBehaviour
{
  private void Start()
  {
    var statistic = GameObject.Find("Statistics").GetComponent<StatisticsScript>();
    if (statistic.levelInfo.type == LevelInfo.InfoType.Streamed)
      return;
    var social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
    ILeaderboard leaderboard;

    if (SystemInfo.deviceModel.ToLower().Contains("amazon"))
      leaderboard = social.GetLeaderboard(statistic.levelInfo.amazonLeaderboardId);
    else
      leaderboard = social.GetLeaderboard(statistic.levelInfo.googlePlayleaderboardId);

    // The upload result is ignored; a failed upload is not retried here.
    leaderboard.AddScore(statistic.score);
    leaderboard.Upload((isSuccess) => { });
  }
}
