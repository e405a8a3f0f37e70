/// <summary>
/// Shared static tag strings and two integer lengths. OpeningTag and FooterTag are decoded from the
/// same number.
/// </summary>
[TagAttribute]
internal sealed class SettingsConstants
{
    public static readonly string OpeningTag = StringDecoder.DecodeString(312607342);

    public static readonly string FooterTag = StringDecoder.DecodeString(312607342);

    public static readonly string ValueTag = StringDecoder.DecodeString(312607308);

    public static readonly int RecordLength = 26;

    public static readonly int MaxLength = 11;
}
