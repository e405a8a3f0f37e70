/// <summary>
/// Turns three-byte pixels, read as Y, Cb and Cr, into three bytes written in blue, green, red
/// order. It uses the ColorLookupBase tables and the clamp table from ColorLookupTables, reading
/// all of them into locals once before the loops.
/// </summary>
internal sealed class LookupRgbConverter : ColorLookupBase
{
	public LookupRgbConverter()
	{
	}

	/// <summary>
	/// Converts three-byte YCbCr to BGR order, row by row from the given offsets.
	/// </summary>
	protected override void ConvertLookupRgb(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int clampOffset = ColorLookupTables.chqe();
		byte[] clampTable = ColorLookupTables.chqg();
		int[] redTable = ColorLookupBase.bkmf;
		int[] greenTableCb = ColorLookupBase.bkmd;
		int[] greenTableCr = ColorLookupBase.bkme;
		int[] blueTable = ColorLookupBase.bkmc;
		for (int row = 0; row < height; row++)
		{
			int dst = destinationOffset + row * destinationStride;
			// Each row scans exactly width * 3 bytes from sourceOffset + bdda * row, so any
			// padding before the next row is skipped.
			for (int i = sourceOffset + bdda * row, end = i + width * 3; i < end; i += 3)
			{
				byte y = source[i];
				byte cb = source[i + 1];
				byte cr = source[i + 2];
				int baseIndex = clampOffset + (int)y;
				byte red = clampTable[baseIndex + redTable[(int)cr]];
				// Addition binds tighter than the shift, so the bkmd and bkme values are summed
				// and the sum is shifted right by 16 before it joins the clamp index.
				byte green = clampTable[baseIndex + (greenTableCb[(int)cb] + greenTableCr[(int)cr] >> 16)];
				byte blue = clampTable[baseIndex + blueTable[(int)cb]];
				destination[dst++] = blue;
				destination[dst++] = green;
				destination[dst++] = red;
			}
		}
	}
}
