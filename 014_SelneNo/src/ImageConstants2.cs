/// <summary>
/// Holds shared static values: three strings read through StringDecoder, where the second and third
/// use the same id, and two fixed sizes, 26 and 11.
/// </summary>
[TagAttribute]
internal sealed class ImageConstants2
{
    public static readonly string PrimaryKey = StringDecoder.DecodeString(312607308);
    public static readonly string SecondaryKey = StringDecoder.DecodeString(312607342);
    public static readonly string TertiaryKey = StringDecoder.DecodeString(312607342);
    public static readonly int FixedSizeA = 26;
    public static readonly int FixedSizeB = 11;
}
