/*
 * Front for the GameCircle service that owns the local user and registries of achievements and
 * leaderboards keyed by id. Each Register method constructs the object, which restores its own
 * saved state and may start a sync, and then adds it; registering an id twice throws from
 * Dictionary.Add after construction. Sync and Store fan out to every registered object, and Store
 * also saves the player names gathered from score responses. The constructor makes
 * GameCircleSocial the active Unity social platform, which the achievement classes reach through
 * Social.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public sealed class AmazonSocial : ISocial
{
    public const string StorageKeyPrefix = "AmazonGameCircle";

    private readonly AmazonLocalUser localUser;
    private AGSLeaderboardsClient leaderboardClient;
    private readonly IDictionary<string, AmazonAchievementBinary> binaryAchievements;
    private readonly IDictionary<string, AmazonAchievementIncremental> incrementalAchievements;
    private readonly IDictionary<string, AmazonLeaderboard> leaderboards;
    /// <summary>
    /// Holds players seen in leaderboard score responses, keyed by alias; the alias serves as both
    /// id and name.
    /// </summary>
    private readonly IDictionary<string, IUser> users;

    public AmazonSocial()
    {
        localUser = new AmazonLocalUser();
        leaderboards = new Dictionary<string, AmazonLeaderboard>();
        binaryAchievements = new Dictionary<string, AmazonAchievementBinary>();
        incrementalAchievements = new Dictionary<string, AmazonAchievementIncremental>();
        users = new Dictionary<string, IUser>();

        Social.Active = GameCircleSocial.Instance;
        Restore();

        // Each scores response adds or refreshes its players, so GetUser can resolve ids that
        // appear in leaderboard entries; a null response is skipped.
        AGSLeaderboardsClient.RequestScoresCompleted += delegate(AGSRequestScoresResponse scores) {
            if (scores != null)
            {
                foreach (AGSScore score in scores.scores)
                {
                    GooglePlayUser user = new GooglePlayUser(score.player.alias, score.player.alias);
                    users[user.Id] = user;
                }
            }
        };
    }

    #region ISocial
    public ISDMLocalUser LocalUser
    {
        get
        {
            return localUser;
        }
    }

    public IList<ILeaderboard> Leaderboards
    {
        get
        {
            return leaderboards.Values.Select(x => (ILeaderboard) x).ToList();
        }
    }

    public IAchievementBinary GetBinaryAchievement(string id)
    {
        // The indexer throws KeyNotFoundException for an id that was never registered, whereas
        // GetLeaderboard returns null.
        return binaryAchievements[id];
    }

    public IAchievementIncremental GetIncrementalAchievement(string id)
    {
        return incrementalAchievements[id];
    }

    public ILeaderboard GetLeaderboard(string id)
    {
        if (leaderboards.ContainsKey(id))
        {
            return leaderboards[id];
        }

        Debug.Log("No leaderboard found with id: " + id);
        return null;
    }

    public void GetUser(string id, Action<IUser> callback)
    {
        if (id == null)
        {
            callback(null);
        }
        else if (id == localUser.Id)
        {
            // The local player is checked before the cache, so it resolves even if it never
            // appeared in a score response. While signed out the local id is empty, so an empty id
            // returns the local user.
            callback(localUser);
        }
        else
        {
            // An unknown id yields null rather than an error.
            IUser user = null;
            users.TryGetValue(id, out user);
            callback(user);
        }
    }

    public void ShowAchievementsUI()
    {
        if (LocalUser.IsAuthenticated)
        {
            GameCircleSocial.Instance.ShowAchievementsUI();
        }
        else
        {
            // If sign-in fails, the UI is not shown and nothing is reported back.
            Action<bool> callback = isSuccess => {
                if (isSuccess)
                {
                    GameCircleSocial.Instance.ShowAchievementsUI();
                }
            };
            LocalUser.Authenticate(callback);
        }
    }

    public void ShowLeaderboardUI()
    {
        if (LocalUser.IsAuthenticated)
        {
            GameCircleSocial.Instance.ShowLeaderboardUI();
        }
        else
        {
            Action<bool> callback = isSuccess => {
                if (isSuccess)
                {
                    GameCircleSocial.Instance.ShowLeaderboardUI();
                }
            };
            LocalUser.Authenticate(callback);
        }
    }

    public void ShowLeaderboardUI(string leaderboardID)
    {
        if (LocalUser.IsAuthenticated)
        {
            GameCircleSocial.Instance.ShowLeaderboardUI();
        }
        else
        {
            Action<bool> callback = isSuccess => {
                if (isSuccess)
                {
                    GameCircleSocial.Instance.ShowLeaderboardUI();
                }
            };
            LocalUser.Authenticate(callback);
        }
    }

    public void Sync(Action<bool> callback)
    {
        if (!AGSClient.IsServiceReady())
        {
            // When the service is not ready, nothing is synced and failure is reported.
            callback(false);
            return;
        }

        // Each sync is started without waiting for it. callback(true) only means that all of them
        // were started, not that they succeeded.
        foreach (AmazonLeaderboard leaderboard in leaderboards.Values)
        {
            leaderboard.Sync(s => {});
        }

        foreach (AmazonAchievementBinary achievement in binaryAchievements.Values)
        {
            achievement.Upload(s => {});
        }

        foreach (AmazonAchievementIncremental achievement in incrementalAchievements.Values)
        {
            achievement.Upload(s => {});
        }
        callback(true);
    }

    public void Store()
    {
        foreach (AmazonLeaderboard leaderboard in leaderboards.Values)
        {
            leaderboard.Store();
        }

        foreach (AmazonAchievementBinary achievement in binaryAchievements.Values)
        {
            achievement.Store();
        }

        foreach (AmazonAchievementIncremental achievement in incrementalAchievements.Values)
        {
            achievement.Store();
        }

        string storageKeyUsers = "AmazonGameCircle.Users";
        IDictionary<string, string> usersSerializable = new Dictionary<string, string>();
        foreach (IUser user in users.Values)
        {
            usersSerializable.Add(user.Id, user.Name);
        }
        byte[] usersSerialized = Util.Serialize(usersSerializable);
        string usersStored = Convert.ToBase64String(usersSerialized);
        // The dictionary is serialized and Base64-encoded so the bytes fit in a PlayerPrefs
        // string; Restore reverses the same steps.
        PlayerPrefs.SetString(storageKeyUsers, usersStored);
    }
    #endregion

    #region IAchievementManager
    public void RegisterBinaryAchievement(string id)
    {
        // The achievement reads its saved state while it is being constructed, before it is added
        // here.
        AmazonAchievementBinary achievement = new AmazonAchievementBinary(id);
        binaryAchievements.Add(id, achievement);
    }

    public void RegisterIncrementalAchievement(string id, int steps)
    {
        AmazonAchievementIncremental achievement = new AmazonAchievementIncremental(id, steps);
        incrementalAchievements.Add(id, achievement);
    }
    #endregion

    public void RegisterLeaderboard(string id)
    {
        // Constructing the leaderboard restores its saved cache, starts a first sync and
        // subscribes it to the local user's sign-in changes.
        AmazonLeaderboard leaderboard = new AmazonLeaderboard(this, id);
        leaderboards.Add(id, leaderboard);
    }

    private void Restore()
    {
        string storageKeyUsers = "AmazonGameCircle.Users";
        if (PlayerPrefs.HasKey(storageKeyUsers))
        {
            string usersStored = PlayerPrefs.GetString(storageKeyUsers);
            byte[] usersSerialized = Convert.FromBase64String(usersStored);
            IDictionary<string, string> storedUsers = Util.DeserializeDictionaryStringString(usersSerialized);
            foreach (KeyValuePair<string, string> user in storedUsers)
            {
                // Each restored user is rebuilt with the stored key as its id and the stored value
                // as its name.
                users[user.Key] = new GooglePlayUser(user.Key, user.Value);
            }
        }
    }
}
