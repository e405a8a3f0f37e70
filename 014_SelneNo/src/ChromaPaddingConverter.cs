/// <summary>
/// Reads each row from the source offset and row stride, writes it at the destination offset and
/// stride, and pairs each byte with two neutral chroma bytes of 128.
/// </summary>
internal sealed class ChromaPaddingConverter : RowConverterBase
{
	protected override void PadChroma(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int row = 0; row < height; row++)
		{
			int i = sourceOffset + ckbn * row;
			int outputIndex = row * destinationStride + destinationOffset;
			for (int column = 0; column < width; column++, i++)
			{
				destination[outputIndex++] = source[i];
				destination[outputIndex++] = 128;
				destination[outputIndex++] = 128;
			}
		}
	}
}
