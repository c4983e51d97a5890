/*
 * Tracks step progress toward a fixed step count for one achievement, keeping the highest of the
 * local, stored and server values. AddProgress raises the local count and marks it pending. Upload
 * reports the clamped percentage and clears the pending mark on success. Download converts the
 * server percentage back to steps and only ever raises the local count. Sync chains these,
 * downloading first and uploading only if the download succeeded; steps and the pending flag
 * persist in PlayerPrefs through Store and the Restore call in the constructor.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public sealed class AmazonAchievementIncremental : IAchievement, IAchievementIncremental
{
    private readonly string id;
    private readonly int totalSteps;
    private readonly string storageKeySteps;
    private readonly string storageKeyHasChanged;
    private int steps;
    private bool hasChanged;

    public AmazonAchievementIncremental(string id, int totalSteps)
    {
        this.id = id;
        this.totalSteps = totalSteps;
        storageKeySteps = "AmazonGameCircle.Achievements." + id + ".Steps";
        storageKeyHasChanged = "AmazonGameCircle.Achievements." + id + ".HasChanged";
        steps = 0;
        hasChanged = false;

        Restore();
        // The download starts without waiting for its result. When the player is not signed in it
        // fails at once, and the restored local value stands.
        Download(isSucces => {});
    }

    #region IAchievement

    public string Id
    {
        get
        {
            return id;
        }
    }

    public bool IsComplete
    {
        get
        {
            // Added steps may overshoot totalSteps; that still counts as complete.
            return steps >= totalSteps;
        }
    }

    #endregion

    #region IIncrementalAchievment

    /// <summary>
    /// Zero is accepted and still marks the progress as pending upload.
    /// </summary>
    public void AddProgress(int steps)
    {
        if (steps < 0)
        {
            throw new ArgumentOutOfRangeException("steps", "Steps may only be added to an incremental achievement. ");
        }
        this.steps += steps;
        hasChanged = true;
    }

    public void Upload(Action<bool> callback)
    {
        // Zero steps are never reported, even when marked pending, because there is no progress to
        // show.
        if (steps > 0 && hasChanged)
        {
            if (Social.localUser.authenticated)
            {
                Action<bool> handler = isSuccess =>
                {
                    if (isSuccess)
                    {
                        hasChanged = false;
                    }
                    callback(isSuccess);
                };

                UnityEngine.SocialPlatforms.IAchievement achievement = Social.CreateAchievement();
                achievement.id = id;
                // Cast to double to avoid integer division. Example: 3 of 10 steps gives 30.0; steps
                // beyond totalSteps give 100.0. A zero totalSteps makes this divide by zero.
                achievement.percentCompleted = 100.0 * ((double) Math.Min(steps, totalSteps) / totalSteps);
                achievement.ReportProgress(handler);
            }
            else
            {
                callback(false);
            }
        }
        else
        {
            // no need to upload 0 steps or unchanged value
            callback(true);
        }
    }

    public void Download(Action<bool> callback)
    {
        if (Social.localUser.authenticated)
        {
            Action<UnityEngine.SocialPlatforms.IAchievement[]> achievementHandler = achievements =>
            {
                if (achievements == null)
                {
                    callback(false);
                }
                else
                {
                    foreach (UnityEngine.SocialPlatforms.IAchievement achievement in achievements)
                    {
                        if (achievement.id == id)
                        {
                            // Converts percent back to steps, truncating: 35.0 percent of 10 steps
                            // gives 3.5, cast to 3, so a server value never credits a partial
                            // step.
                            int serverSteps = (int) (achievement.percentCompleted / 100.0 * totalSteps);
                            // The server can only raise the local count, so steps added offline
                            // survive a download.
                            if (steps < serverSteps)
                            {
                                steps = serverSteps;
                            }
                        }
                    }
                    // Success is reported even when no achievement with this id was returned.
                    callback(true);
                }
            };

            Social.Active.LoadAchievements(achievementHandler);
        }
        else
        {
            callback(false);
        }
    }

    public void Sync(Action<bool> callback)
    {
        // The download runs first so that the upload reports the merged maximum rather than a
        // local count that may be lower.
        Action<bool> uploadHandler = isSuccess =>
        {
            if (isSuccess)
            {
                Upload(callback);
            }
            else
            {
                callback(false);
            }
        };

        Download(uploadHandler);
    }

    #endregion

    public void Store()
    {
        PlayerPrefs.SetInt(storageKeySteps, steps);
        if (hasChanged)
        {
            PlayerPrefs.SetInt(storageKeyHasChanged, 1);
        }
        else
        {
            PlayerPrefs.SetInt(storageKeyHasChanged, 0);
        }
    }

    private void Restore()
    {
        if (PlayerPrefs.HasKey(storageKeySteps))
        {
            int value = PlayerPrefs.GetInt(storageKeySteps);
            // Restore runs in the constructor after steps is set to 0, so a stored value only
            // takes effect when it is positive.
            if (value > steps)
            {
                steps = value;
            }
        }
        // The pending flag is only ever set here, never cleared, which matches its false default.
        if (PlayerPrefs.HasKey(storageKeyHasChanged) && PlayerPrefs.GetInt(storageKeyHasChanged) == 1)
        {
            hasChanged = true;
        }
    }
}
