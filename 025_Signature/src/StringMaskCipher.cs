/*
 * Derives three per-position byte buffers from a key string and uses them to compute characters
 * one position at a time. The constructor fills BufferA, BufferB and BufferC from rows 0, 1 and 2
 * of LookupTables.Table combined with the key's ASCII bytes, with the reversed key used for
 * BufferB. Each Compute method mixes one buffer with a table row or input character at a given
 * index. CreateCipher builds a fresh instance for another key.
 */
using System;
using System.Text;

internal sealed class StringMaskCipher : SignatureCipher
{
    internal StringMaskCipher(string a) : base(a)
    {
        // Non-ASCII characters become '?', so each key character maps to exactly one byte.
        byte[] aSCII = System.Text.Encoding.ASCII.GetBytes(a);
        byte[] numArray = System.Text.Encoding.ASCII.GetBytes(a);
        Array.Reverse(numArray, 0, (int)numArray.Length);
        int num = 0;
        // The loop runs to BufferA's length, so the key needs at least that many characters or the
        // byte arrays are over-indexed. A zero byte in the key makes the division below throw
        // DivideByZeroException.
        while (num < (int)this.BufferA().Length)
        {
            // Integer division; each cast to byte keeps only the low 8 bits of the result.
            this.BufferA()[num] = (byte)(LookupTables.Table[0, num] / aSCII[num]);
            this.BufferB()[num] = (byte)(LookupTables.Table[1, num] ^ numArray[num]);
            this.BufferC()[num] = (byte)(LookupTables.Table[2, num] | aSCII[num]);
            num++;
        }
    }

    internal override char ComputeFirstChar(string a, int index)
    {
        return (char)(this.BufferA()[index] ^ a[index]);
    }

    internal override char ComputeSecondChar(string a, int index)
    {
        // The input string is not read; the result depends only on the index.
        return (char)(this.BufferB()[index] | LookupTables.Table[1, index]);
    }

    internal override char ComputeThirdChar(string a, int index)
    {
        char chr = '0';
        // Positions 0, 3, 6 and so on take the row 0 branch, and the rest take row 1. Because &
        // binds tighter than |, the table byte is masked before it is OR-ed with BufferC.
        if (index % 3 != 0)
        {
            chr = (char)(this.BufferC()[index] | LookupTables.Table[1, index] & 26);
        }
        else
        {
            chr = (char)(this.BufferC()[index] | LookupTables.Table[0, index] & 100);
        }
        return chr;
    }

    internal override SignatureCipher CreateCipher(string a)
    {
        return new StringMaskCipher(a);
    }
}
