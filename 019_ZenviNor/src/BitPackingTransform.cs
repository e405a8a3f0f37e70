/*
 * Packs palette-index pixel values of BitsPerPixel bits into bytes. OnConfigured runs once
 * configuration is set and derives the mask, values per byte, row sizes and unused bits from
 * BitsPerPixel and SampleBits. TransformCore then works out the bit shift for the current position
 * and hands each block to the subclass's TransformBlock.
 */
using System;

internal abstract class BitPackingTransform : PixelRowWriter
{
	protected int valueMask;

	protected ColorPaletteAdapter packer;

	protected int unusedBits;

	protected int rowSize;

	protected int rowBytes;

	protected int valuesPerByte;

	protected abstract void TransformBlock(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int count, int shift);

	protected override void OnConfigured()
	{
		// A palette is required for depths of 8 bits or less.
		if (BitsPerPixel <= 8 && Palette == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923323886));
		}
		packer = new ColorPaletteAdapter(Palette);
		// Example with BitsPerPixel 4: levels is 16, valueMask is 15, valuesPerByte is 2 and
		// unusedBits is 4.
		int levels = (int)Math.Pow(2.0, BitsPerPixel);
		valueMask = levels - 1;
		valuesPerByte = 8 / BitsPerPixel;
		rowSize = SampleBits / BitsPerPixel;
		rowBytes = SampleBits / 8;
		unusedBits = 8 - BitsPerPixel;
	}

	protected override void TransformCore(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int count)
	{
		// The first value of a byte goes in the high bits. At 4 bits per pixel, slot 0
		// (position/SampleBits % 2 == 0) gives (2-0-1)*4 = 4, and slot 1 gives 0.
		int shift = (valuesPerByte - position / SampleBits % valuesPerByte - 1) * BitsPerPixel;
		TransformBlock(source, sourceOffset, position, width, height, destination, destinationOffset, count, shift);
	}
}
