/*
 * Unpacks packed palette-indexed rows by table lookup: OnInitialized derives the per-depth
 * constants, and UnpackRow builds the table through the subclass's BuildPaletteTable on its first
 * call. The table is indexed by source byte value, and each entry holds the converted bytes for
 * every pixel packed in that byte, rowBytes2 bytes per pixel.
 */
using System;
using SelneNo;

abstract internal class PaletteBuilderBase : PixelConverter2
{
	protected int rowBytes2;

	protected int pixelsPerRow;

	protected int pixelsPerByte;

	protected int pixelMask;

	private byte[][] paletteTable;

	protected abstract byte[][] BuildPaletteTable(int[] argb32Entries);

	protected PaletteBuilderBase()
	{
	}

	protected override void OnInitialized()
	{
		if (this.dcim == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522897631));
		}
		// E.g. 4 bits per pixel gives 16 levels, mask 15 and 2 pixels per byte.
		int levels = (int)System.Math.Pow(2.0, (double)this.targetBitsPerPixel);
		this.pixelMask = levels - 1;
		this.pixelsPerByte = 8 / this.targetBitsPerPixel;
		this.pixelsPerRow = this.dcic / this.targetBitsPerPixel;
		this.rowBytes2 = this.dcic / 8;
	}

	protected override void UnpackRow(byte[] source, int sourceOffset, int startBit, int pixelCount, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
	{
		if (this.paletteTable == null)
		{
			int[] argb32Entries = PixelConverter2.ExpandPalette(this.dcim, this.targetBitsPerPixel).Argb32Entries;
			this.paletteTable = this.BuildPaletteTable(argb32Entries);
		}
		for (int row = 0; row < rowCount; row++)
		{
			int endBit = startBit + pixelCount * this.targetBitsPerPixel;
			int lastByte = (endBit - 1) / 8;
			int firstByte = startBit / 8;
			int byteCount = lastByte - firstByte + 1;
			int bit = startBit;
			// A start bit inside a byte skips the earlier pixels of the first entry; e.g. 4 bits
			// per pixel, startBit 4 and 3 pixels span two bytes, copying 1 pixel and then 2.
			int entryOffset = startBit % 8 / this.targetBitsPerPixel * this.rowBytes2;
			int written = 0;
			for (int k = 0; k < byteCount; k++)
			{
				byte[] entry = this.paletteTable[(int)source[k + this.dcig * row + sourceOffset]];
				int pixels = (System.Math.Min((bit + 8) / 8 * 8, endBit) - bit) / this.targetBitsPerPixel;
				int count = pixels * this.rowBytes2;
				System.Buffer.BlockCopy(entry, entryOffset, destination, destinationOffset + written, count);
				bit += pixels * this.targetBitsPerPixel;
				entryOffset = 0;
				written += count;
			}
			destinationOffset += destinationStride;
		}
	}

}
