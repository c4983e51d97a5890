/*
 * Offline incremental achievement that tracks no progress and always reports complete. Upload
 * succeeds at once.
 */
using System;

public sealed class LocalAchievementIncremental : IAchievement, IAchievementIncremental {
    private readonly string id;

    public LocalAchievementIncremental(string id) {
        this.id = id;
    }

    public string Id { get { return id; } }
    public bool IsComplete { get { return true; } }

    /// <summary>
    /// Negative steps throw, while zero or positive steps are accepted and then discarded.
    /// </summary>
    public void AddProgress(int steps) {
        if (steps < 0)
        {
            throw new ArgumentOutOfRangeException("steps", "Steps may only be added to an incremental achievement. ");
        }
    }
    public void Upload(Action<bool> callback) { callback(true); }
}
