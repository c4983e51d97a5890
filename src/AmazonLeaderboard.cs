/*
 * Keeps the best known score per player for one leaderboard, plus one pending score for the local
 * player, and syncs both with the GameCircle service. AddScore only raises the pending score.
 * Upload reports it and, on success, folds it into the per-player cache, while Download merges
 * server scores into the cache, keeping each player's maximum. Sync clears the cache, uploads and
 * then downloads, and it runs again whenever the local user signs in. GetEntries overlays the
 * pending score on a copy of the cache, so callers see it before it is uploaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AmazonLeaderboard : ILeaderboard
{
    private readonly AmazonSocial amazonSocial;
    private readonly string id;
    private readonly AGSSocialLeaderboard leaderboard;
    /// <summary>
    /// Holds the best known score per player key; a value only goes up, except when the whole cache
    /// is cleared.
    /// </summary>
    private readonly IDictionary<string, long> scores;
    /// <summary>
    /// hasScoreToSync means a score is waiting for upload, and hasScoreSyncing means a report is in
    /// flight; while either is set, scoreToSync holds the score in question.
    /// </summary>
    private bool hasScoreToSync;
    private bool hasScoreSyncing;
    private long scoreToSync;
    private bool reAuth;

    public AmazonLeaderboard(AmazonSocial amazonSocial, string id)
    {
        this.amazonSocial = amazonSocial;
        this.id = id;
        AGSLeaderboard lb = AGSLeaderboard.GetBlankLeaderboard();
        lb.id = id;
        lb.name = id;
        leaderboard = new AGSSocialLeaderboard(lb);
        // Range(0, 10) asks for up to the first ten entries when scores are loaded.
        leaderboard.range = new UnityEngine.SocialPlatforms.Range(0, 10);
        hasScoreToSync = false;
        scoreToSync = 0L;
        scores = new Dictionary<string, long>();
        // An empty handler is subscribed so that Changed can be raised without a null check.
        Changed += ileaderboard => {};

        Restore();
        // Runs before reAuth and the auth handler are set up. If the service is not ready, Sync
        // reports failure without doing anything.
        Sync(isSuccess => {});

        reAuth = false;
        amazonSocial.LocalUser.AuthenticatedChanged += isAuthenticatedSnapshot =>
        {
            if (isAuthenticatedSnapshot)
            {
                // The cache is dropped on sign-in because the local player's key, the alias,
                // changes from the empty id.
                scores.Clear();
                Sync(isSuccess => {});
            }
        };
    }

    #region ILeaderboard
    public event Action<ILeaderboard> Changed;

    public string Id
    {
        get
        {
            return id;
        }
    }

    public void AddScore(long score)
    {
        // While a score is pending or in flight, only a higher one replaces it: with 500 pending,
        // 400 is ignored and 600 becomes the new pending score. Otherwise any score is taken, even
        // a lower one.
        if (hasScoreToSync || hasScoreSyncing)
        {
            if (score > scoreToSync)
            {
                hasScoreToSync = true;
                scoreToSync = score;
                Changed(this);
            }
        }
        else
        {
            hasScoreToSync = true;
            scoreToSync = score;
            Changed(this);
        }
    }
    #endregion

    public void Upload(Action<bool> callback)
    {
        if (hasScoreToSync)
        {
            if (AGSClient.IsServiceReady())
            {
                Action<bool> handler = isSuccess =>
                {
                    if (isSuccess)
                    {
                        long score;
                        if (scores.TryGetValue(amazonSocial.LocalUser.Name, out score))
                        {
                            if (scoreToSync > score)
                            {
                                scores[amazonSocial.LocalUser.Name] = scoreToSync;
                            }
                        }
                        else
                        {
                            scores.Add(amazonSocial.LocalUser.Name, scoreToSync);
                        }
                    }
                    else
                    {
                        // On failure the score is marked pending again, so the next Upload retries
                        // whatever scoreToSync holds by then.
                        hasScoreToSync = true;
                    }
                    hasScoreSyncing = false;
                    callback(isSuccess);
                };
                // The flags are switched before the call, so a handler that answers synchronously
                // still ends with hasScoreSyncing cleared.
                hasScoreToSync = false;
                hasScoreSyncing = true;
                GameCircleSocial.Instance.ReportScore(scoreToSync, id, handler);
            }
            else
            {
                callback(false);
            }
        }
        else
        {
            // No global high score changes to upload.
            callback(true);
        }
    }

    public void Download(Action<bool> callback)
    {
        Action<IScore[]> handler = scores =>
        {
            if (scores == null)
            {
                callback(false);
            }
            else
            {
                bool hasChanged = false;
                // Only scores for this leaderboard are merged, and a player's cached score is
                // replaced only by a higher one.
                foreach (IScore score in scores.Where(x => x.leaderboardID == id))
                {
                    long current;
                    if (this.scores.TryGetValue(score.userID, out current))
                    {
                        if (score.value > current)
                        {
                            this.scores[score.userID] = score.value;
                            hasChanged = true;
                        }
                    }
                    else
                    {
                        this.scores[score.userID] = score.value;
                        hasChanged = true;
                    }
                }

                if (hasChanged)
                {
                    Changed(this);
                }

                callback(true);
            }
        };

        // The success flag of the load is ignored and the scores property is read either way; a
        // null array makes Download report failure.
        Action<bool> scoreHandler = isSuccess =>
        {
            handler(leaderboard.scores);
            Changed(this);
        };

        leaderboard.LoadScores(scoreHandler);
    }

    public void Sync(Action<bool> callback)
    {
        if (!AGSClient.IsServiceReady())
        {
            // When the service is not ready, nothing is synced and failure is reported.
            callback(false);
            return;
        }

        // Clearing first drops scores that were removed or lowered on the server, and the download
        // that follows refills the cache. If the upload fails, the cache stays empty until a later
        // sync.
        scores.Clear();

        Action<bool> downloadHandler = isSuccess =>
        {
            if (isSuccess)
            {
                Download(callback);
            }
            else
            {
                callback(false);
            }
        };

        Upload(downloadHandler);
    }

    public IList<LeaderboardEntry> GetEntries()
    {
        Dictionary<string, long> scoreSnapshot = new Dictionary<string, long>(scores);
        // Works on a copy, so the cache itself is unchanged. The pending score is shown under the
        // local player's id, and only when it beats the cached score; entries are returned highest
        // first.
        if (hasScoreToSync || hasScoreSyncing)
        {
            long score;
            if (scoreSnapshot.TryGetValue(amazonSocial.LocalUser.Id, out score))
            {
                if (scoreToSync > score)
                {
                    scoreSnapshot[amazonSocial.LocalUser.Id] = scoreToSync;
                }
            }
            else
            {
                scoreSnapshot.Add(amazonSocial.LocalUser.Id, scoreToSync);
            }
        }

        return scoreSnapshot.Select(x => new LeaderboardEntry(x.Key, x.Value)).OrderByDescending(x => x.Score).ToList();
    }

    public void Store()
    {
        string storageKeyScores = "AmazonGameCircle.Leaderboards." + id;
        byte[] scoresSerialized = Util.Serialize(scores);
        string scoresStored = Convert.ToBase64String(scoresSerialized);
        PlayerPrefs.SetString(storageKeyScores, scoresStored);

        string storageKeyHasScoreToSync = "AmazonGameCircle.Leaderboards." + id + ".HasScoreToScore";
        // A score that is still in flight is stored as pending too, so a report that had not
        // answered before a save is uploaded again after restore.
        int hasScoreToSyncStored = ((hasScoreToSync || hasScoreSyncing) ? 1 : 0);
        PlayerPrefs.SetInt(storageKeyHasScoreToSync, hasScoreToSyncStored);
        if (hasScoreToSync || hasScoreSyncing)
        {
            // Stored as two ints, the high half under a key of its own, so scores above int.MaxValue
            // are restored correctly.
            PlayerPrefs.SetInt("AmazonGameCircle.Leaderboards." + id + ".ScoreToSync", (int) scoreToSync);
            PlayerPrefs.SetInt("AmazonGameCircle.Leaderboards." + id + ".ScoreToSync.High", (int) (scoreToSync >> 32));
        }
    }

    private void Restore()
    {
        string storageKeyScores = "AmazonGameCircle.Leaderboards." + id;
        if (PlayerPrefs.HasKey(storageKeyScores))
        {
            string scoresStored = PlayerPrefs.GetString(storageKeyScores);
            byte[] scoresSerialized = Convert.FromBase64String(scoresStored);
            IDictionary<string, long> storedScores = Util.DeserializeDictionaryStringLong(scoresSerialized);
            foreach (KeyValuePair<string, long> score in storedScores)
            {
                // Restore runs from the constructor, so the dictionary is still empty and each
                // stored entry is simply copied in.
                scores[score.Key] = score.Value;
            }
        }

        if (PlayerPrefs.HasKey("AmazonGameCircle.Leaderboards." + id + ".HasScoreToScore"))
        {
            hasScoreToSync = (PlayerPrefs.GetInt("AmazonGameCircle.Leaderboards." + id + ".HasScoreToScore") == 1);
            if (hasScoreToSync && PlayerPrefs.HasKey("AmazonGameCircle.Leaderboards." + id + ".ScoreToSync"))
            {
                // The low half is cast to uint so its sign bit does not spill into the high half:
                // a stored low of -1 with a high of 0 restores as 4294967295.
                scoreToSync = ((long) PlayerPrefs.GetInt("AmazonGameCircle.Leaderboards." + id + ".ScoreToSync.High") << 32) | (uint) PlayerPrefs.GetInt("AmazonGameCircle.Leaderboards." + id + ".ScoreToSync");
            }
        }
    }
}
