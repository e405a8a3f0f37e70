/// <summary>
/// Non-instantiable holder of static values: three labels loaded from StringTable at type
/// initialization, where the leading and trailing labels use the same key, plus the counts 26 and
/// 10.
/// </summary>
[Label]
internal sealed class ProtocolConstants2
{
    private ProtocolConstants2()
    {
    }

    public static readonly string LeadingLabel = StringTable.GetString(1523015396);
    public static readonly string TrailingLabel = StringTable.GetString(1523015396);
    public static readonly string SeparatorLabel = StringTable.GetString(1523015174);
    public static readonly int AlphabetSize = 26;
    public static readonly int DigitCount = 10;
}
