/// <summary>
/// Fixed Deflate sizes for building Huffman tables: bit-length limits, alphabet sizes and the three
/// repeat codes of the code-length alphabet.
/// </summary>
internal static class DeflateConstants {
    internal static readonly int MaxBits = 15;
    internal static readonly int BitLengthCodes = 19;
    internal static readonly int DistanceCodes = 30;
    internal static readonly int Literals = 256;
    internal static readonly int LengthCodes = 29;
    /// <summary>
    /// 256 literals, one end-of-block code and 29 length codes give 286.
    /// </summary>
    internal static readonly int LiteralLengthCodes = Literals + 1 + LengthCodes;
    internal static readonly int MaxBitLengthBits = 7;
    internal static readonly int RepeatPrevious = 16;
    internal static readonly int RepeatZeroShort = 17;
    internal static readonly int RepeatZeroLong = 18;
}
