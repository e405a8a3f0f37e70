/*
 * Widens each byte of source, from sourceOffset to the end of the array, into a four-byte float
 * with the same numeric value, written one after another from destinationOffset.
 */
using System;

internal sealed class ByteToFloatConverter : FloatConverterBase
{
	public ByteToFloatConverter()
	{
	}

	protected override void ConvertToFloat(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int dst = destinationOffset;
		int src = sourceOffset;
		while (src < source.Length)
		{
			Buffer.BlockCopy(BitConverter.GetBytes((float)source[src]), 0, destination, dst, 4);
			dst += 4;
			src++;
		}
	}
}
