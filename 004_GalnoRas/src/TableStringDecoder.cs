/*
 * Builds three per-index byte arrays from the key's ASCII bytes and the rows of
 * LookupTables3.bitTable, then returns characters at a position from those arrays. The first array
 * divides row 0 by the key bytes, the second XORs row 1 with the reversed key, and the third ORs
 * row 2 with the key. CreateFrom builds a new instance for another key.
 */
using System;

internal sealed class TableStringDecoder : CipherBase
{
	internal TableStringDecoder(string key)
		: base(key)
	{
		byte[] bytes = System.Text.Encoding.ASCII.GetBytes(key);
		byte[] array = System.Text.Encoding.ASCII.GetBytes(key);
		System.Array.Reverse(array, 0, array.Length);
		// The loop runs over aess().Length and reads the key bytes at each index, so the key must
		// be at least that long. A zero byte in the key makes the integer division throw
		// DivideByZeroException.
		for (int i = 0; i < aess().Length; i++)
		{
			aess()[i] = (byte)(LookupTables3.bitTable[0, i] / bytes[i]);
			aest()[i] = (byte)(LookupTables3.bitTable[1, i] ^ array[i]);
			aesu()[i] = (byte)(LookupTables3.bitTable[2, i] | bytes[i]);
		}
	}

	internal override char GetFirstChar(string text, int index)
	{
		return (char)(aess()[index] ^ text[index]);
	}

	internal override char GetSecondChar(string text, int index)
	{
		return (char)(aest()[index] | LookupTables3.bitTable[1, index]);
	}

	/// <summary>
	/// Positions divisible by 3 combine row 0 masked with 0x64, and all other positions use row 1
	/// masked with 0x1A. Index 3 therefore uses row 0 and index 4 uses row 1.
	/// </summary>
	internal override char GetThirdChar(string text, int index)
	{
		char result = '0';
		if (index % 3 == 0)
		{
			result = (char)(aesu()[index] | (LookupTables3.bitTable[0, index] & 0x64));
		}
		else
		{
			result = (char)(aesu()[index] | (LookupTables3.bitTable[1, index] & 0x1A));
		}
		return result;
	}

	internal override CipherBase CreateFrom(string key)
	{
		return new TableStringDecoder(key);
	}
}
