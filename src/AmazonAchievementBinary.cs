/*
 * Tracks one achievement that is unlocked once, and reports it to the active Unity social
 * platform. Unlock sets a local unlocked flag and a pending-upload flag. Upload reports 100
 * percent progress only while both flags are set, and clears the pending flag once the server
 * reports success. Both flags persist in PlayerPrefs under keys built from the id: the constructor
 * reads them back through Restore, and Store must be called to write them.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public sealed class AmazonAchievementBinary : IAchievement, IAchievementBinary
{
    private readonly string id;
    private readonly string storageKeyIsUnlocked;
    /// <summary>
    /// The pending flag is kept across restarts, so an unlock made offline is still uploaded by a
    /// later Upload.
    /// </summary>
    private readonly string storageKeyHasChanged;
    private bool isUnlocked;
    private bool hasChanged;

    public AmazonAchievementBinary(string id)
    {
        this.id = id;
        storageKeyIsUnlocked = "AmazonGameCircle.Achievements." + id + ".IsUnlocked";
        storageKeyHasChanged = "AmazonGameCircle.Achievements." + id + ".HasChanged";
        isUnlocked = false;
        hasChanged = false;

        Restore();
    }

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
            return isUnlocked;
        }
    }

    public void Unlock()
    {
        // Unlocking twice does nothing, so a second call does not mark an unlock that was already
        // uploaded as pending again.
        if (!isUnlocked)
        {
            isUnlocked = true;
            hasChanged = true;
        }
    }

    public void Upload(Action<bool> callback)
    {
        if (isUnlocked && hasChanged)
        {
            if (Social.localUser.authenticated)
            {
                // hasChanged is cleared only on success, so a failed report leaves the unlock
                // pending for the next Upload.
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
                achievement.percentCompleted = 100.0;
                achievement.ReportProgress(handler);
            }
            else
            {
                callback(false);
            }
        }
        else
        {
            // no need to upload, no changes and previously uploaded if locally unlocked
            callback(true);
        }
    }

    private void Restore()
    {
        // Missing keys leave the false defaults set in the constructor; any stored value other
        // than 1 reads as false.
        if (PlayerPrefs.HasKey(storageKeyIsUnlocked))
        {
            isUnlocked = (PlayerPrefs.GetInt(storageKeyIsUnlocked) == 1);
        }
        if (PlayerPrefs.HasKey(storageKeyHasChanged))
        {
            hasChanged = (PlayerPrefs.GetInt(storageKeyHasChanged) == 1);
        }
    }

    public void Store()
    {
        if (isUnlocked)
        {
            PlayerPrefs.SetInt(storageKeyIsUnlocked, 1);
        }
        else
        {
            PlayerPrefs.SetInt(storageKeyIsUnlocked, 0);
        }

        if (hasChanged)
        {
            PlayerPrefs.SetInt(storageKeyHasChanged, 1);
        }
        else
        {
            PlayerPrefs.SetInt(storageKeyHasChanged, 0);
        }
    }
}
