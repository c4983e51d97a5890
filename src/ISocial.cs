using System;
using System.Collections.Generic;


/// <summary>
/// Shortcut for the social realm, providing access to achievements, leaderboards,
/// and a single local user.
/// </summary>
public interface ISocial
{
    /// <summary>
    /// Gets the local user. This method never returns null, even if the user
    /// is not authenticated, but then only the multiplier will be accessable.
    /// </summary>
    ISDMLocalUser LocalUser
    {
        get;
    }

    /// <summary>
    /// Gets the list of leaderboards.
    /// </summary>
    IList<ILeaderboard> Leaderboards
    {
        get;
    }

    /// <summary>
    /// Create and fetch a binary achievement to work with.
    /// </summary>
    /// <param name="id">Identifier of the achievement.</param>
    /// <returns>A new incremental achievement.</returns>
    IAchievementBinary GetBinaryAchievement(string id);
    
    /// <summary>
    /// Create and fetch an incremental achievement to work with.
    /// </summary>
    /// <param name="id">Identifier of the achievement.</param>
    /// <returns>A new incremental achievement.</returns>
    IAchievementIncremental GetIncrementalAchievement(string id);

    /// <summary>
    /// Gets the ILeaderboard by id.
    /// </summary>
    /// <returns>The ILeaderboard.</returns>
    /// <param name="id">The leaderboard identifier.</param>
    ILeaderboard GetLeaderboard(string id);
    
    /// <summary>
    /// Loads the user for the given id. The callback is optional and, if provided, will be executed after
    /// the request has finished successfully of failed. The callback will always be executed unless the
    /// passed id is correct. If the user could not be loaded, the passed user will be null in that case.
    /// </summary>
    /// <param name="id">Id of the player</param>
    void GetUser(string id, Action<IUser> callback);

    /// <summary>
    /// Tells the social provider to request the dedicated achievement view.
    /// </summary>
    void ShowAchievementsUI();

    /// <summary>
    /// Tells the social provider to request the general leaderboard overview.
    /// </summary>
    void ShowLeaderboardUI();

    /// <summary>
    /// Tells the social provider to request a dedicated ledderboard view.
    /// </summary>
    /// <param name="leaderboardId">the targeting leaderboard's id.</param>
    void ShowLeaderboardUI(string leaderboardId);
    
    /// <summary>
    /// Synchronizes and downloads all achievements, leaderboards and local user.
    /// </summary>
    void Sync(Action<bool> callback);
    
    /// <summary>
    /// Cache current stuff locally.
    /// </summary>
    void Store();
}
