/// <summary>
/// A binary achievement can be unlocked once, without incremental steps.
/// </summary>
public interface IAchievementBinary : IAchievement
{
    /// <summary>
    /// Marks this achievement as complete.
    /// </summary>
    void Unlock();
}
