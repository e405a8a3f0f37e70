/// <summary>
/// Holds three labels read from StringTable and two counts, 26 and 10. The primary and secondary
/// labels use the same key, and the private constructor prevents instances.
/// </summary>
[Label]
internal sealed class ProtocolConstants
{
    private ProtocolConstants() { }

    public static readonly string PrimaryLabel = StringTable.GetString(1523015396);
    public static readonly string SecondaryLabel = StringTable.GetString(1523015396);
    public static readonly string TertiaryLabel = StringTable.GetString(1523015174);
    public static readonly int LetterCount = 26;
    public static readonly int DigitCount = 10;
}
