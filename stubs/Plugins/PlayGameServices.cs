// Stand-in for the Play Game Services plugin (PlayGameServices, GPGManager and their types): no Google service is
// reached; sign-in, submitted scores and achievement progress are kept for the run and every request is answered
// at once through GPGManager's events, with the failure event when the host sets Refuse or nobody is signed in; a
// sign-in is left unanswered while the host sets Hold, and the other requests wait for the host's Answer while it
// sets Defer.
using System;
using System.Collections.Generic;
using System.Linq;

public enum GPGLeaderboardTimeScope
{
	AllTime
}

public enum GPGToastPlacement
{
	BOTTOM
}

public class GPGPlayerInfo
{
	public string playerId;
	public string name;
}

public class GPGScore
{
	public string leaderboardId;
	public string playerId;
	public string displayName;
	public long value;
	public long writeTimestamp;
}

public static class PlayGameServices
{
	public static bool Refuse;
	/// <summary>The host leaves sign-ins unanswered, as a sign-in dialog the player has not closed.</summary>
	public static bool Hold;
	/// <summary>The host answers score and achievement requests itself, oldest first, with Answer: a service that replies on a later frame.</summary>
	public static bool Defer;
	public static readonly Queue<Action> Unanswered = new Queue<Action>();
	public static GPGPlayerInfo LocalPlayer = NewLocalPlayer();
	public static readonly List<GPGScore> Scores = new List<GPGScore>();
	public static readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();
	public static readonly HashSet<string> UnlockedAchievements = new HashSet<string>();
	public static readonly List<string> ShownViews = new List<string>();

	private static bool signedIn;
	private static long clock;

	public static void Reset()
	{
		Refuse = false;
		Hold = false;
		Defer = false;
		Unanswered.Clear();
		LocalPlayer = NewLocalPlayer();
		signedIn = false;
		Scores.Clear();
		AchievementSteps.Clear();
		UnlockedAchievements.Clear();
		ShownViews.Clear();
		GPGManager.ClearHandlers();
	}

	public static void Answer()
	{
		Unanswered.Dequeue()();
	}

	/// <summary>
	/// Ignores the app id and flags and does nothing, where the plugin would set up the Play Games
	/// client with them.
	/// </summary>
	public static void init(string appId, bool flag1, bool flag2, bool flag3)
	{
	}

	/// <summary>
	/// Does nothing, so no debug logging is switched on.
	/// </summary>
	public static void enableDebugLog(bool enabled)
	{
	}

	/// <summary>
	/// Ignores the placement and offset; no toast is ever shown in this stub.
	/// </summary>
	public static void setAchievementToastSettings(GPGToastPlacement placement, int offset)
	{
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return LocalPlayer;
	}

	public static void authenticate()
	{
		if (Hold)
		{
			return;
		}
		if (Refuse)
		{
			GPGManager.RaiseAuthenticationFailed("The sign-in was refused.");
			return;
		}
		signedIn = true;
		GPGManager.RaiseAuthenticationSucceeded(LocalPlayer.playerId);
	}

	public static void signOut()
	{
		signedIn = false;
	}

	public static void submitScore(string leaderboardId, long score)
	{
		string error = Check();
		if (error != null)
		{
			Reply(() => GPGManager.RaiseSubmitScoreFailed(leaderboardId, error));
			return;
		}
		GPGScore kept = Scores.FirstOrDefault(x => x.leaderboardId == leaderboardId && x.playerId == LocalPlayer.playerId);
		if (kept == null)
		{
			kept = new GPGScore { leaderboardId = leaderboardId, playerId = LocalPlayer.playerId, value = score, writeTimestamp = ++clock };
			Scores.Add(kept);
		}
		else if (score > kept.value)
		{
			kept.value = score;
			kept.writeTimestamp = ++clock;
		}
		kept.displayName = LocalPlayer.name;
		var report = new Dictionary<string, object>();
		report["leaderboardId"] = leaderboardId;
		report["score"] = score;
		Reply(() => GPGManager.RaiseSubmitScoreSucceeded(leaderboardId, report));
	}

	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		string error = Check();
		if (error != null)
		{
			Reply(() => GPGManager.RaiseLoadScoresFailed(leaderboardId, error));
			return;
		}
		List<GPGScore> scores = Scores.Where(x => x.leaderboardId == leaderboardId).OrderByDescending(x => x.value)
			.Select(x => new GPGScore { leaderboardId = x.leaderboardId, playerId = x.playerId, displayName = x.displayName, value = x.value, writeTimestamp = x.writeTimestamp })
			.ToList();
		Reply(() => GPGManager.RaiseLoadScoresSucceeded(scores));
	}

	public static void unlockAchievement(string achievementId, bool showToast)
	{
		string error = Check();
		if (error != null)
		{
			Reply(() => GPGManager.RaiseUnlockAchievementFailed(achievementId, error));
			return;
		}
		bool newUnlock = UnlockedAchievements.Add(achievementId);
		Reply(() => GPGManager.RaiseUnlockAchievementSucceeded(achievementId, newUnlock));
	}

	public static void incrementAchievement(string achievementId, int steps)
	{
		string error = Check();
		if (error != null)
		{
			Reply(() => GPGManager.RaiseIncrementAchievementFailed(achievementId, error));
			return;
		}
		int kept;
		AchievementSteps.TryGetValue(achievementId, out kept);
		AchievementSteps[achievementId] = kept + steps;
		// The stand-in does not know an achievement's total steps, so an increment never reports a new unlock.
		Reply(() => GPGManager.RaiseIncrementAchievementSucceeded(achievementId, false));
	}

	public static void showAchievements()
	{
		// Only records "achievements" in ShownViews, where the plugin would open the Play Games
		// achievements screen.
		ShownViews.Add("achievements");
	}

	public static void showLeaderboards()
	{
		ShownViews.Add("leaderboards");
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		// Records the board id in the entry and ignores timeScope; no leaderboard screen opens.
		ShownViews.Add("leaderboard " + leaderboardId);
	}

	private static GPGPlayerInfo NewLocalPlayer()
	{
		return new GPGPlayerInfo { playerId = "gpg-player", name = "Player" };
	}

	private static void Reply(Action raise)
	{
		if (Defer)
			Unanswered.Enqueue(raise);
		else
			raise();
	}

	private static string Check()
	{
		if (Refuse)
		{
			return "The request was refused.";
		}
		if (!signedIn)
		{
			return "No player is signed in.";
		}
		return null;
	}
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;
	public static event Action<string, bool> incrementAchievementSucceededEvent;
	public static event Action<string, string> incrementAchievementFailedEvent;

	internal static void ClearHandlers()
	{
		authenticationSucceededEvent = null;
		authenticationFailedEvent = null;
		submitScoreSucceededEvent = null;
		submitScoreFailedEvent = null;
		loadScoresSucceededEvent = null;
		loadScoresFailedEvent = null;
		unlockAchievementSucceededEvent = null;
		unlockAchievementFailedEvent = null;
		incrementAchievementSucceededEvent = null;
		incrementAchievementFailedEvent = null;
	}

	internal static void RaiseAuthenticationSucceeded(string message)
	{
		if (authenticationSucceededEvent != null)
			authenticationSucceededEvent(message);
	}

	internal static void RaiseAuthenticationFailed(string error)
	{
		if (authenticationFailedEvent != null)
			authenticationFailedEvent(error);
	}

	internal static void RaiseSubmitScoreSucceeded(string leaderboardId, Dictionary<string, object> report)
	{
		if (submitScoreSucceededEvent != null)
			submitScoreSucceededEvent(leaderboardId, report);
	}

	internal static void RaiseSubmitScoreFailed(string leaderboardId, string error)
	{
		if (submitScoreFailedEvent != null)
			submitScoreFailedEvent(leaderboardId, error);
	}

	internal static void RaiseLoadScoresSucceeded(List<GPGScore> scores)
	{
		if (loadScoresSucceededEvent != null)
			loadScoresSucceededEvent(scores);
	}

	internal static void RaiseLoadScoresFailed(string leaderboardId, string error)
	{
		if (loadScoresFailedEvent != null)
			loadScoresFailedEvent(leaderboardId, error);
	}

	internal static void RaiseUnlockAchievementSucceeded(string achievementId, bool newUnlock)
	{
		if (unlockAchievementSucceededEvent != null)
			unlockAchievementSucceededEvent(achievementId, newUnlock);
	}

	internal static void RaiseUnlockAchievementFailed(string achievementId, string error)
	{
		if (unlockAchievementFailedEvent != null)
			unlockAchievementFailedEvent(achievementId, error);
	}

	internal static void RaiseIncrementAchievementSucceeded(string achievementId, bool newUnlock)
	{
		if (incrementAchievementSucceededEvent != null)
			incrementAchievementSucceededEvent(achievementId, newUnlock);
	}

	internal static void RaiseIncrementAchievementFailed(string achievementId, string error)
	{
		if (incrementAchievementFailedEvent != null)
			incrementAchievementFailedEvent(achievementId, error);
	}
}
