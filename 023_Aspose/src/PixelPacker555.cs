/// <summary>
/// Packs three-byte pixels into two-byte 15-bit values, low byte first, with five bits per channel.
/// Each channel is divided by 255/31 and rounded, so 255 gives 31 and 128 gives 16. The first
/// source byte fills the low five bits. Rows advance by RowBytes in the source and by
/// destinationStride in the destination.
/// </summary>
internal sealed class PixelPacker555 : BitPackedCodecBase
{
	protected override void ProcessBlock(byte[] source, int sourceOffset, int startColumn, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + RowBytes * i;
			int target = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				int position = j * 3 + rowStart;
				byte first = source[position++];
				byte second = source[position++];
				byte third = source[position];
				int value = 0x1F & (int)(first / 8.225806451612904 + 0.5) | ((0x1F & (int)(second / 8.225806451612904 + 0.5)) << 5) | ((0x1F & (int)(third / 8.225806451612904 + 0.5)) << 10);
				destination[target++] = (byte)value;
				destination[target++] = (byte)((value & 0xFF00) >> 8);
			}
		}
	}
}
