/*
 * BuildInfoAttribute stores a single integer on the module. TableTextReader derives three byte
 * arrays from the given string and rows of LookupData.Grid, and reads characters back from them
 * per index. The constructor fills the arrays, and the three Decode methods combine an array entry
 * with a grid entry by XOR or OR. Create builds a new reader from another string.
 */
using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed class BuildInfoAttribute : Attribute
{
	public readonly int Version;
	public BuildInfoAttribute(int id)
	{
		Version = id;
	}
}

internal sealed class TableTextReader : CodecBase
{
	internal TableTextReader(string license) : base(license)
	{
		// ASCII encoding turns every non-ASCII character into '?'. The string must be at least
		// etq().Length characters long, or the indexing in the loop throws.
		byte[] tokenBytes = System.Text.Encoding.ASCII.GetBytes(license);
		byte[] reversedBytes = System.Text.Encoding.ASCII.GetBytes(license);
		// The reversed copy feeds etr(), so the string's last character pairs with index 0.
		Array.Reverse(reversedBytes, 0, reversedBytes.Length);
		for (int ci = 0; ci < etq().Length; ci++)
		{
			etq()[ci] = (byte)(LookupData.Grid[2, ci] ^ tokenBytes[ci]);
			etr()[ci] = (byte)(LookupData.Grid[1, ci] + reversedBytes[ci] - 50);
			aqs()[ci] = (byte)(LookupData.Grid[0, ci] | (tokenBytes[ci] & 0x33));
		}
	}

	internal override char DecodeFirst(string license, int ind)
	{
		// Addition binds tighter than XOR, so this computes etq()[ind] ^ (license[ind] + 5).
		return (char)(etq()[ind] ^ license[ind] + 5);
	}

	internal override char DecodeSecond(string license, int ind)
	{
		return (char)(etr()[ind] | LookupData.Grid[1, ind]);
	}

	internal override char DecodeThird(string license, int ind)
	{
		char result = '0';
		// Indexes 0, 3, 6 and so on take grid row 0 minus 10; all other indexes take grid row 1.
		if (ind % 3 == 0)
		{
			result = (char)(aqs()[ind] | (LookupData.Grid[0, ind] - 10));
		}
		else
		{
			result = (char)(aqs()[ind] | LookupData.Grid[1, ind]);
		}
		return result;
	}

	internal override CodecBase Create(string name)
	{
		string tokens = name;
		return new TableTextReader(tokens);
	}
}
