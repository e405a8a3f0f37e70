/// <summary>
/// Static read-only values: three strings looked up from ResourceStrings at type initialization, a
/// buffer size of 22 and a retry limit of 3.
/// </summary>
[Marker]
internal sealed class ResourceKeys2
{
    private ResourceKeys2()
    {
    }

    public static readonly string PrimaryKey = ResourceStrings.GetString(-1405729291);
    public static readonly string SecondaryKey = ResourceStrings.GetString(-1405729513);
    public static readonly string TertiaryKey = ResourceStrings.GetString(-1405729513);
    public static readonly int BufferSize = 22;
    public static readonly int RetryLimit = 3;
}
