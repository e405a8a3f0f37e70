/// <summary>
/// Writes one channel of packed 32-bit pixels as big-endian 16-bit samples.
/// </summary>
internal sealed class ChannelExpander : IBlockReader
{
	public ChannelExpander()
	{
	}

	/// <summary>
	/// Writes the channel with the specified index (0 red, 1 green, 2 blue, 3 alpha).
	/// </summary>
	public void ReadBlock(int channel, int[] pixels, long start, long count, ChunkedByteArray output, long outputOffset, long outputLength)
	{
		switch (channel)
		{
			// Red is bits 16 to 23, green 8 to 15, blue 0 to 7 and alpha 24 to 31; other indexes
			// write nothing.
			case 0:
				WriteChannel(16, pixels, start, count, output, outputOffset);
				break;
			case 1:
				WriteChannel(8, pixels, start, count, output, outputOffset);
				break;
			case 2:
				WriteChannel(0, pixels, start, count, output, outputOffset);
				break;
			case 3:
				WriteChannel(24, pixels, start, count, output, outputOffset);
				break;
		}
	}

	private static void WriteChannel(int shift, int[] pixels, long start, long count, ChunkedByteArray output, long outputOffset)
	{
		for (long i = 0; i < count; i++)
		{
			int pixel = pixels[start++];
			// Multiplying by 257 maps 0 to 255 onto 0 to 65535; for example 128 becomes 32896,
			// which stored as short wraps to a negative value.
			short sample = unchecked((short)(int)(257d * ((pixel >> shift) & 255) + 0.5));
			BigEndianConverter.WriteBytes(sample, output, outputOffset);
			outputOffset += 2L;
		}
	}
}
