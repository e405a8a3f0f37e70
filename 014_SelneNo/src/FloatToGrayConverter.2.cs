/// <summary>
/// Reads each 4-byte float as the luma value, truncated to a byte, and adds neutral chroma bytes of
/// 128. It reads width floats of each of the height rows, from sourceOffset and ckbn bytes apart.
/// </summary>
internal sealed class FloatToGrayConverter : RowConverterBase
{
	protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int row = 0; row < height; row++)
		{
			int i = sourceOffset + ckbn * row;
			int outputIndex = row * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++, i += 4)
			{
				destination[outputIndex] = (byte)System.BitConverter.ToSingle(source, i);
				destination[outputIndex + 1] = 128;
				destination[outputIndex + 2] = 128;
				outputIndex += 3;
			}
		}
	}
}
