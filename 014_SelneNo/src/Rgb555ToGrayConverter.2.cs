/// <summary>
/// Turns 16-bit 5-5-5 pixels, stored low byte first, into pairs of a gray byte and an opaque alpha
/// byte.
/// </summary>
internal sealed class Rgb555ToGrayConverter : RowConverterBase
{
	protected sealed override void ConvertRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (var row = 0; row < rows; row++)
		{
			int destIndex;
			var rowStart = sourceOffset + this.SourceStride * row;
			destIndex = row * destinationStride + destinationOffset;
			int x, packed;
			var byteOffset = 0;
			for (x = 0; x < width; x++)
			{
				// With the low byte first, bytes 0x1F and 0x7C form 0x7C1F.
				packed = source[rowStart + byteOffset] | (source[rowStart + byteOffset + 1] << 8);
				// Each 5-bit channel is scaled by 8.2258… and rounded, so 31 becomes 255 and 16
				// becomes 132.
				var red = (byte)(8.225806451612904D * ((packed & 31744) >> 10) + 0.5D);
				var green = (byte)(8.225806451612904D * ((packed & 992) >> 5) + 0.5D);
				var blue = (byte)(8.225806451612904D * (packed & 31) + 0.5D);
				// The luma uses the 0.2126, 0.7152 and 0.0722 weights and is truncated to a byte.
				destination[destIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
				destination[destIndex++] = byte.MaxValue;
				byteOffset += 2;
			}
		}
	}
}
