/// <summary>
/// Holds fixed label strings read from the string table, plus letter and digit counts of 26 and 10;
/// the private constructor blocks instances.
/// </summary>
[Label]
internal sealed class DefaultLabels
{
    private DefaultLabels()
    {
    }
    public static readonly string FirstLabel = StringTable.GetString(1523015174);
    public static readonly string SecondLabel = StringTable.GetString(1523015396);
    public static readonly string ThirdLabel = StringTable.GetString(1523015396);
    public static readonly int LetterCount = 26;
    public static readonly int DigitCount = 10;
}
