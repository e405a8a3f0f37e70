/*
 * Cipher variant whose buffers mix the key's ASCII bytes, forward and reversed, with the three
 * rows of LookupTables.Table, then derive output characters per index from those buffers.
 */
using System;

internal sealed class ReverseTextCipher : SignatureCipher
{
	internal ReverseTextCipher(string key)
		: base(key)
	{
		// The key must supply at least BufferA().Length ASCII bytes, because every index reads
		// bytes[i] and reversedBytes[i].
		byte[] bytes = System.Text.Encoding.ASCII.GetBytes(key);
		byte[] reversedBytes = System.Text.Encoding.ASCII.GetBytes(key);
		Array.Reverse(reversedBytes, 0, reversedBytes.Length);
		for (int i = 0; i < BufferA().Length; i++)
		{
			BufferA()[i] = (byte) (LookupTables.Table[0, i] ^ bytes[i]);
			BufferB()[i] = (byte) (LookupTables.Table[1, i] + reversedBytes[i] / 2);
			BufferC()[i] = (byte) (LookupTables.Table[2, i] - bytes[i] / 3);
		}
	}

	internal override char ComputeFirstChar(string key, int index)
	{
		// Because + binds tighter than ^, this is BufferA XOR (key character plus 17).
		return (char) (BufferA()[index] ^ key[index] + 17);
	}

	internal override char ComputeSecondChar(string key, int index)
	{
		return (char) (BufferB()[index] ^ (204 | LookupTables.Table[1, index]));
	}

	internal override char ComputeThirdChar(string key, int index)
	{
		char result = '0';
		if (index % 3 == 0)
		{
			result = (char) (BufferC()[index] / LookupTables.Table[0, index]);
		}
		else
		{
			result = (char) (BufferC()[index] * LookupTables.Table[1, index] / 12);
		}

		return result;
	}

	internal override SignatureCipher CreateCipher(string pk)
	{
		return new ReverseTextCipher(pk);
	}
}
