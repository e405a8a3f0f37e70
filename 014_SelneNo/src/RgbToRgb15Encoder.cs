/// <summary>
/// Packs three-byte red, green, blue pixels into 15-bit values, blue in the low 5 bits and red in
/// the high 5, each rounded down from 0..255, and writes each value low byte first.
/// </summary>
internal sealed class RgbToRgb15Encoder : RowConverterBase
{
	protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + ckbn * i;
			int outputIndex = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				int inputIndex = j * 3 + rowStart;
				byte red = source[inputIndex++];
				byte green = source[inputIndex++];
				byte blue = source[inputIndex];
				// Example: gray 128 gives 16 in each field, packed as 0x4210 and written 0x10 then
				// 0x42.
				int packed = (31 & (int)((double)blue / 8.2258064516129039 + 0.5)) | ((31 & (int)((double)green / 8.2258064516129039 + 0.5)) << 5) | ((31 & (int)((double)red / 8.2258064516129039 + 0.5)) << 10);
				destination[outputIndex++] = (byte)packed;
				destination[outputIndex++] = (byte)((packed & 65280) >> 8);
			}
		}
	}
}
