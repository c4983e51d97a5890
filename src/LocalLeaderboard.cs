/*
 * Offline leaderboard holding a plain list of the local user's scores, saved in PlayerPrefs under
 * a key built from the LocalSocial prefix and its id. The constructor restores saved scores,
 * AddScore appends a score and raises Changed, and Store writes the whole list back. Upload,
 * download and sync report success at once.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public sealed class LocalLeaderboard : ILeaderboard {
    private readonly LocalSocial localSocial;
    private readonly string id;
    private readonly IList<long> scores;

    public LocalLeaderboard(LocalSocial localSocial, string id) {
        this.localSocial = localSocial;
        this.id = id;
        this.scores = new List<long>();
        // A no-op subscriber keeps Changed non-null, so AddScore can raise it without a null
        // check.
        Changed += leaderboard => {};
        Restore();
    }

    public event Action<ILeaderboard> Changed;

    public string Id { get { return id; } }

    public void AddScore(long score) {
        scores.Add(score);
        Changed(this);
    }

    public void Upload(Action<bool> callback) { callback(true); }

    public void Download(Action<bool> callback) { callback(true); }

    public void Sync(Action<bool> callback) { callback(true); }

    /// <summary>
    /// Every score is credited to the local user and sorted highest first; scores 5, 12 and 7 come
    /// back as 12, 7 and 5.
    /// </summary>
    public IList<LeaderboardEntry> GetEntries() {
        string localUserId = localSocial.LocalUser.Id;
        return scores
            .Select(x => new LeaderboardEntry(localUserId, x))
            .OrderByDescending(x => x.Score)
            .ToList();
    }

    public void Store() {
        string key = LocalSocial.StorageKeyPrefix + ".Leaderboards." + id;
        byte[] bytes = Util.Serialize(scores);
        string value = Convert.ToBase64String(bytes);
        PlayerPrefs.SetString(key, value);
    }

    private void Restore() {
        {
            string key = LocalSocial.StorageKeyPrefix + ".Leaderboards." + id;
            if (PlayerPrefs.HasKey(key))
            {
                string value = PlayerPrefs.GetString(key);
                byte[] bytes = Convert.FromBase64String(value);
                IList<long> restoredScores = Util.DeserializeListLong(bytes);
                // Restored scores are appended to the list created in the constructor.
                foreach (long score in restoredScores)
                {
                    scores.Add(score);
                }
            }
        }
    }
}
