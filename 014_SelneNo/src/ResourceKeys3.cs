/// <summary>
/// Holds shared key strings, decoded once when the type loads, and a default size of 26 by 11.
/// </summary>
[TagAttribute]
internal sealed class ResourceKeys3
{
    public static readonly string ResourceKeyName = StringDecoder.DecodeString(312607342);

    public static readonly string ResourceKeyType = StringDecoder.DecodeString(312607342);

    public static readonly string ResourceKeyValue = StringDecoder.DecodeString(312607308);

    public static readonly int DefaultWidth = 26;

    public static readonly int DefaultHeight = 11;
}
