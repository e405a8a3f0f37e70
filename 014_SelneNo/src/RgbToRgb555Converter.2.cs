/// <summary>
/// Packs 3-byte pixels into 16-bit values written low byte first. Each byte is divided by 255/31
/// and rounded, so 255 becomes 31 and 128 becomes 16. The third byte lands in bits 0-4, the second
/// in bits 5-9 and the first in bits 10-14.
/// </summary>
internal sealed class RgbToRgb555Converter : PixelRowConverterBase
{
	protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + SourceStride * i;
			int destIndex = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				int sourceIndex = j * 3 + rowStart;
				byte first = source[sourceIndex++];
				byte second = source[sourceIndex++];
				byte third = source[sourceIndex];
				int packed = (byte)((double)third / 8.225806451612904 + 0.5) | ((byte)((double)second / 8.225806451612904 + 0.5) << 5) | ((byte)((double)first / 8.225806451612904 + 0.5) << 10);
				destination[destIndex++] = (byte)packed;
				destination[destIndex++] = (byte)((uint)(packed & 0xFF00) >> 8);
			}
		}
	}
}
