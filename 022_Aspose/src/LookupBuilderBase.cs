/*
 * Expands packed indexed pixels through a table from the subclass's BuildPalette, where each
 * possible source byte maps to the output bytes of every pixel packed in it. InitializeFormat
 * derives the packing constants, and ConvertRow builds the table on first use, then copies slices
 * of it into each destination row.
 */
using System;

internal abstract class LookupBuilderBase : PixelConverterBase
{
	protected int bytesPerRow;

	protected int pixelsPerRow;

	protected int pixelsPerByte;

	protected int pixelMask;

	private byte[][] lookupTable;

	protected abstract byte[][] BuildPalette(int[] colors);

	protected override void InitializeFormat()
	{
		if (sourcePalette == null)
		{
			throw new ArgumentNullException(nameof(sourcePalette));
		}
		// With targetBitsPerPixel 4 and bitsPerPixel 32: pixelMask 15, pixelsPerByte 2,
		// pixelsPerRow 8, bytesPerRow 4.
		int num = (int)Math.Pow(2.0, (double)targetBitsPerPixel);
		pixelMask = num - 1;
		pixelsPerByte = 8 / targetBitsPerPixel;
		pixelsPerRow = bitsPerPixel / targetBitsPerPixel;
		bytesPerRow = bitsPerPixel / 8;
	}

	protected override void ConvertRow(byte[] source, int srcIndex, int bitOffset, int width, int height, byte[] destination, int destIndex, int destStride)
	{
		if (lookupTable == null)
		{
			int[] argb32Entries = PixelConverterBase.ExpandPalette(sourcePalette, targetBitsPerPixel).Argb32Entries;
			lookupTable = BuildPalette(argb32Entries);
		}
		int row;
		for (row = 0; row < height; row++)
		{
			int endBit = bitOffset + width * targetBitsPerPixel;
			int lastByte = (endBit - 1) / 8;
			int firstByte = bitOffset / 8;
			int byteCount = lastByte - firstByte + 1;
			int bitPosition = bitOffset;
			// Example with 4-bit source pixels, 4 output bytes each, bitOffset 4 and width 3:
			// endBit is 16, so two source bytes are read. The first copy starts at entry offset 4
			// and takes one pixel, and the second takes two from offset 0.
			int entryOffset = bitOffset % 8 / targetBitsPerPixel * bytesPerRow;
			int written = 0;
			int i = 0;
			while (i < byteCount)
			{
				byte[] entry = lookupTable[(uint)source[i + rowStride * row + srcIndex]];
				int boundary = (bitPosition + 8) / 8 * 8;
				boundary = Math.Min(boundary, endBit);
				int pixels = (boundary - bitPosition) / targetBitsPerPixel;
				int length = pixels * bytesPerRow;
				Buffer.BlockCopy(entry, entryOffset, destination, destIndex + written, length);
				bitPosition += pixels * targetBitsPerPixel;
				entryOffset = 0;
				written += length;
				i++;
			}
			destIndex += destStride;
		}
	}
}
