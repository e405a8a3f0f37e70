/// <summary>
/// Converts between bytes and lowercase hex text. TransformBlock turns each input byte into two
/// characters, and TransformFinalBlock turns each pair of characters back into one byte. The sizes
/// it reports are 2 for an input block and 1 for an output block.
/// </summary>
internal sealed class HexCodec
    : IBlockTransform
{
    private static readonly byte[] encodingTable = new byte[] {
		(byte)'0', (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5',
		(byte)'6', (byte)'7', (byte)'8', (byte)'9', (byte)'a', (byte)'b',
		(byte)'c', (byte)'d', (byte)'e', (byte)'f'
    };

    public int GetInputBlockSize() {
		return 2;
	}

	public int TransformBlock(
		byte[]	data,
		int		offset,
		int		length,
		byte[]	output,
		int		outputOffset)
	{
		int i = 0, outLen = 0;

		while (i < length)
		{
			// The high nibble is written first, so 0x3C becomes '3' followed by 'c'.
			output[outputOffset + outLen] = encodingTable[(data[offset] >> 4) & 0x0f];
			output[outputOffset + outLen + 1] = encodingTable[data[offset] & 0x0f];

			offset++;
			i++;
			outLen += 2;
		}

		// The return value is always twice the input length, because every byte yields two
		// characters.
		return (length * 2);
	}

	public int GetOutputBlockSize() {
		return 1;
	}

	public int TransformFinalBlock(
		byte[]	data,
		int		offset,
		int		length,
		byte[]	output,
		int		outputOffset)
	{
		// Integer division drops a trailing odd character, so 5 characters decode to 2 bytes.
		int outLen = (length / 2);

		for (int i = 0; i < outLen; i++)
		{
			byte b1 = data[offset + i * 2];
			byte b2 = data[offset + i * 2 + 1];

			// A character below 'a' is read as a digit and any other as a letter. For example 'c'
			// gives (12 << 4) = 0xC0, and a following '3' adds 3 for 0xC3.
			if (b1 < (byte)'a')
			{
				output[outputOffset] = (byte)(((byte)b1 - '0') << 4);
			}
			else
			{
				output[outputOffset] = (byte)(((byte)b1 - 'a' + 10) << 4);
			}
			if (b2 < (byte)'a')
			{
				output[outputOffset] += (byte)((byte)b2 - '0');
			}
			else
			{
				output[outputOffset] += (byte)((byte)b2 - 'a' + 10);
			}

			outputOffset++;
		}

		return outLen;
	}
}
