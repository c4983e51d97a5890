/*
 * Wraps Google Play Games services behind ISocial, keeping registered achievements and
 * leaderboards in dictionaries keyed by id. The constructor initialises PlayGameServices, builds
 * one GPGManagerAdaptor shared by the local user and every registered item, reloads cached player
 * names from PlayerPrefs, and then keeps that cache current from loaded score lists. The UI
 * methods sign in first when needed. Store saves each item's own state plus the user cache, which
 * Restore reads back on the next construction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public sealed class GooglePlaySocial : ISocial {
    public const string StorageKeyPrefix = "GooglePlaySocial";

    private readonly GPGManagerAdaptor adaptor;
    private readonly GooglePlayLocalUser localUser;
    private readonly IDictionary<string, GooglePlayAchievementBinary> binaryAchievements;
    private readonly IDictionary<string, GooglePlayAchievementIncremental> incrementalAchievements;
    private readonly IDictionary<string, GooglePlayLeaderboard> leaderboards;
    /// <summary>
    /// Maps player id to user. It is filled by Restore and by each successful score load, and
    /// GetUser reads it for any id other than the local user's.
    /// </summary>
    private readonly IDictionary<string, IUser> users;

    public GooglePlaySocial(string appId) {
        PlayGameServices.init(appId, true, true, true);
        adaptor = new GPGManagerAdaptor();
        localUser = new GooglePlayLocalUser(adaptor);
        binaryAchievements = new Dictionary<string, GooglePlayAchievementBinary>();
        incrementalAchievements = new Dictionary<string, GooglePlayAchievementIncremental>();
        leaderboards = new Dictionary<string, GooglePlayLeaderboard>();
        users = new Dictionary<string, IUser>();
        // Restore runs before the score handler is attached, so names from later score loads
        // overwrite restored names for the same player id.
        Restore();
        // Each loaded score yields a user keyed by player id. Assigning through the indexer
        // replaces an existing entry instead of throwing, so when two scores share a player id the
        // later display name wins.
        GPGManager.loadScoresSucceededEvent += scores => {
            if (scores != null) {
                foreach (GPGScore score in scores) {
                    GooglePlayUser user = new GooglePlayUser(score.playerId, score.displayName);
                    users[user.Id] = user;
                }
            }
        };
    }

    public ISDMLocalUser LocalUser
    {
        get { return localUser; }
    }

    public IList<ILeaderboard> Leaderboards
    {
        // Builds a new list on each call, so changing it does not alter the registered set.
        get { return leaderboards.Values.Select(x => (ILeaderboard)x).ToList(); }
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for an id that was never registered, and the two
    /// getters below behave the same way.
    /// </summary>
    public IAchievementBinary GetBinaryAchievement(string id) {
        return binaryAchievements[id];
    }

    public IAchievementIncremental GetIncrementalAchievement(string id) {
        return incrementalAchievements[id];
    }

    public ILeaderboard GetLeaderboard(string id) {
        return leaderboards[id];
    }

    public void GetUser(string id, Action<IUser> callback) {
        // Null is handled first because Dictionary.TryGetValue throws on a null key.
        if (id == null)
        {
            callback(null);
        }
        else if (id == localUser.Id)
        {
            callback(localUser);
        }
        else
        {
            // An unknown id leaves user null, so the callback receives null instead of an
            // exception.
            IUser user = null;
            users.TryGetValue(id, out user);
            callback(user);
        }
    }

    public void ShowAchievementsUI() {
        // When not signed in, authentication starts and the screen opens only on success; a failed
        // sign-in shows nothing. Both leaderboard methods below follow the same pattern.
        if (LocalUser.IsAuthenticated)
        {
            PlayGameServices.showAchievements();
        }
        else
        {
            Action<bool> callback = isSuccess => {
                if (isSuccess)
                {
                    PlayGameServices.showAchievements();
                }
            };
            LocalUser.Authenticate(callback);
        }
    }

    public void ShowLeaderboardUI() {
        if (LocalUser.IsAuthenticated)
        {
            PlayGameServices.showLeaderboards();
        }
        else
        {
            Action<bool> callback = isSuccess => {
                if (isSuccess)
                {
                    PlayGameServices.showLeaderboards();
                }
            };
            LocalUser.Authenticate(callback);
        }
    }

    public void ShowLeaderboardUI(string leaderboardID) {
        if (LocalUser.IsAuthenticated)
        {
            PlayGameServices.showLeaderboard(leaderboardID, GPGLeaderboardTimeScope.AllTime);
        }
        else
        {
            Action<bool> callback = isSuccess => {
                if (isSuccess)
                {
                    PlayGameServices.showLeaderboard(leaderboardID, GPGLeaderboardTimeScope.AllTime);
                }
            };
            LocalUser.Authenticate(callback);
        }
    }

    public void Sync(Action<bool> callback) {
        // Each leaderboard contributes its Sync and each achievement its Upload, as actions taking
        // a completion callback. Leaderboards come first, then binary and then incremental
        // achievements, and the combined sequence goes to Util.Sequence with the caller's
        // callback.
        IEnumerable<Action<Action<bool>>> downloadsAndUploadsLeaderboards = leaderboards.Values.Select(x => new Action<Action<bool>>(x.Sync));
        IEnumerable<Action<Action<bool>>> uploadsAchievementBinaries = binaryAchievements.Values.Select(x => new Action<Action<bool>>(x.Upload));
        IEnumerable<Action<Action<bool>>> uploadsAchievementIncrementals = incrementalAchievements.Values.Select(x => new Action<Action<bool>>(x.Upload));
        Util.Sequence(downloadsAndUploadsLeaderboards.Union(uploadsAchievementBinaries).Union(uploadsAchievementIncrementals), callback);
    }

    public void Store() {
        foreach (GooglePlayLeaderboard leaderboard in leaderboards.Values)
        {
            leaderboard.Store();
        }
        foreach (GooglePlayAchievementBinary achievement in binaryAchievements.Values)
        {
            achievement.Store();
        }
        foreach (GooglePlayAchievementIncremental achievement in incrementalAchievements.Values)
        {
            achievement.Store();
        }
        {
            // Users are saved as an id-to-name map, serialised and base64 encoded under the key
            // that Restore reads.
            string key = GooglePlaySocial.StorageKeyPrefix + ".Users";
            IDictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (IUser user in users.Values)
            {
                dictionary.Add(user.Id, user.Name);
            }
            byte[] bytes = Util.Serialize(dictionary);
            string value = Convert.ToBase64String(bytes);
            PlayerPrefs.SetString(key, value);
        }
    }

    public void RegisterBinaryAchievement(string id) {
        GooglePlayAchievementBinary achievement = new GooglePlayAchievementBinary(adaptor, id);
        // Dictionary.Add throws ArgumentException if the id is already registered, and the other
        // Register methods behave the same way.
        binaryAchievements.Add(id, achievement);
    }

    public void RegisterIncrementalAchievement(string id) {
        GooglePlayAchievementIncremental achievement = new GooglePlayAchievementIncremental(adaptor, id);
        incrementalAchievements.Add(id, achievement);
    }

    public void RegisterLeaderboard(string id) {
        GooglePlayLeaderboard leaderboard = new GooglePlayLeaderboard(this, adaptor, id);
        leaderboards.Add(id, leaderboard);
    }

    private void Restore() {
        {
            string key = GooglePlaySocial.StorageKeyPrefix + ".Users";
            // With no saved key the cache stays empty; a stored value that is not valid base64
            // makes FromBase64String throw inside the constructor.
            if (PlayerPrefs.HasKey(key))
            {
                string value = PlayerPrefs.GetString(key);
                byte[] bytes = Convert.FromBase64String(value);
                IDictionary<string, string> dictionary = Util.DeserializeDictionaryStringString(bytes);
                foreach (var kv in dictionary) {
                    users[kv.Key] = new GooglePlayUser(kv.Key, kv.Value);
                }
            }
        }
    }
}
