/// <summary>
/// Undoes horizontal differencing for four 16-bit channels per pixel: each sample is added to the
/// previous running value in its channel, modulo 65536. Running values are kept in fields between
/// calls and are cleared by BeginRow. WritePixels stores each result packed into a long, while
/// CopyPixels only advances the running values, so skipped pixels still feed later ones.
/// </summary>
internal sealed class PredictorDecoder : BitPackedPixelWriter
{
	private readonly int bytesPerPixel;
	private readonly bool littleEndian;
	private int channel0;
	private int channel1;
	private int channel2;
	private int channel3;

	public PredictorDecoder(int bitsPerPixel, int width, int height, SelneNo.Rectangle bounds, SelneNo.FileFormats.Tiff.Enums.TiffByteOrder byteOrder)
		: base(bitsPerPixel, width, height, bounds)
	{
		bytesPerPixel = bitsPerPixel / 8;
		littleEndian = byteOrder == SelneNo.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
	}

	protected override void WritePixels(object array, ref int cnt, byte[] bitsBuffer, int start, int offset, int length)
	{
		long[] obj = (long[])array;
		int num = channel0;
		int num2 = channel1;
		int num3 = channel2;
		int num4 = channel3;
		bool flag = littleEndian;
		for (int i = 0; i < length; i++)
		{
			int num5;
			int num6;
			int num7;
			int num8;
			if (flag)
			{
				// Byte order follows the TIFF setting: the low byte comes first in little-endian.
				num5 = (bitsBuffer[start + 1] << 8) | bitsBuffer[start];
				num6 = (bitsBuffer[start + 3] << 8) | bitsBuffer[start + 2];
				num7 = (bitsBuffer[start + 5] << 8) | bitsBuffer[start + 4];
				num8 = (bitsBuffer[start + 7] << 8) | bitsBuffer[start + 6];
			}
			else
			{
				num5 = (bitsBuffer[start] << 8) | bitsBuffer[start + 1];
				num6 = (bitsBuffer[start + 2] << 8) | bitsBuffer[start + 3];
				num7 = (bitsBuffer[start + 4] << 8) | bitsBuffer[start + 5];
				num8 = (bitsBuffer[start + 6] << 8) | bitsBuffer[start + 7];
			}
			// Masking wraps each sum, so 0xFFFF plus 2 gives 1.
			num = (num + num5) & 0xFFFF;
			num2 = (num2 + num6) & 0xFFFF;
			num3 = (num3 + num7) & 0xFFFF;
			num4 = (num4 + num8) & 0xFFFF;
			// Packing order from the top is channel3, channel0, channel1, channel2. For example,
			// 1,2,3,4 gives 0x0004000100020003.
			long num9 = ((long)num4 << 48) | ((long)num << 32) | ((long)num2 << 16) | (uint)num3;
			obj[cnt++] = num9;
			// Eight bytes are read per pixel but the step is bitsPerPixel/8.
			start += bytesPerPixel;
		}
		channel0 = num;
		channel1 = num2;
		channel2 = num3;
		channel3 = num4;
	}

	protected override void BeginRow()
	{
		channel0 = 0;
		channel1 = 0;
		channel2 = 0;
		channel3 = 0;
	}

	protected override void CopyPixels(byte[] bitsBuffer, int start, int offset, int length)
	{
		int num = channel0;
		int num2 = channel1;
		int num3 = channel2;
		int num4 = channel3;
		bool flag = littleEndian;
		for (int i = 0; i < length; i++)
		{
			int num5;
			int num6;
			int num7;
			int num8;
			if (flag)
			{
				num5 = (bitsBuffer[start + 1] << 8) | bitsBuffer[start];
				num6 = (bitsBuffer[start + 3] << 8) | bitsBuffer[start + 2];
				num7 = (bitsBuffer[start + 5] << 8) | bitsBuffer[start + 4];
				num8 = (bitsBuffer[start + 7] << 8) | bitsBuffer[start + 6];
			}
			else
			{
				num5 = (bitsBuffer[start] << 8) | bitsBuffer[start + 1];
				num6 = (bitsBuffer[start + 2] << 8) | bitsBuffer[start + 3];
				num7 = (bitsBuffer[start + 4] << 8) | bitsBuffer[start + 5];
				num8 = (bitsBuffer[start + 6] << 8) | bitsBuffer[start + 7];
			}
			num = (num + num5) & 0xFFFF;
			num2 = (num2 + num6) & 0xFFFF;
			num3 = (num3 + num7) & 0xFFFF;
			num4 = (num4 + num8) & 0xFFFF;
			start += bytesPerPixel;
		}
		channel0 = num;
		channel1 = num2;
		channel2 = num3;
		channel3 = num4;
	}
}
