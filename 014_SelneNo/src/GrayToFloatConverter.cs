/*
 * Converts three-byte pixels, read as blue, green, red, into one float luma per pixel, written as
 * four raw bytes.
 */
using System;
internal sealed class GrayToFloatConverter : RowConverterBase
{
	protected sealed override void ConvertRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destIndex;
		for (var row = 0; row < rows; row++)
		{
			var rowStart = sourceOffset + this.SourceStride * row;
			var destRowStart = row * destinationStride + destinationOffset;
			destIndex = destRowStart;
			var srcIndex = rowStart;
			for (var x = 0; x < width; x++)
			{
				var blue = source[srcIndex++];
				var green = source[srcIndex++];
				var red = source[srcIndex++];
				// BitConverter uses the machine's byte order. The value is not normalized, so
				// white comes out near 255.0 rather than 1.0.
				var bytes = BitConverter.GetBytes(0.2126f * red + 0.7152f * green + 0.0722f * blue);
				Buffer.BlockCopy(bytes, 0, destination, destIndex, bytes.Length);
				destIndex += bytes.Length;
			}
		}
	}
}
