/// <summary>
/// Expands 16-bit little-endian pixels into 4 bytes each: the low field, the middle field, the high
/// field, then 255 as alpha. TransformStandard reads a 5-5-5 layout and ignores the top bit;
/// TransformRgb565 reads a 5-6-5 layout. Source rows advance by the inherited rowStride,
/// destination rows by destinationStride.
/// </summary>
internal sealed class Rgb16Decoder : PixelTransformBase
{
	protected override void TransformStandard(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + rowStride * i;
			int num = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				int num2 = j * 2;
				int num3 = source[rowStart + num2] | (source[rowStart + num2 + 1] << 8);
				// 8.2258... is 255 / 31 and the added 0.5 rounds, so 31 maps to 255 and 16 maps to
				// 132.
				byte b = (byte)(8.225806451612904 * ((num3 & 0x7C00) >> 10) + 0.5);
				byte b2 = (byte)(8.225806451612904 * ((num3 & 0x3E0) >> 5) + 0.5);
				byte b3 = (byte)(8.225806451612904 * (num3 & 0x1F) + 0.5);
				destination[num++] = b3;
				destination[num++] = b2;
				destination[num++] = b;
				destination[num++] = byte.MaxValue;
			}
		}
	}

	protected override void TransformRgb565(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + rowStride * i;
			int num = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				int num2 = j * 2;
				int num3 = source[rowStart + num2] | (source[rowStart + num2 + 1] << 8);
				byte b = (byte)(8.225806451612904 * ((num3 & 0xF800) >> 11) + 0.5);
				// The 6-bit field uses 255 / 63, so 63 maps to 255.
				byte b2 = (byte)(4.0476190476190474 * ((num3 & 0x7E0) >> 5) + 0.5);
				byte b3 = (byte)(8.225806451612904 * (num3 & 0x1F) + 0.5);
				destination[num++] = b3;
				destination[num++] = b2;
				destination[num++] = b;
				destination[num++] = byte.MaxValue;
			}
		}
	}
}
