/// <summary>
/// Decodes zigzag-encoded integers, mapping 0, 1, 2, 3 back to 0, -1, 1, -2; for example, 3 shifts
/// to 1, and 1 XOR -1 gives -2.
/// </summary>
internal sealed class ZigZagCodec
{
	internal static FormulaException InvalidDataError = new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188056936));

	public static int ZigZagDecode(int value)
	{
		return (int)((uint)value >> 1) ^ -(value & 1);
	}

	public static long ZigZagDecode(long value)
	{
		return (long)((ulong)value >> 1) ^ -(value & 1L);
	}
}
