/*
 * Decodes CMYK-plus-alpha samples stored as per-channel byte deltas. BeginRow zeroes the running
 * sums, and EmitRun adds each pixel's deltas to them and writes a packed ARGB int. EmitRowBytes
 * advances the same sums without writing anything, so later runs in the row stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;

internal sealed class CmykRowDecoder : PackedBitReader
{
	/// <summary>
	/// Stride between pixels, e.g. 40 bits per pixel gives 5; the five channel bytes are read from
	/// the start of each stride.
	/// </summary>
	private readonly int bytesPerPixel;
	private byte lastCyan;
	private byte lastMagenta;
	private byte lastYellow;
	private byte lastBlack;
	private byte lastAlpha;
	private MemoryStream stream;

	public CmykRowDecoder(MemoryStream stream, int bitsPerPixel, int width, int height, Rectangle bounds) : base(bitsPerPixel, width, height, bounds)
	{
		this.stream = stream;
		bytesPerPixel = bitsPerPixel / 8;
	}

	protected override void EmitRun(object target, ref int index, IList<byte> data, int offset, int row, int count)
	{
		int[] pixels = (int[])target;
		int cyan = lastCyan;
		int magenta = lastMagenta;
		int yellow = lastYellow;
		int black = lastBlack;
		int alpha = lastAlpha;
		// A non-null stream makes every call throw before any pixel is written.
		if (stream != null)
		{
			throw new NotSupportedException(StringTable.DecodeString(2109695833));
		}
		for (int i = 0; i < count; i++)
		{
			// The byte cast wraps the sum, e.g. a previous value of 250 plus a delta of 10 gives
			// 4.
			cyan = (byte)(data[offset] + cyan);
			magenta = (byte)(data[offset + 1] + magenta);
			yellow = (byte)(data[offset + 2] + yellow);
			black = (byte)(data[offset + 3] + black);
			alpha = (byte)(data[offset + 4] + alpha);
			// Example: cyan 100 and black 51 give red 155*204/255 = 124.
			int red = (255 - cyan) * (255 - black) / 255;
			int green = (255 - magenta) * (255 - black) / 255;
			int blue = (255 - yellow) * (255 - black) / 255;
			pixels[index++] = alpha << 24 | red << 16 | green << 8 | blue;
			offset += bytesPerPixel;
		}
		// Saving the sums lets the next run in the same row continue from this one.
		lastCyan = (byte)cyan;
		lastMagenta = (byte)magenta;
		lastYellow = (byte)yellow;
		lastBlack = (byte)black;
		lastAlpha = (byte)alpha;
	}

	protected override void BeginRow()
	{
		lastCyan = 0;
		lastMagenta = 0;
		lastYellow = 0;
		lastBlack = 0;
		lastAlpha = 0;
	}

	protected override void EmitRowBytes(IList<byte> data, int offset, int row, int count)
	{
		int cyan = lastCyan;
		int magenta = lastMagenta;
		int yellow = lastYellow;
		int black = lastBlack;
		int alpha = lastAlpha;
		for (int i = 0; i < count; i++)
		{
			cyan = (byte)(data[offset] + cyan);
			magenta = (byte)(data[offset + 1] + magenta);
			yellow = (byte)(data[offset + 2] + yellow);
			black = (byte)(data[offset + 3] + black);
			alpha = (byte)(data[offset + 4] + alpha);
			offset += bytesPerPixel;
		}
		lastCyan = (byte)cyan;
		lastMagenta = (byte)magenta;
		lastYellow = (byte)yellow;
		lastBlack = (byte)black;
		lastAlpha = (byte)alpha;
	}
}
