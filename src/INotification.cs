/// <summary>
/// Notification to be displayed to the user at from the social API.
/// </summary>
public interface INotification
{
    /// <summary>
    /// Gets the message to be displayed.
    /// </summary>
    string Message
    {
        // Text shown before the user accepts the notification.
        get;
    }

    /// <summary>
    /// Actions to be triggered when the notifcation has been accepted.
    /// </summary>
    void Action();
}
