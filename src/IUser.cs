/// <summary>
/// Represents a user.
/// </summary>
public interface IUser
{
    /// <summary>
    /// Gets user identifier.
    /// </summary>
    string Id
    {
        // The id used by the social service.
        get;
    }

    /// <summary>
    /// Gets the user's (screen) name.
    /// </summary>
    string Name
    {
        get;
    }
}
