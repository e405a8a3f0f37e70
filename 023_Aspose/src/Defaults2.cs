/// <summary>
/// Holds static defaults that cannot be instantiated: three strings from the resource cache, a size
/// of 22 and a count of 3.
/// </summary>
[Marker]
internal sealed class Defaults2
{
    private Defaults2()
    {
    }

    public static readonly string PrimaryName = ResourceCache.Lookup(596687045);
    public static readonly string DefaultLabel = ResourceCache.Lookup(596686887);
    /// <summary>
    /// Uses the same resource key as DefaultLabel, so both hold the same string.
    /// </summary>
    public static readonly string FallbackLabel = ResourceCache.Lookup(596686887);
    public static readonly int DefaultSize = 22;
    public static readonly int DefaultCount = 3;
}
