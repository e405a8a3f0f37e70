/*
 * Derives three key-dependent byte masks from an ASCII key and combines them with characters by
 * index. The constructor ANDs the key bytes with rows 0 and 2 of LookupTables2.byteTable for the
 * first and third masks, and ANDs the reversed key with row 1 for the second. The Apply methods
 * read those masks, and CreateWith builds a fresh instance for another key.
 */
using System;
using System.Text;

internal sealed class CodecJ : CipherBase
{
    internal CodecJ(string a)
        : base(a)
    {
        var x = Encoding.ASCII.GetBytes(a);
        var y = Encoding.ASCII.GetBytes(a);
        // Reversing y makes the second mask take key bytes from the end, so for key "abc" index 0
        // pairs with 'c'. The key needs at least FirstMask().Length bytes, or the loop indexes
        // past the end of x and y.
        Array.Reverse(y, 0, y.Length);
        for (var s = 0; s < this.FirstMask().Length; s++)
        {
            this.FirstMask()[s] = (byte)(LookupTables2.byteTable[0, s] & x[s]);
            this.SecondMask()[s] = (byte)(LookupTables2.byteTable[1, s] & y[s]);
            this.ThirdMask()[s] = (byte)(LookupTables2.byteTable[2, s] & x[s]);
        }
    }

    internal override char ApplyFirstMask(string a, int x) => (char)(this.FirstMask()[x] ^ a[x]);

    internal override char ApplySecondMask(string a, int x) => (char)(this.SecondMask()[x] | LookupTables2.byteTable[1, x]);

    internal override char ApplyThirdMask(string a, int x)
    {
        var y = '0';
        // Indexes divisible by 3 OR the third mask with table row 0, and all others use row 1:
        // index 3 uses row 0, index 4 uses row 1.
        switch (x % 3)
        {
            case 0:
                y = (char)(this.ThirdMask()[x] | LookupTables2.byteTable[0, x]);
                break;

            default:
                y = (char)(this.ThirdMask()[x] | LookupTables2.byteTable[1, x]);
                break;
        }

        return y;
    }

    internal override CipherBase CreateWith(string a) => new CodecJ(a);
}
