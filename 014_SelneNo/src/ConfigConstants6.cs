/// <summary>
/// Static configuration values; the private constructor blocks instances. SecondaryName and
/// AlternateName read the same string-table entry.
/// </summary>
[Label]
internal sealed class ConfigConstants6
{
    private ConfigConstants6()
    {
    }

    public static readonly string PrimaryName = StringTable.GetString(1523015174);
    public static readonly string SecondaryName = StringTable.GetString(1523015396);
    public static readonly string AlternateName = StringTable.GetString(1523015396);
    public static readonly int BufferLimit = 26;
    public static readonly int RetryCount = 10;
}
