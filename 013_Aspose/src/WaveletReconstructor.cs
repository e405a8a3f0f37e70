/// <summary>
/// Halves a block of 16-bit samples in place. Each row's adjacent pairs are summed into its left
/// half. Then each pair of rows is added column by column, with a rounding term alternating 1 and 2
/// before a shift by 2, which leaves 2x2 averages in the top-left quadrant.
/// </summary>
internal sealed class WaveletReconstructor : WaveletBase
{
	public void Reconstruct(short[] data, int offset, int length, int stride)
	{
		int rowCount = length / stride;
		int halfWidth = stride >> 1;
		int halfRows = rowCount >> 1;
		int rowStart = offset;
		for (int row = 0; row < rowCount; row++)
		{
			int target = 0;
			int sourceIndex = 0;
			while (target < halfWidth)
			{
				data[rowStart + target] = (short)(data[rowStart + sourceIndex] + data[rowStart + sourceIndex + 1]);
				target++;
				sourceIndex += 2;
			}
			rowStart += stride;
		}
		rowStart = offset;
		int sourceRow = offset;
		for (int row = 0; row < halfRows; row++)
		{
			int rounding = 1;
			for (int column = 0; column < halfWidth; column++)
			{
				data[rowStart + column] = (short)(data[sourceRow + column] + data[sourceRow + stride + column] + rounding >> 2);
				rounding ^= 3;
			}
			rowStart += stride;
			sourceRow += stride << 1;
		}
	}
}
