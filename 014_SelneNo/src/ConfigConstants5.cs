/// <summary>
/// Holds fixed settings: two integers and three strings read from StringTable at type
/// initialization, where DefaultPath and SecondaryPath use the same id and so hold the same text.
/// </summary>
[Label]
internal sealed class ConfigConstants5
{
    private ConfigConstants5()
    {
    }

    public static readonly string DefaultLabel = StringTable.GetString(1523015174);

    public static readonly string DefaultPath = StringTable.GetString(1523015396);

    public static readonly string SecondaryPath = StringTable.GetString(1523015396);

    public static readonly int DefaultCapacity = 26;

    public static readonly int DefaultLimit = 10;
}
