/// <summary>
/// Static read-only defaults on a class that cannot be instantiated: three name keys from
/// StringTable, where primary and secondary read the same entry, plus the values 26 and 9.
/// </summary>
[LabelAttribute3]
internal sealed class Defaults3
{
    private Defaults3()
    {
    }

    public static readonly string NameKeyPrimary = StringTable.DecodeString(2109498707);
    public static readonly string NameKeySecondary = StringTable.DecodeString(2109498707);
    public static readonly string NameKeyTertiary = StringTable.DecodeString(2109498718);
    public static readonly int DefaultLimit = 26;
    public static readonly int DefaultCount = 9;
}
