/// <summary>
/// Turns each 3-byte triple of data into an R,G,B,255 pixel. The first byte is a base value; the
/// second and third index the CbToBlue, CbToGreen, CrToGreen and CrToRed tables, whose offsets are
/// added to the base and clamped through the range-limit table. The two green offsets are summed
/// and shifted right by 16 bits first.
/// </summary>
internal sealed class IndexedToRgba32Converter : IndexedConverterBase
{
	public IndexedToRgba32Converter()
	{
	}

	protected override void ConvertPixels(byte[] data, int offset, int xStart, int width, int height, byte[] buffer, int bufferOffset, int bufferStride)
	{
		int rangeOffset = DitherTables.GetRangeLimitOffset();
		byte[] rangeLimit = DitherTables.GetRangeLimitTable();
		int num = 0;
		int num2 = 0;
		while (num2 < data.Length)
		{
			short num3 = data[num2];
			short num4 = data[num2 + 1];
			short num5 = data[num2 + 2];
			buffer[num++] = rangeLimit[rangeOffset + num3 + CrToRed[num5]];
			buffer[num++] = rangeLimit[rangeOffset + num3 + BitMath.ShiftRight(CbToGreen[num4] + CrToGreen[num5], 16)];
			buffer[num++] = rangeLimit[rangeOffset + num3 + CbToBlue[num4]];
			buffer[num++] = byte.MaxValue;
			num2 += 3;
		}
	}
}
