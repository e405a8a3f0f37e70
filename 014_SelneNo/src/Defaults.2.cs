/// <summary>
/// Static naming constants: two prefixes read from the same string-table entry, a separator, and
/// letter and digit counts; instances cannot be created.
/// </summary>
[Label]
internal sealed class Defaults
{
    private Defaults()
    {
    }

    public static readonly string PrimaryPrefix = StringTable.GetString(1523015396);

    public static readonly string SecondaryPrefix = StringTable.GetString(1523015396);

    public static readonly string Separator = StringTable.GetString(1523015174);

    public static readonly int AlphabetSize = 26;

    public static readonly int DigitCount = 10;
}
