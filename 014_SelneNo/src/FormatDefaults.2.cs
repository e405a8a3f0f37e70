/// <summary>
/// Non-instantiable holder of static tags and sizes: 26 for containers and 10 for headers, with
/// primary and secondary tags read from the same string-table entry.
/// </summary>
[Label]
internal sealed class FormatDefaults
{
    private FormatDefaults()
    {
    }

    public static readonly string PrimaryTag = StringTable.GetString(1523015396);
    public static readonly string SecondaryTag = StringTable.GetString(1523015396);
    public static readonly string ComponentTag = StringTable.GetString(1523015174);
    public static readonly int ContainerSize = 26;
    public static readonly int HeaderSize = 10;
}
