/// <summary>
/// Internal marker class.
/// </summary>
[Marker]
internal sealed class SentinelMarker
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SentinelMarker"/> class.
    /// </summary>
    public SentinelMarker()
    {
    }
}
