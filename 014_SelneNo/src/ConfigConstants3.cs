/// <summary>
/// Static holder of three table strings and the counts 26 and 10; SecondarySet and AlternateSet
/// read the same table entry.
/// </summary>
[Label]
internal sealed class ConfigConstants3 {
    public static readonly string PrimarySet = StringTable.GetString(1523015174);

    public static readonly string SecondarySet = StringTable.GetString(1523015396);

    public static readonly string AlternateSet = StringTable.GetString(1523015396);

    public static readonly int LetterCount = 26;

    public static readonly int DigitCount = 10;

    private ConfigConstants3()
    {
    }
}
