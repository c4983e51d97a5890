/// <summary>
/// A sort of togglable achievement, that can only be unlocked once, but
/// requires some number of incremental steps in order to complete it.
/// </summary>
public interface IAchievementIncremental : IAchievement
{
    /// <summary>
    /// Adds some process to this achievement.
    /// </summary>
    /// <param name="steps">The number of steps to add.</param>
    void AddProgress(int steps);
}
