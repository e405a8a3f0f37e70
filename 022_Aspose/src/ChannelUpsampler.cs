/// <summary>
/// Doubles each row horizontally: the first width/2 samples of a row are stretched across the whole
/// output row, with each new sample mixing neighbours in 3:1 weights.
/// </summary>
internal sealed class ChannelUpsampler : IByteTransformer
{
	private readonly int componentIndex;

	private readonly LayerBlendHeader blendHeader;

	private readonly int componentCount;

	public ChannelUpsampler(LayerBlendHeader blendHeader, int componentIndex, int componentCount)
	{
		this.blendHeader = blendHeader;
		this.componentIndex = componentIndex;
		this.componentCount = componentCount;
	}

	public byte[] ProcessBytes(byte[] data, int width, int height)
	{
		int halfWidth = width >> 1;
		byte[] result = new byte[width * height];
		for (int row = 0; row < height; row++)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				int offset;
				if (pass == 0)
				{
					offset = row * width;
				}
				else
				{
					// The second pass works on the following row, or on the last row again when
					// there is no row below.
					offset = row == height - 1 ? row * width : (row + 1) * width;
				}
				UpsampleRow(data, result, offset, halfWidth);
			}
		}
		return result;
	}

	private static void UpsampleRow(byte[] data, byte[] result, int offset, int halfWidth)
	{
		int src = offset;
		int dst = offset;
		int value = data[src++];
		result[dst++] = (byte)value;
		// Input and output share the start offset, so samples 10 and 20 give first outputs 10 and
		// (30+20+2)>>2 = 13. The writes cover 2*halfWidth bytes and stay inside the row only when
		// halfWidth is at least 2.
		result[dst++] = (byte)(value * 3 + data[src] + 2 >> 2);
		for (int i = 0; i < halfWidth - 2; i++)
		{
			value = data[src++] * 3;
			result[dst++] = (byte)(value + data[src - 2] + 1 >> 2);
			result[dst++] = (byte)(value + data[src] + 2 >> 2);
		}
		value = data[src];
		result[dst++] = (byte)(value * 3 + data[src - 1] + 1 >> 2);
		result[dst] = (byte)value;
	}
}
