/*
 * Cipher that builds three key arrays by combining the key's ASCII bytes with rows of
 * LookupTables3.bitTable, then derives characters per position from those arrays and the table.
 */
using System;
using System.Text;

internal sealed class LookupCipher : CipherBase
{
    internal LookupCipher(string key) : base(key)
    {
        byte[] keyBytes = Encoding.ASCII.GetBytes(key);
        byte[] reversedBytes = Encoding.ASCII.GetBytes(key);
        Array.Reverse(reversedBytes, 0, reversedBytes.Length);
        // The loop runs over GetFirstKey's length, so the key must have at least that many
        // characters or indexing throws.
        for (int i = 0; i < GetFirstKey().Length; i++)
        {
            GetFirstKey()[i] = (byte) (LookupTables3.bitTable[0, i] & keyBytes[i]);
            // The second key uses the reversed key bytes, pairing table entry i with the key's
            // i-th character counted from the end.
            GetSecondKey()[i] = (byte) (LookupTables3.bitTable[1, i] ^ reversedBytes[i]);
            GetThirdKey()[i] = (byte) (LookupTables3.bitTable[2, i] | keyBytes[i]);
        }
    }

    internal override char GetFirstChar(string symbols, int position)
    {
        // Subtraction binds tighter than XOR, so 10 is taken off the symbol before the XOR.
        return (char) (ushort) (GetFirstKey()[position] ^ symbols[position] - 10);
    }

    internal override char GetSecondChar(string symbols, int position)
    {
        // Subtraction binds tighter than OR, so 20 is taken off the table entry before the OR.
        return (char) (ushort) (GetSecondKey()[position] | LookupTables3.bitTable[1, position] - 20);
    }

    internal override char GetThirdChar(string symbols, int position)
    {
        // Positions 0, 3, 6 and so on XOR with table row 0; all others AND with row 1.
        if ((position % 3) == 0)
            return (char) (GetThirdKey()[position] ^ LookupTables3.bitTable[0, position]);

        return (char) (GetThirdKey()[position] & LookupTables3.bitTable[1, position]);
    }

    internal override CipherBase CreateFrom(string key)
    {
        return new LookupCipher(key);
    }
}
