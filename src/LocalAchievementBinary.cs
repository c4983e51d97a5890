/*
 * Offline binary achievement that holds only its id. It always reports complete, Unlock does
 * nothing and Upload reports success at once.
 */
using System;

public sealed class LocalAchievementBinary : IAchievement, IAchievementBinary {
    private readonly string id;

    public LocalAchievementBinary(string id) {
        this.id = id;
    }

    public string Id { get { return id; } }
    public bool IsComplete { get { return true; } }

    public void Unlock() {}
    public void Upload(Action<bool> callback) { callback(true); }
}
