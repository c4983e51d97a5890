using System;

/// <summary>
/// Represents an object that provides APIs to share app data through diffrent network platforms,
/// like Facebook, Twitter, exc.
/// </summary>
public interface ISharer
{
    /// <summary>
    /// Check this before calling Post; authenticate first if it is false.
    /// </summary>
    bool IsReadyToPost { get; }

    void Authenticate(Action<bool> callback);
    
    void Post(string status, Action<bool> callback);

    void Close();
}
