// Stand-in for the Amazon GameCircle plugin (the AGS* classes and GameCircleSocial, its implementation of the engine's
// ISocialPlatform): no Amazon service is reached; sign-in, the best score per player and leaderboard, and achievement
// progress are kept for the run, and every request is answered at once through the callbacks and events, as failed
// when the host sets Refuse, when Ready is false, or when nobody is signed in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;
using Range = UnityEngine.SocialPlatforms.Range;

public static class AGSClient
{
	public static bool IsServiceReady()
	{
		// Returns the host-set Ready flag instead of querying the native service, as the plugin's
		// IsServiceReady does.
		return GameCircleSocial.Ready;
	}
}

public class AGSPlayer
{
	public string playerId;
	public string alias;
}

public class AGSRequestPlayerResponse
{
	private readonly string error;

	internal AGSRequestPlayerResponse(string error)
	{
		this.error = error;
	}

	public bool IsError()
	{
		return error != null;
	}
}

public static class AGSPlayerClient
{
	public static event Action<bool> OnSignedInStateChangedEvent;
	public static event Action<AGSRequestPlayerResponse> RequestLocalPlayerCompleted;

	internal static void ClearHandlers()
	{
		OnSignedInStateChangedEvent = null;
		RequestLocalPlayerCompleted = null;
	}

	internal static void RaiseSignedInStateChanged(bool signedIn)
	{
		if (OnSignedInStateChangedEvent != null)
			OnSignedInStateChangedEvent(signedIn);
	}

	internal static void RaiseRequestLocalPlayerCompleted(AGSRequestPlayerResponse response)
	{
		if (RequestLocalPlayerCompleted != null)
			RequestLocalPlayerCompleted(response);
	}
}

public class AGSScore
{
	public AGSPlayer player;
}

public class AGSRequestScoresResponse
{
	public List<AGSScore> scores;
}

public class AGSLeaderboardsClient
{
	public static event Action<AGSRequestScoresResponse> RequestScoresCompleted;

	internal static void ClearHandlers()
	{
		RequestScoresCompleted = null;
	}

	internal static void RaiseRequestScoresCompleted(AGSRequestScoresResponse response)
	{
		if (RequestScoresCompleted != null)
			RequestScoresCompleted(response);
	}
}

public class AGSLeaderboard
{
	public string id;
	public string name;

	public static AGSLeaderboard GetBlankLeaderboard()
	{
		return new AGSLeaderboard { id = string.Empty, name = string.Empty };
	}
}

public class AGSSocialLocalUser : ILocalUser
{
	public static AGSPlayer player = GameCircleSocial.NewLocalPlayer();

	public string userName { get { return player.alias; } }
	public string id { get { return player.playerId; } }
	public bool authenticated { get { return GameCircleSocial.signedIn; } }

	public void Authenticate(Action<bool> callback)
	{
		GameCircleSocial.Instance.Authenticate(this, callback);
	}
}

public class AGSSocialLeaderboard : ILeaderboard
{
	public AGSSocialLeaderboard(AGSLeaderboard leaderboard)
	{
		id = leaderboard.id;
		range = new Range(1, 10);
	}

	public string id { get; set; }
	public Range range { get; set; }
	public IScore[] scores { get; internal set; }
	public bool loading { get { return false; } }

	public void LoadScores(Action<bool> callback)
	{
		GameCircleSocial.Instance.LoadScores(this, callback);
	}
}

public class GameCircleSocial : ISocialPlatform
{
	public static bool Refuse;
	public static bool Ready = true;
	public static readonly Dictionary<string, Dictionary<string, long>> Scores = new Dictionary<string, Dictionary<string, long>>();
	public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
	public static readonly List<string> ShownViews = new List<string>();

	internal static bool signedIn;

	private static GameCircleSocial instance;
	private readonly AGSSocialLocalUser user = new AGSSocialLocalUser();

	public static GameCircleSocial Instance
	{
		get
		{
			if (instance == null)
				instance = new GameCircleSocial();
			return instance;
		}
	}

	public static void Reset()
	{
		Refuse = false;
		Ready = true;
		signedIn = false;
		AGSSocialLocalUser.player = NewLocalPlayer();
		Scores.Clear();
		Achievements.Clear();
		ShownViews.Clear();
		AGSPlayerClient.ClearHandlers();
		AGSLeaderboardsClient.ClearHandlers();
	}

	internal static AGSPlayer NewLocalPlayer()
	{
		return new AGSPlayer { playerId = "amazon-player", alias = "AmazonPlayer" };
	}

	public ILocalUser localUser
	{
		get { return user; }
	}

	public void Authenticate(ILocalUser localUser, Action<bool> callback)
	{
		if (Refuse || !Ready)
		{
			callback(false);
			return;
		}
		if (!signedIn)
		{
			signedIn = true;
			AGSPlayerClient.RaiseSignedInStateChanged(true);
		}
		callback(true);
	}

	public void RequestLocalPlayer(Action<bool> callback)
	{
		string error = Check();
		AGSPlayerClient.RaiseRequestLocalPlayerCompleted(new AGSRequestPlayerResponse(error));
		callback(error == null);
	}

	public IAchievement CreateAchievement()
	{
		return new Achievement();
	}

	public void ReportProgress(string achievementID, double progress, Action<bool> callback)
	{
		if (Check() != null)
		{
			callback(false);
			return;
		}
		double kept;
		if (!Achievements.TryGetValue(achievementID, out kept) || progress > kept)
			Achievements[achievementID] = progress;
		callback(true);
	}

	public void LoadAchievements(Action<IAchievement[]> callback)
	{
		if (Check() != null)
		{
			callback(null);
			return;
		}
		callback(Achievements.Select(x => (IAchievement)new Achievement { id = x.Key, percentCompleted = x.Value }).ToArray());
	}

	public ILeaderboard CreateLeaderboard()
	{
		return new AGSSocialLeaderboard(AGSLeaderboard.GetBlankLeaderboard());
	}

	public void ReportScore(long score, string board, Action<bool> callback)
	{
		if (Check() != null)
		{
			callback(false);
			return;
		}
		Dictionary<string, long> kept;
		if (!Scores.TryGetValue(board, out kept))
		{
			kept = new Dictionary<string, long>();
			Scores[board] = kept;
		}
		long best;
		if (!kept.TryGetValue(user.userName, out best) || score > best)
			kept[user.userName] = score;
		callback(true);
	}

	public void LoadScores(string leaderboardID, Action<IScore[]> callback)
	{
		if (Check() != null)
		{
			callback(null);
			return;
		}
		callback(Load(leaderboardID));
	}

	public void LoadScores(ILeaderboard board, Action<bool> callback)
	{
		AGSSocialLeaderboard leaderboard = board as AGSSocialLeaderboard;
		if (Check() != null || leaderboard == null)
		{
			if (leaderboard != null)
				leaderboard.scores = null;
			callback(false);
			return;
		}
		IEnumerable<IScore> shown = Load(leaderboard.id).Skip(Math.Max(leaderboard.range.from - 1, 0));
		if (leaderboard.range.count > 0)
			shown = shown.Take(leaderboard.range.count);
		leaderboard.scores = shown.ToArray();
		callback(true);
	}

	public void ShowAchievementsUI()
	{
		// Only records "achievements" in ShownViews, where the plugin would open the GameCircle
		// achievements overlay.
		ShownViews.Add("achievements");
	}

	public void ShowLeaderboardUI()
	{
		// Only records "leaderboards" in ShownViews, where the plugin would open the GameCircle
		// leaderboards overlay.
		ShownViews.Add("leaderboards");
	}

	private string Check()
	{
		if (Refuse)
			return "The request was refused.";
		if (!Ready)
			return "The service is not ready.";
		if (!signedIn)
			return "No player is signed in.";
		return null;
	}

	private IScore[] Load(string leaderboardID)
	{
		Dictionary<string, long> kept;
		if (!Scores.TryGetValue(leaderboardID, out kept))
			kept = new Dictionary<string, long>();
		IScore[] scores = kept.OrderByDescending(x => x.Value)
			.Select((x, i) => (IScore)new Score { leaderboardID = leaderboardID, userID = x.Key, value = x.Value, rank = i + 1 })
			.ToArray();
		var response = new AGSRequestScoresResponse();
		response.scores = scores.Select(x => new AGSScore { player = new AGSPlayer { playerId = x.userID, alias = x.userID } }).ToList();
		AGSLeaderboardsClient.RaiseRequestScoresCompleted(response);
		return scores;
	}

	private sealed class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }

		public void ReportProgress(Action<bool> callback)
		{
			Instance.ReportProgress(id, percentCompleted, callback);
		}
	}

	private sealed class Score : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public string userID { get; internal set; }
		public int rank { get; internal set; }
	}
}
