/// <summary>
/// Halves each row's width by averaging neighbouring pairs with a rounding bit that alternates 0,
/// 1, 0 and restarts every row; pairs (1,2),(1,2) give 1 then 2. An odd last sample is dropped.
/// </summary>
internal sealed class PixelPairAverager : IJpegCodec
{
	public short[][] AverageDownsample(short[][] source)
	{
		int row = 0;
		short[][] result = new short[source.Length][];
		for (row = 0; row < source.Length; row++)
		{
			result[row] = new short[source[row].Length / 2];
			int i = 0;
			int rounding = 0;
			int sourceIndex = 0;
			while (i < result[row].Length)
			{
				result[row][i] = (short)((source[row][sourceIndex] + source[row][sourceIndex + 1] + rounding) >> 1);
				rounding ^= 1;
				int nextIndex = i + 1;
				int nextSourceIndex = sourceIndex + 2;
				i = nextIndex;
				sourceIndex = nextSourceIndex;
			}
		}
		return result;
	}
}
