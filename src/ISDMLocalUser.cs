using System;

/// <summary>
/// The current user with full authentication.
/// </summary>
public interface ISDMLocalUser : IUser
{
    /// <summary>
    /// Raised with the new authentication state whenever it changes.
    /// </summary>
    event Action<bool> AuthenticatedChanged;

    /// <summary>
    /// Gets value indicating whether this instance is authenticated. Use Authenticate to authenticate instead!
    /// </summary>
    bool IsAuthenticated
    {
        get;
    }

    /// <summary>
    /// Request the SDM services to authenticate this user. The callback is
    /// optional and, if provided, will be executed after the proccess is
    /// done.
    /// </summary>
    /// <param name="callback">Callback to be executed.</param>
    void Authenticate(Action<bool> callback);

    /// <summary>
    /// Request the SDM serices to delete the user's profile. The callback
    /// is optional and, if provided, will be executed after he process is
    /// done.
    /// </summary>
    /// <param name="callback">Callback to be executed.</param>
    void SignOut(Action<bool> callback);
}
