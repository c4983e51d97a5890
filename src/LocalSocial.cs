/*
 * Offline ISocial that keeps achievements and leaderboards in memory by id and uses no network.
 * Sync reports success at once and the platform UI methods throw NotSupportedException. Only
 * leaderboards carry saved state: each loads itself from PlayerPrefs when registered and is
 * written back by Store.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public sealed class LocalSocial : ISocial {
    public const string StorageKeyPrefix = "LocalSocial";

    private readonly LocalLocalUser localUser;
    private readonly IDictionary<string, LocalAchievementBinary> binaryAchievements;
    private readonly IDictionary<string, LocalAchievementIncremental> incrementalAchievements;
    private readonly IDictionary<string, LocalLeaderboard> leaderboards;

    public LocalSocial() {
        localUser = new LocalLocalUser();
        binaryAchievements = new Dictionary<string, LocalAchievementBinary>();
        incrementalAchievements = new Dictionary<string, LocalAchievementIncremental>();
        leaderboards = new Dictionary<string, LocalLeaderboard>();
    }

    public ISDMLocalUser LocalUser
    {
        get { return localUser; }
    }

    public IList<ILeaderboard> Leaderboards
    {
        // Returns a new list of the registered leaderboards on each call.
        get { return leaderboards.Values.Select(x => (ILeaderboard)x).ToList(); }
    }

    public IAchievementBinary GetBinaryAchievement(string id) {
        // Throws KeyNotFoundException for an id that was never registered, and the two getters
        // below behave the same way.
        return binaryAchievements[id];
    }

    public IAchievementIncremental GetIncrementalAchievement(string id) {
        return incrementalAchievements[id];
    }

    public ILeaderboard GetLeaderboard(string id) {
        return leaderboards[id];
    }

    public void GetUser(string id, Action<IUser> callback) {
        // Only an id equal to the local user's resolves; any other id gives the callback null.
        if (id == localUser.Id)
        {
            callback(localUser);
        }
        else
        {
            callback(null);
        }
    }

    public void ShowAchievementsUI() {
        throw new NotSupportedException();
    }

    public void ShowLeaderboardUI() {
        throw new NotSupportedException();
    }

    public void ShowLeaderboardUI(string leaderboardId) {
        throw new NotSupportedException();
    }

    public void Sync(Action<bool> callback) {
        callback(true);
    }

    public void RegisterBinaryAchievement(string id) {
        LocalAchievementBinary achievement = new LocalAchievementBinary(id);
        // Dictionary.Add throws ArgumentException when the same id is registered twice.
        binaryAchievements.Add(id, achievement);
    }

    public void RegisterIncrementalAchievement(string id, int steps) {
        LocalAchievementIncremental achievement = new LocalAchievementIncremental(id);
        incrementalAchievements.Add(id, achievement);
    }

    public void RegisterLeaderboard(string id) {
        // The leaderboard's constructor loads any scores saved under its id.
        leaderboards.Add(id, new LocalLeaderboard(this, id));
    }

    public void Store() {
        // Achievements are not written because they hold no state beyond their id.
        foreach (LocalLeaderboard leaderboard in leaderboards.Values)
        {
            leaderboard.Store();
        }
    }
}
