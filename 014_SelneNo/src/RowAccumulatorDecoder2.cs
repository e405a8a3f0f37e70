/*
 * Decodes rows of four-channel 16-bit samples stored as differences: each sample is added to a
 * running per-channel sum modulo 65536, and BeginRow zeroes the sums at the start of a row.
 * WritePixels emits one packed long per pixel, with the fourth channel in bits 48-63 and the other
 * three scaled by 65535 divided by it. CopyPixels only advances the sums. Both read 8 bytes per
 * pixel but advance by bytesPerPixel.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class RowAccumulatorDecoder2 : BitPackedPixelWriter
{
	private readonly int bytesPerPixel;

	private readonly bool littleEndian;

	private int sumFirst;

	private int sumSecond;

	private int sumThird;

	private int sumAlpha;

	public RowAccumulatorDecoder2(int status, int capacity, int dataBytesPerChunk, Rectangle imageFrame, TiffByteOrder byteOrder)
		: base(status, capacity, dataBytesPerChunk, imageFrame)
	{
		// status / 8 is the per-pixel stride in bytes; e.g. 64 gives 8.
		bytesPerPixel = status / 8;
		littleEndian = byteOrder == TiffByteOrder.LittleEndian;
	}

	protected override void WritePixels(object dest, ref int destos, byte[] src, int srcos, int increment, int srcEnd)
	{
		long[] array = (long[])dest;
		int num = sumFirst;
		int num2 = sumSecond;
		int num3 = sumThird;
		int num4 = sumAlpha;
		bool flag = littleEndian;
		for (int i = 0; i < srcEnd; i++)
		{
			int num5;
			int num6;
			int num7;
			int num8;
			if (flag)
			{
				// Little-endian puts the low byte first, big-endian the high byte.
				num5 = (src[srcos + 1] << 8) | src[srcos];
				num6 = (src[srcos + 3] << 8) | src[srcos + 2];
				num7 = (src[srcos + 5] << 8) | src[srcos + 4];
				num8 = (src[srcos + 7] << 8) | src[srcos + 6];
			}
			else
			{
				num5 = (src[srcos] << 8) | src[srcos + 1];
				num6 = (src[srcos + 2] << 8) | src[srcos + 3];
				num7 = (src[srcos + 4] << 8) | src[srcos + 5];
				num8 = (src[srcos + 6] << 8) | src[srcos + 7];
			}
			num = (num + num5) & 0xFFFF;
			num2 = (num2 + num6) & 0xFFFF;
			num3 = (num3 + num7) & 0xFFFF;
			num4 = (num4 + num8) & 0xFFFF;
			int num9;
			int num10;
			int num11;
			// E.g. a sum of 16384 with fourth channel 32768 gives 16384 * 65535 / 32768 + 0.5 =
			// 32768. Results above 65535 are capped, and a zero fourth channel leaves the sums as
			// they are.
			if (num4 != 0)
			{
				float num12 = 65535f / (float)num4;
				num9 = (int)((float)num * num12 + 0.5);
				num10 = (int)((float)num2 * num12 + 0.5);
				num11 = (int)((float)num3 * num12 + 0.5);
				if (num9 > 65535)
				{
					num9 = 65535;
				}
				if (num10 > 65535)
				{
					num10 = 65535;
				}
				if (num11 > 65535)
				{
					num11 = 65535;
				}
			}
			else
			{
				num9 = num;
				num10 = num2;
				num11 = num3;
			}
			// The fourth channel lands in the top 16 bits, so values of 32768 and up give a
			// negative long.
			long num13 = (long)num4 << 48;
			num13 |= (long)num9 << 32;
			num13 |= (long)num10 << 16;
			num13 |= num11;
			array[destos++] = num13;
			srcos += bytesPerPixel;
		}
		sumFirst = num;
		sumSecond = num2;
		sumThird = num3;
		sumAlpha = num4;
	}

	protected override void CopyPixels(byte[] bytes, int xpos, int min, int max)
	{
		bool flag = littleEndian;
		int num = sumFirst;
		int num2 = sumSecond;
		int num3 = sumThird;
		int num4 = sumAlpha;
		for (int i = 0; i < max; i++)
		{
			short num5;
			short num6;
			short num7;
			short num8;
			if (flag)
			{
				// The cast to short sign-extends, but masking with 0xFFFF keeps the same
				// modulo-65536 sum as WritePixels.
				num5 = (short)((bytes[xpos + 1] << 8) | bytes[xpos]);
				num6 = (short)((bytes[xpos + 3] << 8) | bytes[xpos + 2]);
				num7 = (short)((bytes[xpos + 5] << 8) | bytes[xpos + 4]);
				num8 = (short)((bytes[xpos + 7] << 8) | bytes[xpos + 6]);
			}
			else
			{
				num5 = (short)((bytes[xpos] << 8) | bytes[xpos + 1]);
				num6 = (short)((bytes[xpos + 2] << 8) | bytes[xpos + 3]);
				num7 = (short)((bytes[xpos + 4] << 8) | bytes[xpos + 5]);
				num8 = (short)((bytes[xpos + 6] << 8) | bytes[xpos + 7]);
			}
			num = (num + num5) & 0xFFFF;
			num2 = (num2 + num6) & 0xFFFF;
			num3 = (num3 + num7) & 0xFFFF;
			num4 = (num4 + num8) & 0xFFFF;
			xpos += bytesPerPixel;
		}
		sumFirst = num;
		sumSecond = num2;
		sumThird = num3;
		sumAlpha = num4;
	}

	protected override void BeginRow()
	{
		sumAlpha = 0;
		sumFirst = 0;
		sumSecond = 0;
		sumThird = 0;
	}
}
