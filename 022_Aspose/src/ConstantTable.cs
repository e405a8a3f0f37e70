/// <summary>
/// Static constants only: three string-table strings, the last two read with the same key, and the
/// integers 26 and 9. The private constructor blocks instances.
/// </summary>
[LabelAttribute3]
internal sealed class ConstantTable
{
    private ConstantTable()
    {
    }

    public static readonly string TextConstantA = StringTable.DecodeString(2109498718);
    public static readonly string TextConstantB = StringTable.DecodeString(2109498707);
    public static readonly string TextConstantC = StringTable.DecodeString(2109498707);
    public static readonly int AlphabetSize = 26;
    public static readonly int GroupSize = 9;
}
