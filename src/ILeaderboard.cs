using System;
using System.Collections.Generic;

/// <summary>
/// A leaderboard entry.
/// </summary>
public interface ILeaderboard
{
    /// <summary>
    /// Dispatched when a change happened to this leaderboard (download, upload, sync, ...)
    /// </summary>
    event Action<ILeaderboard> Changed;
    
    /// <summary>
    /// Get's the leaderboard's identifier.
    /// </summary>
    string Id
    {
        // Changed is raised after every download, upload or sync.
        get;
    }
    
    /// <summary>
    /// Increment to current local score.
    /// </summary>
    void AddScore(long score);
    
    /// <summary>
    /// Uploads this local scores.The callback is optional and, if provided, will be executed after
    /// the upload has finished successfully or failed.
    /// </summary>
    /// <param name="callback">Completion handler that takes a boolean indicating the success.</param>
    void Upload(Action<bool> callback);
    
    /// <summary>
    /// Loads remote scores from the Social API. The callback is optional and, if provided, will be
    /// executed after the download has finished successfully of failed.
    /// </summary>
    /// <param name="callback">Completion handler that takes a boolean indicating the success.</param>
    void Download(Action<bool> callback);

    /// <summary>
    /// Ther corollary is the sync, which essentially uploads scores to local, merges both
    /// arrays, and stores it in local. This may be useful, when a client started a
    /// gameplay offline and then, retains network. The local leaderboard may just be one
    /// or two scores out of sync by this time, but they can then easily merged together
    /// using this method. Only calls the callback after the upload, not after the
    /// download as well.
    /// </summary>
    /// <param name="callback">Completion handler that takes a boolean indicating the success.</param>
    void Sync(Action<bool> callback);
    
    /// <summary>
    /// Gets the leaderboard entries.
    /// </summary>
    /// <returns>The entries.</returns>
    IList<LeaderboardEntry> GetEntries();
}
