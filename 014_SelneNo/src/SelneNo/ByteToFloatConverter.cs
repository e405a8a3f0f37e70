using System;
using System.Runtime.CompilerServices;

namespace SelneNo;

internal sealed class ByteToFloatConverter : PixelRowConverter3
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destinationIndex = destinationOffset;
		// Converts the source from sourceOffset to its end and ignores strides. Each byte becomes
		// a 4-byte float, written from destinationOffset.
		for (int i = sourceOffset; i < source.Length; i++)
		{
			Buffer.BlockCopy(BitConverter.GetBytes((float)source[i]), 0, destination, destinationIndex, 4);
			destinationIndex += 4;
		}
	}
}
