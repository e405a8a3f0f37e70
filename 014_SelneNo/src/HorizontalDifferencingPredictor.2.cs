/*
 * Undoes horizontal differencing for pixels of three 16-bit samples. Each stored sample is the
 * difference from the previous pixel's sample in the same row, so a running total per channel,
 * wrapped to 16 bits, recovers the value. The three totals live in fields so that several
 * WritePixels or CopyPixels calls can continue one row, and BeginRow resets them to 0.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class HorizontalDifferencingPredictor : BitPackedPixelWriter
{
	private readonly int bytesPerPixel;

	private readonly bool isLittleEndian;

	private int previousFirst;

	private int previousSecond;

	private int previousThird;

public HorizontalDifferencingPredictor(int bitsPerPixel, int width, int height, Rectangle bounds, TiffByteOrder byteOrder)
		: base(bitsPerPixel, width, height, bounds)
	{
		// This is the byte distance between pixels; only the first six bytes of each pixel are
		// read.
		bytesPerPixel = bitsPerPixel / 8;
		isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
	}

protected override void WritePixels(object destination, ref int index, byte[] source, int sourceOffset, int unused, int count)
	{
		long[] pixels = (long[])destination;
		int first = previousFirst;
		int second = previousSecond;
		int third = previousThird;
		int step = bytesPerPixel;
		bool littleEndian = isLittleEndian;
		for (int i = 0; i < count; i++)
		{
			int delta1;
			int delta2;
			int delta3;
			if (littleEndian)
			{
				delta1 = (source[sourceOffset + 1] << 8) | source[sourceOffset];
				delta2 = (source[sourceOffset + 3] << 8) | source[sourceOffset + 2];
				delta3 = (source[sourceOffset + 5] << 8) | source[sourceOffset + 4];
			}
			else
			{
				delta1 = (source[sourceOffset] << 8) | source[sourceOffset + 1];
				delta2 = (source[sourceOffset + 2] << 8) | source[sourceOffset + 3];
				delta3 = (source[sourceOffset + 4] << 8) | source[sourceOffset + 5];
			}
			// Addition binds before the mask, so each total wraps modulo 65536: 65530 plus 10
			// gives 4.
			first = first + delta1 & 0xFFFF;
			second = second + delta2 & 0xFFFF;
			third = third + delta3 & 0xFFFF;
			// Packs the three samples into bits 32–47, 16–31 and 0–15 and sets bits 48–63 to ones.
			long pixel = -281474976710656L | ((long)first << 32) | ((long)second << 16) | third;
			pixels[index++] = pixel;
			sourceOffset += step;
		}
		// Saving the totals lets the next call in the same row continue from the last pixel.
		previousFirst = first;
		previousSecond = second;
		previousThird = third;
	}

protected override void CopyPixels(byte[] source, int sourceOffset, int unused, int count)
	{
		// This decodes the same way as WritePixels but writes no output, so skipped pixels still
		// advance the running totals for the rest of the row.
		bool littleEndian = isLittleEndian;
		int first = previousFirst;
		int second = previousSecond;
		int third = previousThird;
		int step = bytesPerPixel;
		for (int i = 0; i < count; i++)
		{
			int delta1;
			int delta2;
			int delta3;
			if (littleEndian)
			{
				delta1 = (source[sourceOffset + 1] << 8) | source[sourceOffset];
				delta2 = (source[sourceOffset + 3] << 8) | source[sourceOffset + 2];
				delta3 = (source[sourceOffset + 5] << 8) | source[sourceOffset + 4];
			}
			else
			{
				delta1 = (source[sourceOffset] << 8) | source[sourceOffset + 1];
				delta2 = (source[sourceOffset + 2] << 8) | source[sourceOffset + 3];
				delta3 = (source[sourceOffset + 4] << 8) | source[sourceOffset + 5];
			}
			first = first + delta1 & 0xFFFF;
			second = second + delta2 & 0xFFFF;
			third = third + delta3 & 0xFFFF;
			sourceOffset += step;
		}
		previousFirst = first;
		previousSecond = second;
		previousThird = third;
	}

protected override void BeginRow()
	{
		previousFirst = 0;
		previousSecond = 0;
		previousThird = 0;
	}
}
