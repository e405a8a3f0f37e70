/// <summary>
/// Expands two-byte little-endian pixels into three bytes, blue, green, red, scaling each field to
/// 0..255 with rounding; the two methods differ only in the field layout they read.
/// </summary>
internal sealed class Rgb16Unpacker : Rgb16ConverterBase
{
	/// <summary>
	/// Reads three 5-bit fields: red at bits 10 to 14, green at bits 5 to 9 and blue at bits 0 to
	/// 4, so bit 15 is ignored.
	/// </summary>
	protected override void UnpackRgb565(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int outputIndex = 0;
		int packed = 0;
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + ckbn * i;
			outputIndex = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				int byteOffset = j * 2;
				packed = source[rowStart + byteOffset] | (source[rowStart + byteOffset + 1] << 8);
				// A full field of 31 gives 255.5, stored as 255.
				byte red = (byte)(8.2258064516129039 * (double)((packed & 0x7C00) >> 10) + 0.5);
				byte green = (byte)(8.2258064516129039 * (double)((packed & 0x3E0) >> 5) + 0.5);
				byte blue = (byte)(8.2258064516129039 * (double)(packed & 0x1F) + 0.5);
				destination[outputIndex++] = blue;
				destination[outputIndex++] = green;
				destination[outputIndex++] = red;
			}
		}
	}

	/// <summary>
	/// Reads a 5-bit red at bits 11 to 15, a 6-bit green at bits 5 to 10 and a 5-bit blue at bits 0
	/// to 4.
	/// </summary>
	protected override void UnpackRgb555(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int outputIndex = 0;
		int packed = 0;
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + ckbn * i;
			outputIndex = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				int byteOffset = j * 2;
				packed = source[rowStart + byteOffset] | (source[rowStart + byteOffset + 1] << 8);
				byte red = (byte)(8.2258064516129039 * (double)((packed & 0xF800) >> 11) + 0.5);
				// The 6-bit green uses a smaller factor, so a full field of 63 also reaches 255.
				byte green = (byte)(4.0476190476190474 * (double)((packed & 0x7E0) >> 5) + 0.5);
				byte blue = (byte)(8.2258064516129039 * (double)(packed & 0x1F) + 0.5);
				destination[outputIndex++] = blue;
				destination[outputIndex++] = green;
				destination[outputIndex++] = red;
			}
		}
	}
}
