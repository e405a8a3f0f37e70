/// <summary>
/// Static values: three names decoded when the type loads, the last two from the same id, plus
/// bounds 11 and 26.
/// </summary>
[Tag]
internal sealed class ResourceKeys2
{
    public static readonly string PrimaryName = StringDecoder.DecodeString(312607308);
    public static readonly string SecondaryName = StringDecoder.DecodeString(312607342);
    public static readonly string TertiaryName = StringDecoder.DecodeString(312607342);
    public static readonly int MaxEntries = 26;
    public static readonly int MinEntries = 11;
}
