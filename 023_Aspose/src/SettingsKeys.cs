/// <summary>
/// Static read-only values: three strings read from ResourceStrings, with ProviderName and
/// VersionKey using the same id, plus the fixed integers 22 and 3; the private constructor blocks
/// instances.
/// </summary>
[Marker]
internal sealed class SettingsKeys
{
    private SettingsKeys()
    {
    }

    public static readonly string ProviderName = ResourceStrings.GetString(-1405729513);

    public static readonly string VersionKey = ResourceStrings.GetString(-1405729513);

    public static readonly string AlgorithmKey = ResourceStrings.GetString(-1405729291);

    public static readonly int RoundCount = 22;

    public static readonly int BlockCount = 3;
}
