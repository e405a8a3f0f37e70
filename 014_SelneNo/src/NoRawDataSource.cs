using SelneNo;

/// <summary>
/// Never offers raw data, so RawDataSettings stays null to match.
/// </summary>
internal sealed class NoRawDataSource : CachedMultipageLoader
{
    /// <summary>
    /// Gets a value indicating whether this image has a source raw data information.
    /// </summary>
    /// <value>true if this instance is raw data available; otherwise, false.</value>
    public override bool IsRawDataAvailable
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets the raw data settings.
    /// </summary>
    /// <value>The raw data settings, or null if <see cref="P:IsRawDataAvailable"/> is false.</value>
    public override RawDataSettings RawDataSettings => null;
}
