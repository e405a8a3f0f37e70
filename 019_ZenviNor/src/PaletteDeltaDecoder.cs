/*
 * Turns delta-coded 16-bit samples into colour-table entries: each sample is added to a running
 * ushort sum, and that sum indexes colorTable. The sum carries across calls and is reset to 0 at
 * each row start.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class PaletteDeltaDecoder : RasterBitWriter
{
	private readonly uint bitsPerSample;

	private readonly int[] colorTable;

	private ushort accumulator;

	public PaletteDeltaDecoder(int samplesPerPixel, uint bitsPerSample, int predictor, int stripSize, int[] tl16, Rectangle regionBounds) : base(samplesPerPixel, predictor, stripSize, regionBounds)
	{
		this.bitsPerSample = bitsPerSample;
		colorTable = tl16;
	}

	protected override void WritePixels(object stripBytes, ref int stripOffset, IList<byte> source, int sourceIndex, int inc, int count)
	{
		int[] destination = (int[])stripBytes;
		int[] table = colorTable;
		ushort value = accumulator;
		for (int i = 0; i < count; i++)
		{
			// With bitsPerSample equal to 1, the single byte becomes the high byte; otherwise two
			// bytes are read low byte first. The sum wraps, so 65535 plus 2 gives 1.
			value = (bitsPerSample != 1) ? ((ushort)(value + (source[sourceIndex] | (source[sourceIndex + 1] << 8)))) : ((ushort)(value + (source[sourceIndex] << 8)));
			destination[stripOffset++] = table[value];
			sourceIndex += 2;
		}
		accumulator = value;
	}

	protected override void OnRowStart()
	{
		accumulator = 0;
	}

	protected override void OnSegmentWrite(IList<byte> buffer, int offset, int inc, int count)
	{
		// Advances the sum without writing any pixels, so later pixels in the row still decode
		// from the correct total.
		ushort value = accumulator;
		for (int i = 0; i < count; i++)
		{
			value = (bitsPerSample != 1) ? ((ushort)(value + (buffer[offset] | (buffer[offset + 1] << 8)))) : ((ushort)(value + (buffer[offset] << 8)));
			offset += 2;
		}
		accumulator = value;
	}
}
