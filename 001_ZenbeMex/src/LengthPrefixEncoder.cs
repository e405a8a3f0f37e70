/// <summary>
/// Encodes a long as a count byte followed by its big-endian significant bytes (prefix form) or by
/// those bytes followed by the count (suffix form); e.g. 300 gives {2, 1, 44} or {1, 44, 2}, and 0
/// gives {1, 0}. The byte encoders pass the prefix encoding of the bit length, length × 8, with the
/// data to ByteArrayHelper, slicing first unless length equals the array length.
/// </summary>
internal sealed class LengthPrefixEncoder
{
	public LengthPrefixEncoder()
	{
	}

	internal static byte[] EncodeLengthPrefix(long value)
	{
		byte b = 1;
		long num = value;
		while ((num >>= 8) != 0L)
		{
			b += 1;
		}
		byte[] array = new byte[b + 1];
		array[0] = b;
		for (int i = 1; i <= (int)b; i++)
		{
			array[i] = (byte)(value >> 8 * ((int)b - i));
		}
		return array;
	}

	internal static byte[] EncodeLengthSuffix(long value)
	{
		byte b = 1;
		long num = value;
		while ((num >>= 8) != 0L)
		{
			b += 1;
		}
		byte[] array = new byte[b + 1];
		array[(int)b] = b;
		for (int i = 0; i < (int)b; i++)
		{
			array[i] = (byte)(value >> 8 * ((int)b - i - 1));
		}
		return array;
	}

	internal static byte[] EncodeByte(byte value)
	{
		return ByteArrayHelper.acic(LengthPrefixEncoder.EncodeLengthPrefix(8L), new byte[]
		{
			value
		});
	}

	internal static byte[] EncodeBytes(byte[] data, int offset, int length)
	{
		if (data.Length == length)
		{
			return ByteArrayHelper.acic(LengthPrefixEncoder.EncodeLengthPrefix((long)(length * 8)), data);
		}
		return ByteArrayHelper.acic(LengthPrefixEncoder.EncodeLengthPrefix((long)(length * 8)), ByteArrayHelper.achz(data, offset, offset + length));
	}
}
