/// <summary>
/// Represents a market type. We need this in order to sepeciy the right market
/// when lauching the app store.
/// </summary>
public enum UniRateMarketType
{
    /// <summary>
    /// Represents the google play store.
    /// </summary>
    GooglePlay = 0,
    /// <summary>
    /// Counts up from GooglePlay = 0, so the underlying values must not be reordered.
    /// </summary>
    AmazonAppstore
}
