/// <summary>
/// Fixed Deflate Huffman parameters: codes of up to 15 bits, 19 code-length codes of up to 7 bits,
/// 30 distance codes, end-of-block 256, 286 literal/length symbols (256+1+29), and repeat codes
/// 16–18.
/// </summary>
internal static class DeflateConstants
{
	internal static readonly int MaxBitLength = 15;
	internal static readonly int CodeLengthCodes = 19;
	internal static readonly int DistanceCodes = 30;
	internal static readonly int EndOfBlock = 256;
	internal static readonly int LengthCodes = 29;
	internal static readonly int LiteralCodes = EndOfBlock + 1 + LengthCodes;
	internal static readonly int CodeLengthMaxBits = 7;
	internal static readonly int RepeatPreviousCode = 16;
	internal static readonly int RepeatZeroShort = 17;
	internal static readonly int RepeatZeroLong = 18;
}
