/*
 * Plays the placeholder level from boot with a callback that does nothing and checks the returned
 * result. It then runs the engine three more seconds and compares the statistics screen's texts
 * with that result. Each test quiets Debug and fails if any logged line starts with "Exception".
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void PlaceholderLevelPlaysFromBootToTheStatisticsScreen()
	{
		Debug.Quiet = true;
		Program.Result result = Program.PlayPlaceholderLevel(_ => { });
		Assert.Equal("StatisticsScene", result.Scene);
		Assert.True(result.Score > 0);
		Assert.Equal(2, result.LayersCompleted);
		Assert.True(result.MaxMultiplier > 1);
		Assert.True(result.PerfectPercentage < 100);
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void StatisticsScreenShowsThePlayedResult()
	{
		Debug.Quiet = true;
		Program.Result result = Program.PlayPlaceholderLevel(_ => { });
		Engine.Run(3f);
		System.Func<string, string> shown = name => GameObject.Find(name).GetComponent<TextMesh>().text;
		// The score text is matched in the form Util.FormatScore gives, while the other counts are
		// matched as plain ToString.
		Assert.Equal(Util.FormatScore(result.Score), shown("ScoreCount"));
		Assert.Equal(result.LayersCompleted.ToString(), shown("LayersCount"));
		Assert.Equal(result.PerfectPercentage.ToString(), shown("PerfectCount"));
		Assert.Equal(result.MaxMultiplier.ToString(), shown("MaxMultiplierCount"));
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}
}
