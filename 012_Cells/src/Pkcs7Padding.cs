/// <summary>
/// Pads by filling the tail with bytes equal to the pad count. On read, it takes the last byte as
/// the count and throws unless the count is between 1 and the length and every pad byte matches it.
/// </summary>
internal sealed class Pkcs7Padding : IStringWriter
{
	public void Write(RandomSource3 random)
	{
	}

	public string ReadText()
	{
		return StringPool.Lookup(-188373568);
	}

	public int WriteBytes(byte[] input, int inOff)
	{
		byte b = (byte)(input.Length - inOff);
		for (; inOff < input.Length; inOff++)
		{
			input[inOff] = b;
		}
		return b;
	}

	public int ReadBytes(byte[] input)
	{
		byte b = input[input.Length - 1];
		int num = b;
		if (num < 1 || num > input.Length)
		{
			throw new CryptoException2(StringPool.Lookup(-188373708));
		}
		for (int i = 2; i <= num; i++)
		{
			if (input[input.Length - i] != b)
			{
				throw new CryptoException2(StringPool.Lookup(-188373708));
			}
		}
		return num;
	}
}
