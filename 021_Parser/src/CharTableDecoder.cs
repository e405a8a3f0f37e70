/*
 * Mixes an ASCII key with rows of LookupData.Grid into three key byte arrays, then decodes single
 * characters by index against them.
 */
using System;
using System.Text;

/// <summary>
/// Represents a decoder that combines the key with the lookup grid.
/// </summary>
internal sealed class CharTableDecoder : CodecBase
{
	/// <summary>
	/// Initializes a new instance of the CharTableDecoder class.
	/// </summary>
	/// <param name="key">The key.</param>
	internal CharTableDecoder(string key) : base(key)
	{
        byte[] b1 = Encoding.ASCII.GetBytes(key);
        byte[] b2 = Encoding.ASCII.GetBytes(key);
        Array.Reverse(b2, 0, b2.Length);
        // Runs to the first key's length, so the key needs at least that many ASCII bytes or
        // indexing b1 throws.
        for (int i = 0; i < GetFirstKey().Length; i++)
        {
            GetFirstKey()[i] = (byte)(LookupData.Grid[0, i] & b1[i]);
            GetSecondKey()[i] = (byte)(LookupData.Grid[1, i] ^ b2[i]);
            GetThirdKey()[i] = (byte)(LookupData.Grid[2, i] | b1[i]);
        }
    }

	/// <summary>
	/// Subtraction binds tighter than XOR, so 10 is taken from the character before the key byte is
	/// applied.
	/// </summary>
	internal override Char DecodeFirst(String text, int index){ return (char)(GetFirstKey()[index] ^ text[index] - 10); }

	internal override Char DecodeSecond(String text, int index){ return (char)(GetSecondKey()[index] | LookupData.Grid[1, index] - 20); }

	internal override Char DecodeThird(String text, int index)
    {
       char c = '0';
        // Indexes 0, 3, 6 and so on XOR with grid row 0; every other index ANDs with grid row 1.
        if (index % 3 == 0)
           c = (char)(GetThirdKey()[index] ^ LookupData.Grid[0, index]);
        else
            c = (char)(GetThirdKey()[index] & LookupData.Grid[1, index]);
        return c;
    }

	internal override CodecBase CreateDecoder(string  key){ return new CharTableDecoder(key); }
}
