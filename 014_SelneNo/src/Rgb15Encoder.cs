/// <summary>
/// Packs the first three bytes of each four-byte pixel into 5-bit fields, blue low and red high,
/// and writes each 15-bit value low byte first.
/// </summary>
internal sealed class Rgb15Encoder : RowConverterBase
{
	protected override void EncodeRgb15(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + ckbn * i;
			int outputIndex = destinationOffset + destinationStride * i;
			for (int j = 0; j < width; j++)
			{
				int inputIndex = j * 4 + rowStart;
				byte red = source[inputIndex++];
				byte green = source[inputIndex++];
				byte blue = source[inputIndex++];
				// Division with rounding: 255 gives 31.5, kept as 31, so pure red is written as
				// 0x00 then 0x7C.
				int packed = (31 & (int)((double)blue / 8.2258064516129039 + 0.5)) | ((31 & (int)((double)green / 8.2258064516129039 + 0.5)) << 5) | ((31 & (int)((double)red / 8.2258064516129039 + 0.5)) << 10);
				destination[outputIndex++] = (byte)packed;
				destination[outputIndex++] = (byte)((packed & 65280) >> 8);
			}
		}
	}
}
