/// <summary>
/// Static string keys decoded from integer codes when the type initializes, plus two fixed lengths;
/// the secondary and tertiary names use one code.
/// </summary>
[Tag]
internal sealed class ResourceKeys4
{
    public static readonly string PrimaryName = StringDecoder.DecodeString(312607308);

    public static readonly string SecondaryName = StringDecoder.DecodeString(312607342);

    public static readonly string TertiaryName = StringDecoder.DecodeString(312607342);

    public static readonly int PrimaryLength = 26;

    public static readonly int SecondaryLength = 11;
}
