/*
 * Collects incremental achievement steps locally and sends the pending total to the server in a
 * single increment request through the adaptor. The pending count is saved to PlayerPrefs and
 * restored in the constructor, so steps not yet confirmed carry over between sessions.
 */
using System;
using UnityEngine;

public sealed class GooglePlayAchievementIncremental : IAchievement, IAchievementIncremental
{
    private readonly GPGManagerAdaptor adaptor;
    private readonly string id;
    
    /// <summary>
    /// Steps added locally that have not yet been acknowledged by the server.
    /// </summary>
    private int stepsToSync;

    public GooglePlayAchievementIncremental(GPGManagerAdaptor adaptor, string id)
    {
        this.adaptor = adaptor;
        this.id = id;
        this.stepsToSync = 0;
        Restore();
    }

    public string Id
    {
        get { return this.id; }
    }

    public bool IsComplete
    {
        // Only pending steps are tracked here, with no completion state, so this property cannot
        // answer.
        get { throw new NotSupportedException(); }
    }

    public void AddProgress(int steps)
    {
        // Negative steps are rejected; zero is accepted and changes nothing.
        if (steps < 0)
        {
            throw new ArgumentOutOfRangeException("steps", "Steps may only be added to an incremental achievement. ");
        }

        this.stepsToSync += steps;
    }

    public void Upload(Action<bool> callback)
    {
        if (this.stepsToSync > 0)
        {
            // The total is taken and reset before sending, so steps added while the request is in
            // flight are counted apart and are not lost. On failure the sent steps are added back:
            // 5 sent, 3 added meanwhile, then a failure leaves 8 pending.
            int steps = this.stepsToSync;
            this.stepsToSync = 0;

            Action<bool> handler =
            (bool isSuccess) =>
            {
                if (!isSuccess)
                {
                    this.stepsToSync += steps;
                }

                callback(isSuccess);
            };

            this.adaptor.IncrementAchievement(this.id, steps, handler);
        }
        else
        {
            callback(true);
        }
    }

    public void Store()
    {
        string key = "GooglePlaySocial.Achievements." + this.id;
        // Only the pending steps are saved, under the same key pattern that binary achievements
        // use.
        PlayerPrefs.SetInt(key, this.stepsToSync);
    }

    private void Restore()
    {
        string key = "GooglePlaySocial.Achievements." + this.id;

        if (PlayerPrefs.HasKey(key))
        {
            this.stepsToSync = PlayerPrefs.GetInt(key);
        }
    }
}
