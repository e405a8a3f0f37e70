internal sealed class LookupRgbConverter : ColorLookupBase
{
	public LookupRgbConverter()
	{
	}

	/// <summary>
	/// Converts three-byte YCbCr to BGR order, starting at the front of both buffers.
	/// </summary>
	protected override void ConvertLookupRgb(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int dst = 0;
		int clampOffset = ColorLookupTables.chqe();
		byte[] clampTable = ColorLookupTables.chqg();
		int[] redTable = ColorLookupBase.bkmf;
		int[] greenTableCb = ColorLookupBase.bkmd;
		int[] greenTableCr = ColorLookupBase.bkme;
		int[] blueTable = ColorLookupBase.bkmc;
		for (int i = 0; i < source.Length; i += 3)
		{
			byte y = source[i];
			byte cb = source[i + 1];
			byte cr = source[i + 2];
			int baseIndex = clampOffset + (int)y;
			byte red = clampTable[baseIndex + redTable[(int)cr]];
			// The green term is a sum of two fixed-point parts shifted by 16 before clamping.
			byte green = clampTable[baseIndex + (greenTableCb[(int)cb] + greenTableCr[(int)cr] >> 16)];
			byte blue = clampTable[baseIndex + blueTable[(int)cb]];
			destination[dst++] = blue;
			destination[dst++] = green;
			destination[dst++] = red;
		}
	}
}
