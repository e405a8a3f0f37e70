/// <summary>
/// Holds shared label strings and two integer constants; PrimaryLabel and SecondaryLabel decode the
/// same key, so they hold the same text.
/// </summary>
[TagAttribute]
internal sealed class LabelConstants
{
    public static readonly string PrimaryLabel = StringDecoder.DecodeString(312607342);

    public static readonly string SecondaryLabel = StringDecoder.DecodeString(312607342);

    public static readonly string HeaderLabel = StringDecoder.DecodeString(312607308);

    public static readonly int MaxLength = 26;

    public static readonly int MinorNumber = 11;
}
