/// <summary>
/// Represents a method to handle pause states.
/// </summary>
/// <param name="isPausedSnapshot">Indicates whether the state has been paused or not.</param>
public delegate void IsPausedHandler(bool isPausedSnapshot);
