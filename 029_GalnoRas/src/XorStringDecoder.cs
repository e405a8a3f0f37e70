/*
 * Derives three per-index key arrays from a key string and rows of a lookup table, then computes
 * output characters per index from them. Only DecodeFirst reads the input text; the other two
 * depend on the key arrays and table alone. Create builds a fresh decoder for another key.
 */
using System;

internal sealed class XorStringDecoder : CipherBase
{
	internal XorStringDecoder(string key)
		: base(key)
	{
		byte[] bytes = System.Text.Encoding.ASCII.GetBytes(key);
		byte[] reversedBytes = System.Text.Encoding.ASCII.GetBytes(key);
		Array.Reverse(reversedBytes, 0, reversedBytes.Length);
		// The loop runs over FirstKey's length and indexes the key bytes by the same counter, so
		// the key must have at least that many ASCII characters.
		for (int i = 0; i < FirstKey().Length; i++)
		{
			FirstKey()[i] = (byte)(LookupTables2.byteTable[2, i] ^ bytes[i]);
			// Byte arithmetic wraps: a table value of 10 with a key byte of 20 gives 10 + 20 - 50
			// = -20, stored as 236.
			SecondKey()[i] = (byte)(LookupTables2.byteTable[1, i] + reversedBytes[i] - 50);
			ThirdKey()[i] = (byte)(LookupTables2.byteTable[0, i] | (bytes[i] & 0x33));
		}
	}

	internal override char DecodeFirst(string text, int index)
	{
		// The character code plus 5 keeps any high bits, which the key byte XOR cannot clear.
		return (char)(FirstKey()[index] ^ (text[index] + 5));
	}

	internal override char DecodeSecond(string text, int index)
	{
		return (char)(SecondKey()[index] | LookupTables2.byteTable[1, index]);
	}

	internal override char DecodeThird(string text, int index)
	{
		// Indexes divisible by 3 take row 0 of the table less 10; all others take row 1.
		if (index % 3 == 0)
		{
			return (char)(ThirdKey()[index] | (LookupTables2.byteTable[0, index] - 10));
		}
		return (char)(ThirdKey()[index] | LookupTables2.byteTable[1, index]);
	}

	internal override CipherBase Create(string key)
	{
		return new XorStringDecoder(key);
	}
}
