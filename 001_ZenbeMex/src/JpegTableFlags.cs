/// <summary>
/// Bit flags over int: QUANT (1) and HUFF (2) combine to 3, and NONE (0) means neither.
/// </summary>
[global::System.Flags]
internal enum JpegTableFlags : int
{
	NONE = 0,
	QUANT = 1,
	HUFF = 2
}
