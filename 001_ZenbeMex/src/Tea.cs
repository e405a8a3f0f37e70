/// <summary>
/// Encrypts a byte range in place with the XXTEA block cipher. Bytes are read as little-endian
/// 32-bit words, the whole word array is mixed over 6 + 52/n rounds using a four-word key, and the
/// words are written back to the same range.
/// </summary>
internal static class Tea
{
	private static uint Mix(uint sum, uint next, uint previous, int position, uint selector, uint[] key)
	{
		// The key word index is the low two bits of the position XORed with the round's selector,
		// so each round uses the key words in a different order.
		return (((previous >> 5) ^ (next << 2)) + ((next >> 3) ^ (previous << 4))) ^ ((sum ^ next) + (key[(uint)(position & 3) ^ selector] ^ previous));
	}

	public static void Encrypt(byte[] data, int offset, int length, byte[] key)
	{
		if (data.Length != 0 && data.Length != 0)
		{
			// The range must be at least 8 bytes, which is two words, and a multiple of 4.
			if (offset + length > data.Length || length % 4 != 0 || length < 8)
			{
				throw new global::System.ArgumentException(StringTable2.Lookup(-2076845571));
			}
			if (key == null || key.Length > 16)
			{
				throw new global::System.ArgumentNullException(StringTable2.Lookup(-2076845590));
			}
			uint[] words = new uint[length / 4];
			ToUInt32Array(data, offset, length, words, 0);
			uint[] keyWords = new uint[4];
			ToUInt32Array(key, 0, key.Length, keyWords, 0);
			EncryptBlock(words, keyWords);
			ToByteArray(words, 0, words.Length, data, offset);
		}
	}

	private static void EncryptBlock(uint[] values, uint[] key)
	{
		int last = values.Length - 1;
		if (last >= 1)
		{
			uint previous = values[last];
			uint sum = 0u;
			// Example: 8 bytes give n = 2 and 6 + 26 = 32 rounds.
			int rounds = 6 + 52 / (last + 1);
			while (0 < rounds--)
			{
				// sum grows by 0x9E3779B9 each round, and its bits 2-3 choose the key order.
				sum += 2654435769u;
				uint selector = (sum >> 2) & 3;
				int position;
				for (position = 0; position < last; position++)
				{
					uint next = values[position + 1];
					previous = (values[position] += Mix(sum, next, previous, position, selector, key));
				}
				uint first = values[0];
				// The last word wraps around and mixes with the first word.
				previous = (values[last] += Mix(sum, first, previous, position, selector, key));
			}
		}
	}

	private static uint[] ToUInt32Array(byte[] source, int offset, int length, uint[] target, int targetOffset)
	{
		if (offset + length > source.Length)
		{
			throw new global::System.ArgumentException();
		}
		int count = length / 4;
		if (targetOffset + count > target.Length)
		{
			throw new global::System.ArgumentException();
		}
		int end = offset + count * 4;
		for (int i = offset; i < end; i += 4)
		{
			// Little-endian: bytes 01 02 03 04 become 0x04030201.
			target[targetOffset + (i - offset) / 4] = ((uint)source[i] | ((uint)source[i + 1] << 8) | ((uint)source[i + 2] << 16) | ((uint)source[i + 3] << 24));
		}
		return target;
	}

	private static void ToByteArray(uint[] source, int offset, int length, byte[] target, int targetOffset)
	{
		if (offset + length > source.Length)
		{
			throw new global::System.ArgumentException();
		}
		int count = length * 4;
		if (targetOffset + count > target.Length)
		{
			throw new global::System.ArgumentException();
		}
		int end = targetOffset + count;
		for (int i = targetOffset; i < end; i += 4)
		{
			uint value = source[(i - targetOffset) / 4 + offset];
			target[i] = (byte)value;
			target[i + 1] = (byte)(value >> 8);
			target[i + 2] = (byte)(value >> 16);
			target[i + 3] = (byte)(value >> 24);
		}
	}
}
