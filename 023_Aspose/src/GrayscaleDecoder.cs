/*
 * Turns grayscale samples into opaque packed ARGB ints, reading 4-byte samples as floats and all
 * others as doubles. Each sample is copied into one reused scratch buffer and byte-reversed when
 * the stored order differs from the machine's. It is then converted with BitConverter, clamped to
 * 0..1, scaled to 0..255 and rounded. Unless keepIntensity is set, the value is also inverted.
 */
using System;
using System.Collections.Generic;

internal sealed class GrayscaleDecoder : PackedBitmapReader
{
	private readonly int sampleSize;
	private readonly byte[] sampleBuffer;
	private readonly bool swapBytes;
	private readonly bool keepIntensity;

	public GrayscaleDecoder(int dest, int destPixelFormat, int depth, ImageRegion colorModelEntry, ByteOrder bo, bool isFloatingPointType)
		: base(dest, destPixelFormat, depth, colorModelEntry)
	{
		// A depth of 32 gives 4 bytes and selects the float path; any other depth takes the double
		// path.
		sampleSize  = dest / 8;
		sampleBuffer   = new byte[sampleSize];
		swapBytes = NeedsByteSwap(bo);
		keepIntensity = isFloatingPointType;
	}

	protected override void UnpackSamples(object dest, ref int destOffset, IList<byte> source, int sourceOffset, int reserved1, int reserved2)
	{
		var intArray = (int[])dest;
		const int alpha = unchecked((int)0xFF000000);
		int color, i;
		if (sampleSize == 4)
		{
			// reserved2 is the sample count, and sample i starts at sourceOffset + i * sampleSize.
			for (i = 0; i < reserved2; i++)
			{
				var f = Clamp(ConvertSingle(source, sourceOffset + i * sampleSize));
				// Adding 0.5 rounds to nearest: 0.5 gives 128, or 127 once inverted.
				color = (int)(255.0f * f + 0.5f);
				if (!keepIntensity) color = 255 - color;
				// The same gray goes into red, green and blue, under a fully opaque alpha.
				intArray[destOffset++] = alpha | (color << 16) | (color << 8) | color;
			}
		}
		else
		{
			for (i = 0; i < reserved2; i++)
			{
				var f = Clamp(ConvertDouble(source, sourceOffset + i * sampleSize));
				color = (int)(255.0 * f + 0.5);
				if (!keepIntensity) color = 255 - color;
				intArray[destOffset++] = alpha | (color << 16) | (color << 8) | color;
			}
		}
	}

	private static float Clamp(float f)
	{
		if (f > 1.0f) return 1.0f;
		if (f < 0.0f) return 0.0f;
		return f;
	}

	private static double Clamp(double f)
	{
		if (f > 1.0) return 1.0;
		if (f < 0.0) return 0.0;
		return f;
	}

	private float ConvertSingle(IList<byte> source, int offset)
	{
		Convert(source, offset, this.sampleBuffer);
		if (swapBytes) Array.Reverse(this.sampleBuffer);
		return BitConverter.ToSingle(this.sampleBuffer, 0);
	}

	private double ConvertDouble(IList<byte> source, int offset)
	{
		Convert(source, offset, this.sampleBuffer);
		if (swapBytes) Array.Reverse(this.sampleBuffer);
		return BitConverter.ToDouble(this.sampleBuffer, 0);
	}

	private static void Convert(IList<byte> source, int offset, byte[] destination)
	{
		IntArrayChunker.B(source, offset, destination, 0, destination.Length);
	}

	private static bool NeedsByteSwap(ByteOrder bo)
	{
		var b = bo == ByteOrder.LittleEndian;
		// A swap is needed only when the declared order and the machine order disagree, such as
		// big-endian data on a little-endian machine.
		return !(BitConverter.IsLittleEndian == b);
	}
}
