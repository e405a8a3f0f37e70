/// <summary>
/// Holds shared static values and cannot be instantiated: two strings from the string table, Suffix
/// and DefaultSuffix loaded from the same entry, plus letter and digit counts.
/// </summary>
[Label]
internal sealed class Constants2 {
    private Constants2() {
    }
    public static readonly string Prefix = StringTable.GetString(1523015174);
    public static readonly string Suffix = StringTable.GetString(1523015396);
    public static readonly string DefaultSuffix = StringTable.GetString(1523015396);
    public static readonly int LetterCount = 26;
    public static readonly int DigitCount = 10;
}
