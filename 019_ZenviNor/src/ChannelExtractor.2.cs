/// <summary>
/// Copies every third byte of source, starting at index 0, into consecutive destination bytes
/// starting at index 0.
/// </summary>
internal sealed class ChannelExtractor : PixelConverterBase
{
	public ChannelExtractor()
	{
	}

	protected override void ExtractChannel(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int dst = 0;
		int src = 0;
		while (src < source.Length)
		{
			destination[dst++] = source[src];
			src += 3;
		}
	}
}
