/// <summary>
/// Mirrors AltConstants with the ids reordered: the first string decodes 312607308 and the other
/// two 312607342, with counts 26 and 11.
/// </summary>
[Tag]
internal sealed class ImageConstants
{
    public static readonly string FirstText = StringDecoder.DecodeString(312607308);

    public static readonly string SecondText = StringDecoder.DecodeString(312607342);

    public static readonly string ThirdText = StringDecoder.DecodeString(312607342);

    public static readonly int FirstCount = 26;

    public static readonly int SecondCount = 11;
}
