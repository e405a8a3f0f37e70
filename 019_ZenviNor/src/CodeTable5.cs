/// <summary>
/// Groups a colour table, Huffman table, minimum index, ratio offset and decoded vector count for
/// one decoding configuration. The constructor is private, so instances come only from the static
/// Small, Medium and Large fields; two static short arrays have getters.
/// </summary>
internal sealed class CodeTable5
{
	private static readonly short[] firstTable;

	private static readonly short[] secondTable;

	public static readonly CodeTable5 Small;

	public static readonly CodeTable5 Medium;

	public static readonly CodeTable5 Large;

	public int RatioOffset;

	public int MinIndex;

	public int[] HuffmanTable;

	public int DecodedVectorCount;

	public short[] ColorTable;

	private CodeTable5(short[] colorTable, int[] huffmanTable, int minIndex, int ratioOffset, int decodedVectorCount)
	{
		ColorTable = colorTable;
		HuffmanTable = huffmanTable;
		MinIndex = minIndex;
		RatioOffset = ratioOffset;
		DecodedVectorCount = decodedVectorCount;
	}

	public static short[] GetFirstTable()
	{
		return firstTable;
	}

	public static short[] GetSecondTable()
	{
		return secondTable;
	}
}
