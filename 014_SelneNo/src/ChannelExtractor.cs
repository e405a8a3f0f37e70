/// <summary>
/// Keeps the first of every three source bytes, writing one byte per pixel; source rows start ckbn
/// bytes apart and destination rows destinationStride apart.
/// </summary>
internal sealed class ChannelExtractor : RowConverterBase
{
	protected override void ExtractChannel(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int inputIndex = sourceOffset + ckbn * i;
			int outputIndex = destinationOffset + destinationStride * i;
			for (int j = 0; j < width; j++)
			{
				byte value = source[inputIndex++];
				_ = source[inputIndex++];
				_ = source[inputIndex++];
				destination[outputIndex++] = value;
			}
		}
	}
}
