using System;
using System.Runtime.CompilerServices;

namespace SelneNo;

internal sealed class ByteToFloatConverter : PixelRowConverter3
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destinationIndex = 0;
		// Converts the whole source array and ignores offsets and strides. Each byte becomes a
		// 4-byte float, so the destination needs four times the source length.
		for (int i = 0; i < source.Length; i++)
		{
			Buffer.BlockCopy(BitConverter.GetBytes((float)source[i]), 0, destination, destinationIndex, 4);
			destinationIndex += 4;
		}
	}
}
