/// <summary>
/// Holds shared static values: three string keys decoded once when the type initializes, with
/// SecondaryKey and TertiaryKey decoded from the same id, and two integer limits.
/// </summary>
[Tag]
internal sealed class ResourceKeys
{
    public static readonly string PrimaryKey = StringDecoder.DecodeString(312607308);
    public static readonly string SecondaryKey = StringDecoder.DecodeString(312607342);
    public static readonly string TertiaryKey = StringDecoder.DecodeString(312607342);
    public static readonly int DefaultLimit = 26;
    public static readonly int MinLimit = 11;
}
