/// <summary>
/// Doubles a channel's resolution in both directions. Each output sample weights the nearer input
/// sample by 3 and the farther neighbour by 1, both across and down, and UpsampleRows writes two
/// output rows for each input row.
/// </summary>
internal sealed class Dither : ITransform
{
	readonly ChunkDescriptor chunk;
	readonly int channel;
	public Dither(ChunkDescriptor chunk, int channel)
	{
		this.chunk = chunk;
		this.channel = channel;
	}
	public byte[] Transform(byte[] data, int offset, int length)
	{
		int row, outRow;
		// Each input row holds BlockCount*8 samples, and each output row holds twice that, so one
		// stride serves both buffers.
		int stride = chunk.BlockCount * 8 * 2;
		int rows = data.Length / stride;
		byte[] result = new byte[stride * rows];
		row = 0;
		outRow = 0;
		// The first row uses itself as its vertical neighbour, then each later row blends with the
		// row above; the lower output row of each blends with the row below.
		this.UpsampleRows(data, row, row, stride, ref result, outRow);
		row++;
		outRow += 2;
		while (outRow < rows)
		{
			this.UpsampleRows(data, row, row - 1, stride, ref result, outRow);
			outRow += 2;
			row++;
		}
		return result;
	}
	void UpsampleRows(byte[] data, int row, int neighborRow, int stride, ref byte[] output, int outRow)
	{
		int outCol, inCol, current, next;
		int pass = 0;
		for (; pass < 2 && stride * outRow < output.Length; pass++)
		{
			outCol = 0;
			inCol = 0;
			// A vertical blend of 3 parts this row and 1 part the neighbour row, giving a value
			// four times a sample, from 0 to 1020.
			current = 3 * data[row * stride + inCol] + data[neighborRow * stride + inCol];
			inCol++;
			next = 3 * data[row * stride + inCol] + data[neighborRow * stride + inCol];
			inCol++;
			// The left edge has no previous column, so the value is weighted by 4 alone.
			output[stride * outRow + outCol] = (byte)(current * 4 + 8 >> 4);
			outCol++;
			output[stride * outRow + outCol] = (byte)(current * 3 + next + 7 >> 4);
			outCol++;
			int previous = current;
			current = next;
			for (int col = 1; col < chunk.BlockCount * 8 - 1; col++)
			{
				next = 3 * data[row * stride + inCol] + data[neighborRow * stride + inCol];
				inCol++;
				// With three equal samples of 100, each vertical blend is 400, and (1200+400+8)>>4
				// = 100; the rounding offsets alternate between 8 and 7 across columns.
				output[stride * outRow + outCol] = (byte)(current * 3 + previous + 8 >> 4);
				outCol++;
				output[stride * outRow + outCol] = (byte)(current * 3 + next + 7 >> 4);
				outCol++;
				previous = current;
				current = next;
			}
			output[stride * outRow + outCol] = (byte)(current * 3 + previous + 8 >> 4);
			outCol++;
			output[stride * outRow + outCol] = (byte)(current * 4 + 7 >> 4);
			outRow++;
			// The second output row blends with the row below, or with the row itself at the
			// bottom edge.
			neighborRow = (row + 1) * 2 < output.Length / stride ? row + 1 : row;
		}
	}
}
