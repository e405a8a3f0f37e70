/*
 * Builds three per-position key arrays from the key's ASCII bytes, forward and reversed, combined
 * with rows of LookupTables2.byteTable, and decodes the character at an index from those arrays.
 */
using System;
using System.Text;

internal sealed class XorCipher : CipherBase
{
	internal XorCipher(string key)
		: base(key)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(key);
		byte[] bytes2 = Encoding.ASCII.GetBytes(key);
		Array.Reverse(bytes2, 0, bytes2.Length);
		// The key must be at least as long as the key arrays, and no key byte may be zero, because
		// each XorKeys entry divides by the matching byte and would throw DivideByZeroException.
		for (int i = 0; i < XorKeys().Length; i++)
		{
			XorKeys()[i] = (byte)(LookupTables2.byteTable[0, i] / bytes[i]);
			OrKeys()[i] = (byte)(LookupTables2.byteTable[1, i] ^ bytes2[i]);
			MaskKeys()[i] = (byte)(LookupTables2.byteTable[2, i] | bytes[i]);
		}
	}

	internal override char DecodeXor(string text, int index)
	{
		return (char)(XorKeys()[index] ^ text[index]);
	}

	internal override char DecodeOr(string text, int index)
	{
		return (char)(OrKeys()[index] | LookupTables2.byteTable[1, index]);
	}

	internal override char DecodeMasked(string text, int index)
	{
		char result = '0';
		if (index % 3 == 0)
		{
			result = (char)(MaskKeys()[index] | (LookupTables2.byteTable[0, index] & 0x64));
		}
		else
		{
			result = (char)(MaskKeys()[index] | (LookupTables2.byteTable[1, index] & 0x1A));
		}
		return result;
	}

	internal override CipherBase Create(string key)
	{
		return new XorCipher(key);
	}
}
