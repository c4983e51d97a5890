/*
 * Keeps a one-way unlock flag for an achievement and, through the adaptor, reports the unlock to
 * the server only when it has not yet been confirmed. Both the unlocked state and the pending flag
 * are saved to PlayerPrefs under keys built from the id, and the constructor reads them back, so
 * an unconfirmed unlock survives a restart and is sent by a later Upload.
 */
using System;
using UnityEngine;

public sealed class GooglePlayAchievementBinary : IAchievement, IAchievementBinary
{
    private readonly GPGManagerAdaptor adaptor;
    private readonly string id;
    private bool isUnlocked;
    /// <summary>
    /// True while a local unlock has not been confirmed by a successful upload.
    /// </summary>
    private bool hasChanged;

    public GooglePlayAchievementBinary(GPGManagerAdaptor adaptor, string id)
    {
        this.adaptor = adaptor;
        this.id = id;
        this.isUnlocked = false;
        this.hasChanged = false;
        Restore();
    }

    public string Id
    {
        get { return id; }
    }

    public bool IsComplete
    {
        get { return this.isUnlocked; }
    }

    public void Unlock()
    {
        // An unlock cannot be undone, and repeat calls leave hasChanged alone, so an unlock that
        // was already confirmed is not sent again.
        if (!this.isUnlocked)
        {
            this.isUnlocked = true;
            this.hasChanged = true;
        }
    }

	public void Upload(Action<bool> callback)
    {
        if (this.hasChanged)
        {
		    Action<bool> handler =
            (bool isSuccess) =>
            {
                if (isSuccess)
                {
                    // The flag is cleared only on success; after a failure it stays set, so the
                    // next Upload retries.
                    this.hasChanged = false;
                }

                callback(isSuccess);
            };

            this.adaptor.UnlockAchievement(this.id, handler);
        }
        else
        {
            // When there is nothing to send, the upload counts as successful.
            callback(true);
        }
    }

    public void Store()
    {
        string key = "GooglePlaySocial.Achievements." + this.id;

        if (this.isUnlocked)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }

        key = "GooglePlaySocial.Achievements." + this.id + ".HasChanged";

        if (this.hasChanged)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }
    }

    private void Restore()
    {
        string key = "GooglePlaySocial.Achievements." + this.id;

        if (PlayerPrefs.HasKey(key))
        {
            // If a key is missing, the constructor's false is kept; any stored value other than 1
            // reads as false.
            this.isUnlocked = PlayerPrefs.GetInt(key) == 1;
        }

        key = "GooglePlaySocial.Achievements." + this.id + ".HasChanged";

        if (PlayerPrefs.HasKey(key))
        {
            this.hasChanged = PlayerPrefs.GetInt(key) == 1;
        }
    }
}
