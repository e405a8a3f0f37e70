/// <summary>
/// Expands 16-bit little-endian pixels into red, green and blue bytes. The standard path reads
/// 5-5-5 fields and ignores the top bit; the RGB565 path reads 5-6-5 fields. Source rows start
/// rowStride bytes apart, and destination rows start destinationStride apart from
/// destinationOffset.
/// </summary>
internal sealed class Rgb16Unpacker : PixelTransformBase 
{
	
	public Rgb16Unpacker()
	{
	}
	
	protected override void TransformStandard(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		
		{
			int target;
			int row = 0;
			for (; row < height; row++)
			{
				int byteOffset;
				int column;
				int pixel;
				int rowStart = sourceOffset + rowStride * row;
				target = row * destinationStride + destinationOffset;
				byteOffset = 0;
				for (column = 0; column < width; column++)
				{
					// Low byte first.
					pixel = source[rowStart + byteOffset] | source[rowStart + byteOffset + 1] << 8;
					// 8.2258… is 255/31, and adding 0.5 rounds, so 31 maps to 255 and 16 maps to
					// 132.
					byte red = (byte) (8.225806451612904 * ((pixel & 31744) >> 10) + 0.5);
					byte green = (byte) (8.225806451612904 * ((pixel & 992) >> 5) + 0.5);
					byte blue = (byte) (8.225806451612904 * (pixel & 31) + 0.5);
					destination[target++] = red;
					destination[target++] = green;
					destination[target++] = blue;
					byteOffset += 2;
				}
			}
		}
	}
	
	protected override void TransformRgb565(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		
		{
			int target;
			int row = 0;
			for (; row < height; row++)
			{
				int byteOffset;
				int column;
				int pixel;
				int rowStart = sourceOffset + rowStride * row;
				target = row * destinationStride + destinationOffset;
				byteOffset = 0;
				for (column = 0; column < width; column++)
				{
					pixel = source[rowStart + byteOffset] | source[rowStart + byteOffset + 1] << 8;
					byte red = (byte) (8.225806451612904 * ((pixel & 63488) >> 11) + 0.5);
					// The six-bit green uses 255/63, so 63 maps to 255 and 32 maps to 130.
					byte green = (byte) (4.0476190476190474 * ((pixel & 2016) >> 5) + 0.5);
					byte blue = (byte) (8.225806451612904 * (pixel & 31) + 0.5);
					destination[target++] = red;
					destination[target++] = green;
					destination[target++] = blue;
					byteOffset += 2;
				}
			}
		}
	}
}
