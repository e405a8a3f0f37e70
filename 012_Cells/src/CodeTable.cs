/// <summary>
/// Holds a short code array, an int index array and Size, Offset and Bits values; the private
/// constructor lets only the class itself build instances, such as Primary, Secondary and Tertiary.
/// </summary>
internal sealed class CodeTable
{
	internal short[] Codes;

	internal int[] Indices;

	internal int Size;

	internal int Offset;

	internal int Bits;

	internal static readonly short[] SmallTable;

	internal static readonly short[] LargeTable;

	internal static readonly CodeTable Primary;

	internal static readonly CodeTable Secondary;

	internal static readonly CodeTable Tertiary;

	private CodeTable(short[] codes, int[] indices, int size, int offset, int bits)
	{
		Codes = codes;
		Indices = indices;
		Size = size;
		Offset = offset;
		Bits = bits;
	}
}
