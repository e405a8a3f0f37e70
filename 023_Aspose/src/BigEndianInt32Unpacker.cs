/*
 * Reads count 32-bit samples into an int array, advancing the shared index and stepping offset by
 * BytesPerSample, which the constructor sets to bitsPerSample / 8.
 */
using System.Collections.Generic;

internal class BigEndianInt32Unpacker : PackedBitmapReader
{
	protected readonly int BytesPerSample;

	public BigEndianInt32Unpacker(int bitsPerSample, int width, int height, ImageRegion region) : base(bitsPerSample, width, height, region)
	{
		this.BytesPerSample = bitsPerSample / 8;
	}

	protected override void UnpackSamples(object samples, ref int index, IList<byte> bytes, int offset, int length, int count)
	{
		int[] values = (int[])samples;
		for (int i = 0; i < count; i++)
		{
			// Byte 3 becomes the top byte, followed by bytes 0, 1 and 2, so the bytes 01 02 03 04
			// give 0x04010203.
			int value = bytes[offset + 3] << 24 | bytes[offset] << 16 | bytes[offset + 1] << 8 | bytes[offset + 2];
			values[index++] = value;
			offset += this.BytesPerSample;
		}
	}
}
