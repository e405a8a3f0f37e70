/// <summary>
/// Static holder that cannot be instantiated, for string-table tokens and the counts 26 and 10. The
/// separator and the terminator read the same string-table entry.
/// </summary>
[LabelAttribute]
internal sealed class TextTokens
{
    private TextTokens()
    {
    }

    public static readonly string prefix = StringTable.GetString(1523015174);

    public static readonly string separator = StringTable.GetString(1523015396);

    public static readonly string terminator = StringTable.GetString(1523015396);

    public static readonly int letterCount = 26;

    public static readonly int digitCount = 10;
}
