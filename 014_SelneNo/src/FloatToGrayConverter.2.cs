/// <summary>
/// Reads each 4-byte float as the luma value, truncated to a byte, and adds neutral chroma bytes of
/// 128. It covers the whole source array, ignoring the offset arguments.
/// </summary>
internal sealed class FloatToGrayConverter : RowConverterBase
{
	protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int outputIndex = 0;
		for (int i = 0; i < source.Length; i += 4)
		{
			destination[outputIndex] = (byte)System.BitConverter.ToSingle(source, i);
			destination[outputIndex + 1] = 128;
			destination[outputIndex + 2] = 128;
			outputIndex += 3;
		}
	}
}
