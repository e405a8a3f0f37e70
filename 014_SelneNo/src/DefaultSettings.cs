/// <summary>
/// Holds static read-only keys, each decoded once when the type is initialized, plus two fixed
/// integer settings.
/// </summary>
[TagAttribute]
internal sealed class DefaultSettings
{
    public static readonly string PrimaryKey = StringDecoder.DecodeString(312607308);

    public static readonly string SecondaryKey = StringDecoder.DecodeString(312607342);

    public static readonly string TertiaryKey = StringDecoder.DecodeString(312607342);

    public static readonly int ReservedCount = 26;

    public static readonly int ReservedSize = 11;
}
