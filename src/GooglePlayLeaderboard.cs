/*
 * Keeps a local leaderboard: a map from player id to best known score, plus one local score
 * waiting to be reported. Upload reports the pending score through the adaptor, Download merges in
 * the all-time social scores for this leaderboard, and Sync runs Upload and then Download only if
 * the upload succeeded. Changed is raised whenever the entries shown by GetEntries may differ. The
 * map, the pending flag and the pending score are saved to PlayerPrefs, and the constructor
 * restores them and starts a sync at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class GooglePlayLeaderboard : ILeaderboard
{
    private readonly GooglePlaySocial googlePlaySocial;
    private readonly GPGManagerAdaptor adaptor;
    private readonly string id;
    /// <summary>
    /// Best known score per player id; merges replace a value only with a higher one.
    /// </summary>
    private readonly IDictionary<string, long> scores;

    /// <summary>
    /// hasScoreToSync marks a score waiting to be reported and hasScoreSyncing a report in flight;
    /// scoreToSync holds the value for both.
    /// </summary>
    private bool hasScoreToSync;
    private bool hasScoreSyncing;
    private long scoreToSync;

    public GooglePlayLeaderboard(GooglePlaySocial googlePlaySocial, GPGManagerAdaptor adaptor, string id)
    {
        this.googlePlaySocial = googlePlaySocial;
        this.adaptor = adaptor;
        this.id = id;

        this.hasScoreToSync = false;
        this.scoreToSync = 0;
        this.scores = new Dictionary<string, long>();

        // This is a dummy so we don't need another check in the handler.
        Changed += (ILeaderboard leaderboard) => { };
        
        // Restore runs before Sync, so a score still pending from an earlier session is uploaded
        // by this first sync.
        Restore();

        // Sync the scores right away.
        Sync(
        (bool isSuccess) =>
        {
            // Don't care about being successful.
            // Fail silently
        });
    }

    public event Action<ILeaderboard> Changed;

    public string Id { get { return this.id; } }

    public void AddScore(long score)
    {
        // Ignore lower scores as these are irrelevant anyway.
        if (this.hasScoreToSync || this.hasScoreSyncing)
        {
            if (score > this.scoreToSync)
            {
                this.hasScoreToSync = true;
                this.scoreToSync = score;
                Changed(this);
            }
        }
        else
        {
            this.hasScoreToSync = true;
            this.scoreToSync = score;
            Changed(this);
        }
    }

    public IList<LeaderboardEntry> GetEntries()
    {
        // The copy lets the pending score be shown without being written into the stored map
        // before the server accepts it.
        Dictionary<string, long> localScores = new Dictionary<string, long>(this.scores);
        
        if (this.hasScoreToSync || this.hasScoreSyncing)
        {
            long highScore;
            
            // The pending score is shown under LocalUser.Id, and only if it beats the stored best
            // for that id.
            if (localScores.TryGetValue(this.googlePlaySocial.LocalUser.Id, out highScore))
            {
                if (this.scoreToSync > highScore)
                {
                    localScores[this.googlePlaySocial.LocalUser.Id] = this.scoreToSync;
                }
            }
            else
            {
                localScores.Add(this.googlePlaySocial.LocalUser.Id, this.scoreToSync);
            }            
        }

        // Entries are returned highest score first.
        return localScores.Select(x => new LeaderboardEntry(x.Key, x.Value)).OrderByDescending(x => x.Score).ToList();
    }

    public void Upload(Action<bool> callback)
    {
        if (this.hasScoreToSync)
        {
            // When the user is not signed in, the upload fails and the pending flag stays set, so
            // a later Upload sends the score.
            if (this.googlePlaySocial.LocalUser.IsAuthenticated)
            {
                Action<bool> handler =
                (bool isSuccess) =>
                {
                    if (isSuccess)
                    {
                        long highScore;

                        if (this.scores.TryGetValue(this.googlePlaySocial.LocalUser.Id, out highScore))
                        {
                            // The reported score is merged only if it beats the stored best: a
                            // stored 200 stays when 150 is reported.
                            if (this.scoreToSync > highScore)
                            {
                                this.scores[this.googlePlaySocial.LocalUser.Id] = this.scoreToSync;
                            }
                        }
                        else
                        {
                            this.scores.Add(this.googlePlaySocial.LocalUser.Id, this.scoreToSync);
                        }

                        Changed(this);
                    }
                    else
                    {
                        // After a failure the pending flag is set again, so the next Upload
                        // resends scoreToSync.
                        this.hasScoreToSync = true;
                    }
                    
                    this.hasScoreSyncing = false;

                    callback(isSuccess);
                };
                
                // The pending flag moves to hasScoreSyncing before the report is sent, so AddScore
                // still compares new scores against the one in flight.
                this.hasScoreToSync = false;
                this.hasScoreSyncing = true;
                this.adaptor.ReportScore(this.id, this.scoreToSync, handler);
            }
            else
            {
                callback(false);
            }
        }
        else
        {
            callback(true);
        }
    }

    public void Download(Action<bool> callback)
    {
        if (this.googlePlaySocial.LocalUser.IsAuthenticated)
        {
            Action<IList<GPGScore>> handler =
            (IList<GPGScore> scores) =>
            {
                if (scores == null)
                {
                    callback(false);
                }
                else
                {
                    bool isChanged = false;

                    // Only scores for this leaderboard's id are merged, and each one only if it is
                    // new or higher: a stored 50 is kept when 40 is downloaded, and 60 replaces
                    // it.
                    foreach (GPGScore score in scores.Where(x => x.leaderboardId == this.id))
                    {
                        long highScore;

                        if (this.scores.TryGetValue(score.playerId, out highScore))
                        {
                            if (score.value > highScore)
                            {
                                this.scores[score.playerId] = score.value;
                                isChanged = true;
                            }
                        }
                        else
                        {
                            this.scores[score.playerId] = score.value;
                            isChanged = true;
                        }
                    }

                    if (isChanged)
                    {
                        Changed(this);
                    }

                    callback(true);
                }
            };

            // Loads the all-time social scores; the personalWindow argument is false.
            this.adaptor.LoadScoresForLeaderboard(this.id, GPGLeaderboardTimeScope.AllTime, true /* isSocial */, false, handler);
        }
        else
        {
            callback(false);
        }
    }

    public void Sync(Action<bool> callback)
    {
        Action<bool> uploadHandler =
        (bool isSuccessful) =>
        {
            // An upload with nothing pending reports success, so the download still runs. A failed
            // upload, including one made while not signed in, skips the download.
            if (isSuccessful)
            {
                Download(callback);
            }
            else
            {
                // ... otherwise ignore
                callback(false);
            }
        };

        // Sync up any new scores posted locally first
        Upload(uploadHandler);
    }

    public void Store()
    {
        string key = "GooglePlaySocial.Leaderboards." + this.id;
        // The score map is serialized and Base64-encoded because it is stored as a PlayerPrefs
        // string.
        byte[] serializedScores = Util.Serialize(this.scores);
        string serializedScoresBase64 = Convert.ToBase64String(serializedScores);
        PlayerPrefs.SetString(key, serializedScoresBase64);

        key = "GooglePlaySocial.Leaderboards." + this.id + ".HasScoreToScore";
        // Saved as 1 when a score is pending or in flight, so a report still in flight at save
        // time is treated as pending after a restore.
        PlayerPrefs.SetInt(key, this.hasScoreToSync || this.hasScoreSyncing ? 1 : 0);

        if (this.hasScoreToSync || this.hasScoreSyncing)
        {
            key = "GooglePlaySocial.Leaderboards." + this.id + ".ScoreToSync";
            // The long is kept as two ints, its high half under a key of its own, so a score above
            // Int32.MaxValue survives a restart unchanged.
            PlayerPrefs.SetInt(key, (int)this.scoreToSync);
            PlayerPrefs.SetInt(key + ".High", (int)(this.scoreToSync >> 32));
        }
    }

    private void Restore()
    {
        string key = "GooglePlaySocial.Leaderboards." + this.id;

        if (PlayerPrefs.HasKey(key))
        {
            string serializedScoresBase64 = PlayerPrefs.GetString(key);
            byte[] serializedScores = Convert.FromBase64String(serializedScoresBase64);
            IDictionary<string, long> restoredScores = Util.DeserializeDictionaryStringLong(serializedScores);

            foreach (KeyValuePair<string, long> score in restoredScores)
            {
                // Restored entries overwrite entries with the same id in the map.
                this.scores[score.Key] = score.Value;
            }
        }

        key = "GooglePlaySocial.Leaderboards." + this.id + ".HasScoreToScore";

        if (PlayerPrefs.HasKey(key))
        {
            this.hasScoreToSync = PlayerPrefs.GetInt(key) == 1;
            
            if (this.hasScoreToSync)
            {
                key = "GooglePlaySocial.Leaderboards." + this.id + ".ScoreToSync";

                if (PlayerPrefs.HasKey(key))
                {
                    // The two saved halves are joined again: 5,000,000,000 was stored as low
                    // 705032704 and high 1, and (1 << 32) | 705032704 gives 5,000,000,000. The
                    // cast to uint stops a negative low half from setting the upper bits.
                    this.scoreToSync = ((long)PlayerPrefs.GetInt(key + ".High") << 32) | (uint)PlayerPrefs.GetInt(key);
                }
            }
        }
    }
}
