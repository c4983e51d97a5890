using System;

/// <summary>
/// One achievement.
/// </summary>
public interface IAchievement
{
    /// <summary>
    /// Gets the identifier of this achievement, usually used in upload contexts
    /// and similar. Cannot be null or empty.
    /// </summary>
    string Id
    {
        // Must be the service-side achievement id, such as those in Constants.Social.
        get;
    }
    
    /// <summary>
    /// Indicates if this achievement is complete or not.
    /// </summary>
    bool IsComplete
    {
        get;
    }

    /// <summary>
    /// Uploads this achievement's (incremental) state with the Social API.
    /// The callback is optional and, if provided, will be executed after
    /// the upload has finished successfully or failed.
    /// </summary>
    /// <param name="callback">Callback to be executed.</param>
    void Upload(Action<bool> callback);
}
