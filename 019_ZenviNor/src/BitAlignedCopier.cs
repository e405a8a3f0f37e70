/*
 * Copies rows of packed pixels from source into destination unchanged. It uses one block copy when
 * the layout allows it and otherwise one copy per row.
 */
using System;

internal sealed partial class BitAlignedCopier : PixelConverterBase
{
	public BitAlignedCopier()
	{
	}

	protected override void InitializeFlags()
	{
		this.bqhr = (ctpr == ctpw);
	}

	protected override void CopyRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		// lastByte is the index of the byte holding the row's last bit. For example, bitOffset 0,
		// width 10 and ctpz 4 give (0 + 40 - 1) / 8 = 4, so rowLength is 5.
		int lastByte = (bitOffset + width * ctpz - 1) / 8;
		int firstByte = bitOffset / 8;
		// The single copy of destinationStride * height bytes needs bqhr, at least two rows, a
		// start in byte 0 and lastByte equal to ctpx.
		bool wholeBlock = this.bqhr && height > 1 && firstByte == 0 && lastByte == this.ctpx;
		bool copyAtOnce = wholeBlock;
		if (copyAtOnce)
		{
			Buffer.BlockCopy(source, sourceOffset, destination, destinationOffset, destinationStride * height);
		}
		else
		{
			int rowLength = lastByte - firstByte + 1;
			int src = sourceOffset;
			for (int row = 0; row < height; row++)
			{
				Buffer.BlockCopy(source, src, destination, row * destinationStride + destinationOffset, rowLength);
				src += ctpw;
			}
		}
	}
}
