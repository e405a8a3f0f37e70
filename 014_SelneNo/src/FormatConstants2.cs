/// <summary>
/// Constants of the format.
/// </summary>
[Tag]
internal sealed class FormatConstants2
{
    /// <summary>
    /// ElementNameA and ElementNameB decode the same id, so they hold equal strings; ElementNameC
    /// decodes a different id.
    /// </summary>
    public static readonly string ElementNameA = StringDecoder.DecodeString(312607342);

    public static readonly string ElementNameB = StringDecoder.DecodeString(312607342);

    public static readonly string ElementNameC = StringDecoder.DecodeString(312607308);

    public static readonly int FirstCode = 26;

    public static readonly int SecondCode = 11;
}
