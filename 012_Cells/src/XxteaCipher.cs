/*
 * Encrypts a byte range in place with the XXTEA block cipher and a key of up to 16 bytes. Encrypt
 * validates the range and packs the data and the key into little-endian 32-bit words. It then runs
 * EncryptBlock over the whole range as a single block and unpacks the words back over the same
 * bytes.
 */
using System;

internal static class XxteaCipher
{
	private static uint Mix(uint sum, uint y, uint z, int p, uint e, uint[] key)
	{
		return ((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4)) ^ ((sum ^ y) + (key[(p & 3) ^ e] ^ z));
	}

	public static void Encrypt(byte[] data, int offset, int length, byte[] key)
	{
		// An empty array returns before any argument check, even when the key is null.
		if (data.Length == 0)
		{
			return;
		}
		if (offset + length > data.Length || length % 4 != 0 || length < 8)
		{
			throw new System.ArgumentException(StringPool.Lookup(-187752251));
		}
		// A null key and a key longer than 16 bytes both raise ArgumentNullException.
		if (key == null || key.Length > 16)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-187752242));
		}
		uint[] array = new uint[length / 4];
		ToUInt32Array(data, offset, length, array, 0);
		// The key words start at zero, so a shorter key is zero-padded. A 10-byte key fills two
		// words, and its last two bytes are dropped.
		uint[] array2 = new uint[4];
		ToUInt32Array(key, 0, key.Length, array2, 0);
		EncryptBlock(array, array2);
		ToByteArray(array, 0, array.Length, data, offset);
	}

	private static void EncryptBlock(uint[] values, uint[] key)
	{
		int last = values.Length - 1;
		if (last < 1)
		{
			return;
		}
		uint z = values[last];
		uint sum = 0u;
		// Fewer words get more rounds: 8 bytes (two words) run 6 + 52/2 = 32 rounds, and 16 bytes
		// run 6 + 13 = 19.
		int rounds = 6 + 52 / (last + 1);
		while (0 < rounds--)
		{
			sum += 2654435769u;
			uint e = sum >> 2 & 3u;
			int p;
			for (p = 0; p < last; p++)
			{
				uint y = values[p + 1];
				z = values[p] += Mix(sum, y, z, p, e, key);
			}
			uint first = values[0];
			z = values[last] += Mix(sum, first, z, p, e, key);
		}
	}

	private static uint[] ToUInt32Array(byte[] source, int offset, int length, uint[] target, int targetOffset)
	{
		if (offset + length > source.Length)
		{
			throw new System.ArgumentException();
		}
		int count = length / 4;
		if (targetOffset + count > target.Length)
		{
			throw new System.ArgumentException();
		}
		int end = offset + count * 4;
		for (int i = offset; i < end; i += 4)
		{
			// Bytes are read little-endian, so 01 02 03 04 become 0x04030201; trailing bytes short
			// of a whole word are ignored.
			target[targetOffset + (i - offset) / 4] = (uint)((int)source[i] | (int)source[i + 1] << 8 | (int)source[i + 2] << 16 | (int)source[i + 3] << 24);
		}
		return target;
	}

	private static void ToByteArray(uint[] source, int offset, int length, byte[] target, int targetOffset)
	{
		if (offset + length > source.Length)
		{
			throw new System.ArgumentException();
		}
		int count = length * 4;
		if (targetOffset + count > target.Length)
		{
			throw new System.ArgumentException();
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
