/*
 * Cipher whose three buffers are built from the ASCII key bytes and rows 0 to 2 of
 * LookupTables.Table. Its per-index character functions combine those buffers with the same rows.
 */
using System;
using System.Text;

/// <summary>
/// Cipher that derives its buffers from a key and the lookup tables.
/// </summary>
internal sealed class XorKeyDecoder : SignatureCipher
{
    internal XorKeyDecoder(string key)
        : base(key)
    {
        byte[] keyBytes = Encoding.ASCII.GetBytes(key);
        byte[] reversedBytes = Encoding.ASCII.GetBytes(key);
        Array.Reverse(reversedBytes, 0, reversedBytes.Length);

        // The key needs at least BufferA.Length characters, because both key byte arrays are
        // indexed over that whole range.
        for (int i = 0; i < BufferA.Length; i++)
        {
            BufferA[i] = (byte)(LookupTables.Table[0, i] & keyBytes[i]);
            BufferB[i] = (byte)(LookupTables.Table[1, i] ^ reversedBytes[i]);
            BufferC[i] = (byte)(LookupTables.Table[2, i] | keyBytes[i]);
        }
    }

    internal override char ComputeFirstChar(string value, int index)
    {
        // Subtraction binds tighter than XOR, so 10 is taken from the character before the XOR is
        // applied.
        return (char)(BufferA[index] ^ value[index] - 10);
    }

    internal override char ComputeSecondChar(string value, int index)
    {
        return (char)(BufferB[index] | LookupTables.Table[1, index] - 20);
    }

    internal override char ComputeThirdChar(string value, int index)
    {
        char result = '0';
        // Indexes 0, 3, 6 and so on XOR with row 0, and all other indexes AND with row 1.
        if (index % 3 == 0)
        {
            result = (char)(BufferC[index] ^ LookupTables.Table[0, index]);
        }
        else
        {
            result = (char)(BufferC[index] & LookupTables.Table[1, index]);
        }
        return result;
    }

    internal override SignatureCipher CreateCipher(string key)
    {
        return new XorKeyDecoder(key);
    }
}
