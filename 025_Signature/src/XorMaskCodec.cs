/*
 * Builds three byte buffers from a key. For each position below the first buffer's length, each
 * byte is a lookup table row ANDed with the key's ASCII bytes: forward for the first and third
 * buffers, reversed for the second. The key therefore needs at least that many characters. Only
 * ComputeFirstChar reads the input string; ComputeThirdChar uses table row 0 at positions 0, 3, 6
 * and so on, and row 1 elsewhere.
 */
using System;
using System.Text;
using GalnoRas.Signature.Domain.Extensions;

internal sealed class XorMaskCodec : SignatureCipher
{
    internal XorMaskCodec(String ssp) : base(ssp)
    {
        byte[] bParam01 = Encoding.ASCII.GetBytes(ssp);
        byte[] bParam02 = Encoding.ASCII.GetBytes(ssp);
        Array.Reverse(bParam02, 0, bParam02.Length);
        for (int i = 0; i < this.BufferA().Length; i++)
        {
            this.BufferA()[i] = (Byte)(LookupTables.Table[0, i] & bParam01[i]);
            this.BufferB()[i] = (Byte)(LookupTables.Table[1, i] & bParam02[i]);
            this.BufferC()[i] = (Byte)(LookupTables.Table[2, i] & bParam01[i]);
        }
    }

    internal override char ComputeFirstChar(string s, int i)
    {
        return (char)(this.BufferA()[i] ^ s[i]);
    }

    internal override char ComputeSecondChar(string s, int i)
    {
        return (char)(this.BufferB()[i] | LookupTables.Table[1, i]);
    }

    internal override char ComputeThirdChar(string s, int i)
    {
        char chParam = '0';
        if (i % 3 == 0)
        {
            chParam = (char)(this.BufferC()[i] | LookupTables.Table[0, i]);
        }
        else
        {
            chParam = (char)(this.BufferC()[i] | LookupTables.Table[1, i]);
        }

        return chParam;
    }

    #region SignatureCipher Members
    internal override SignatureCipher CreateCipher(String ssp)
    {
        return new XorMaskCodec(ssp);
    }
    #endregion
}
