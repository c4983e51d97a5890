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
}
