/// <summary>
/// Converts 3-byte pixels through the CrToRed, CbToGreen, CrToGreen and CbToBlue tables and the
/// range-limit clamp into 16-bit 5-5-5 values, written low byte first. Each channel is divided by
/// 255/31 and rounded, so 255 becomes 31 and 128 becomes 16. Blue takes bits 0-4, green bits 5-9
/// and red bits 10-14, so pure red gives the bytes 0x00, 0x7C.
/// </summary>
internal sealed class Rgb555Converter : IndexedConverterBase
{
	public Rgb555Converter()
	{
	}

	protected override void ConvertPixels(byte[] data, int offset, int xStart, int width, int height, byte[] buffer, int bufferOffset, int bufferStride)
	{
		int rangeOffset = DitherTables.GetRangeLimitOffset();
		byte[] rangeLimit = DitherTables.GetRangeLimitTable();
		for (int i = 0; i < height; i++)
		{
			int num = offset + Stride * i;
			int num2 = i * bufferStride + bufferOffset;
			for (int j = 0; j < width; j++)
			{
				int num3 = num + j * 3;
				int num4 = data[num3++];
				int num5 = data[num3++];
				int num6 = data[num3++];
				byte b = rangeLimit[rangeOffset + num4 + CrToRed[num6]];
				byte b2 = rangeLimit[rangeOffset + num4 + BitMath.ShiftRight(CbToGreen[num5] + CrToGreen[num6], 16)];
				byte b3 = rangeLimit[rangeOffset + num4 + CbToBlue[num5]];
				int num7 = (int)((double)(b3 / 8.225806451612904) + 0.5) & 0x1F;
				int num8 = ((int)((double)(b2 / 8.225806451612904) + 0.5) & 0x1F) << 5;
				int num9 = ((int)((double)(b / 8.225806451612904) + 0.5) & 0x1F) << 10;
				int num10 = num7 | num8 | num9;
				buffer[num2++] = (byte)num10;
				buffer[num2++] = (byte)((uint)(num10 & 0xFF00) >> 8);
			}
		}
	}
}
