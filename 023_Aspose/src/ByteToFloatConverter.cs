/*
 * Converts each byte from sourceOffset to the end of the source array into a float. The four bytes
 * of each float are written one after another from destinationOffset, in the platform's byte
 * order.
 */
using System;

internal sealed class ByteToFloatConverter : PixelConverter4
{
	public ByteToFloatConverter()
	{
	}

	protected override void ConvertBytesToFloat(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int num = destinationOffset;
		checked
		{
			for (int i = sourceOffset; i < source.Length; i++)
			{
				byte[] bytes = BitConverter.GetBytes(Convert.ToSingle(source[i]));
				Buffer.BlockCopy(bytes, 0, destination, num, 4);
				num += 4;
			}
		}
	}
}
