/// <summary>
/// Upsamples sample rows to twice their width and twice their row count with 3:1 weighted
/// averaging. A row is Code*8*2 bytes; the result holds as many such rows as fit wholly in data,
/// and each input row fills two consecutive output rows until that count is reached. Each output
/// sample sums 3 times the nearer vertical/horizontal neighbour plus the farther one on both axes,
/// then adds 8 or 7 and divides by 16 through the shift. For a flat input of 10, current is 40 and
/// (40*4+8)&gt;&gt;4 gives 10 back. The first row pairs with itself; later passes pair with the row
/// above or below.
/// </summary>
internal sealed class HorizontalPredictor : IBufferFilter
{
	public HorizontalPredictor(NibbleRecord record, int component)
	{
		this.record = record;
		this.component = component;
	}

	public byte[] Filter(byte[] data, int offset, int count)
	{
		int rowWidth = this.record.Code * 8 * 2;
		int rowCount = data.Length / rowWidth;
		byte[] result = new byte[rowWidth * rowCount];
		int inputRow = 0;
		int outputRow = 0;
		this.UpsampleRow(data, inputRow, inputRow, rowWidth, ref result, outputRow);
		inputRow++;
		outputRow += 2;
		while (outputRow < rowCount)
		{
			this.UpsampleRow(data, inputRow, inputRow - 1, rowWidth, ref result, outputRow);
			outputRow += 2;
			inputRow++;
		}
		return result;
	}

	private void UpsampleRow(byte[] source, int row, int neighborRow, int width, ref byte[] target, int targetRow)
	{
		for (int pass = 0; pass < 2 && width * targetRow < target.Length; pass++)
		{
			int outIndex = 0;
			int inIndex = 0;
			// current starts from column 0 and next from column 1; the left edge uses the first
			// sample alone.
			int current = 3 * source[row * width + inIndex] + source[neighborRow * width + inIndex];
			inIndex++;
			int next = 3 * source[row * width + inIndex] + source[neighborRow * width + inIndex];
			inIndex++;
			target[width * targetRow + outIndex] = (byte)(current * 4 + 8 >> 4);
			outIndex++;
			target[width * targetRow + outIndex] = (byte)(current * 3 + next + 7 >> 4);
			outIndex++;
			int previous = current;
			current = next;
			for (int column = 1; column < this.record.Code * 8 - 1; column++)
			{
				next = 3 * source[row * width + inIndex] + source[neighborRow * width + inIndex];
				inIndex++;
				target[width * targetRow + outIndex] = (byte)(current * 3 + previous + 8 >> 4);
				outIndex++;
				target[width * targetRow + outIndex] = (byte)(current * 3 + next + 7 >> 4);
				outIndex++;
				previous = current;
				current = next;
			}
			target[width * targetRow + outIndex] = (byte)(current * 3 + previous + 8 >> 4);
			outIndex++;
			target[width * targetRow + outIndex] = (byte)(current * 4 + 7 >> 4);
			targetRow++;
			neighborRow = (row + 1) * 2 < target.Length / width ? row + 1 : row;
		}
	}

	private readonly NibbleRecord record;

	private readonly int component;
}
