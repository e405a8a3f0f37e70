/// <summary>
/// Holds marker strings decoded once when the type loads, plus two fixed sizes; the first two
/// markers are decoded from the same id.
/// </summary>
[Tag]
internal sealed class Defaults
{
    public static readonly string PrimaryMarker = StringDecoder.DecodeString(312607342);

    public static readonly string SecondaryMarker = StringDecoder.DecodeString(312607342);

    public static readonly string TertiaryMarker = StringDecoder.DecodeString(312607308);

    public static readonly int FirstSize = 26;

    public static readonly int SecondSize = 11;
}
