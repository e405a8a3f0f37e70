/// <summary>
/// Helpers for codes and packed integers. Indices below 512 are looked up in DeflateTables; larger
/// ones are split with bit arithmetic. The file also has a per-byte wrapping subtraction and a
/// rounded-up division by a power of two.
/// </summary>
internal static class Jpeg2000Helpers
{
    public static BytePair GetCodeEntry(int q)
    {
        var t = DeflateTables.biqu[q];
        return new BytePair(t[0], t[1]);
    }

    /// <summary>
    /// GetCodeParts and GetCodePairParts share one rule: below 512 the parts come from tables, and
    /// from 512 up they are computed from the bits of index − 1.
    /// </summary>
    public static void GetCodeParts(int index, out int w, out int h, out int r)
    {
        if (index < 512)
        {
            var p = GetCodeEntry(index);
            w = p.FirstByte;
            h = p.SecondByte;
            r = DeflateTables.biqv[index];
        }
        else
        {
            GetFullCodeParts(index, out w, out h, out r);
        }
    }

    public static void GetCodePairParts(int index, out int w, out int h)
    {
        if (index < 512)
        {
            var p = GetCodeEntry(index);
            w = p.FirstByte;
            h = p.SecondByte;
        }
        else
        {
            GetLargeCodeParts(index, out w, out h);
        }
    }

    public static void GetLargeCodeParts(int index, out int w, out int h)
    {
        // i is MathUtil.Log2 of index − 1, and j is the bit just below position i. That yields h =
        // i − 1 and w = 2i + j.
        int i = MathUtil.Log2(--index);
        int j = (index >> (i - 1)) & 1;
        h = i - 1;
        w = 2 * i + j;
    }

    public static void GetFullCodeParts(int index, out int w, out int h, out int r)
    {
        int i = MathUtil.Log2(--index);
        int j = (index >> (i - 1)) & 1;
        h = i - 1;
        // In addition, r keeps the low h bits of index − 1.
        r = index & ((1 << h) - 1);
        w = 2 * i + j;
    }

    /// <summary>
    /// Subtracts b from a byte by byte, wrapping modulo 256, with no borrow carried into the next
    /// byte. Spare guard bytes in the even and odd lanes absorb the borrows. For example, bytes 5
    /// and 7 give 0xFE.
    /// </summary>
    public static int MergeByteLanes(int a, int b)
    {
        long x = 0xff00ff + (a & 0xff00ff00L) - (b & 0xff00ff00L);
        long y = 0xff00ff00L + (a & 0xff00ff) - (b & 0xff00ff);
        return (int)((x & 0xff00ff00L) | (y & 0xff00ff));
    }

    public static int CeilDivideByPowerOfTwo(int x, int n)
    {
        // Rounds up instead of truncating: x = 10 and n = 2 give (10 + 3) >> 2 = 3.
        return (x + (1 << n) - 1) >> n;
    }
}
