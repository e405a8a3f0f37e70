/// <summary>
/// Static helpers that turn a BigNumber2 into compact arrays of signed digits. Each digit is either
/// packed into an int together with its gap from the previous digit, or laid out as one byte per
/// position. The class also stores per-point values in a FieldContext under the shared Key. Lookup
/// maps a size to a width through the cutoffs table, clamped between 2 and a bound. Attach
/// registers a CountedTarget with such a width. Wrap and the GetOrAdd methods register the other
/// nested targets through ltw.
/// </summary>
internal abstract class BigMath
{
    public static readonly string Key;
    private static readonly int[] cutoffs;
    private static readonly int maxWidth;
    private static readonly IPoint[] points;
    public static void Attach(IPoint a)
    {
        FieldContext b = a.brqt();
        // Without a FieldContext for the point there is nothing to register, so the call returns
        // without storing a target.
        if (b == null)
        {
            return;
        }
        BigNumber2 e = b.bhih();
        // The size passed to Lookup is e.anwa() when bhih() returns a number, and lty() + 1
        // otherwise.
        int g = e == null ? b.lty() + 1 : e.anwa();
        // Three is added to the looked-up width and the result is capped at maxWidth. For example,
        // Lookup giving 4 with maxWidth 6 yields 6, not 7.
        int r = System.Math.Min(maxWidth, Lookup(g) + 3);
        b.ltw(a, Key, new CountedTarget(b, r));
    }
    public static int[] EncodeRuns(BigNumber2 a)
    {
        // Rejects inputs whose anwa() is 65536 or more, because each packed entry keeps its gap in
        // only the low 16 bits.
        if (a.anwa() >> 16 != 0)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188351499), StringPool.Lookup(-188351532));
        }
        if (a.anwl() == 0)
        {
            // A value whose anwl() is zero returns the shared ByteUtil.mgz array instead of
            // building one.
            return ByteUtil.mgz;
        }
        BigNumber2 @as = a.anwk(1).anvv(a);
        int by = @as.anwa();
        // One entry per two positions suffices, because the position after every hit is skipped.
        int[] cl = new int[by >> 1];
        BigNumber2 cr = @as.anwj(a);
        int b, g, r;
        BigNumber2 v = cr;
        int x = by - 1;
        g = r = 0;
        for (b = 1; b < x; b++)
        {
            if (!v.anvz(b))
            {
                r++;
                continue;
            }
            int y = a.anvz(b) ? -1 : 1;
            // The sign goes into the upper 16 bits and the gap into the lower 16. Sign -1 with gap
            // 3 packs as 0xFFFF0003, and sign 1 with gap 3 packs as 0x00010003.
            cl[g++] = y << 16 | r;
            // The gap restarts at 1 and b advances once more, so the position right after a hit is
            // counted in the next gap without being tested.
            r = 1;
            b++;
        }
        // A closing entry with sign +1 and the remaining gap is always appended.
        cl[g++] = 65536 | r;
        // The array is copied only when fewer entries were written than it can hold.
        return cl.Length > g ? Truncate(cl, g) : cl;
    }
    public static int[] EncodeRunsWidth(int a, BigNumber2 b)
    {
        if (a == 2)
        {
            return EncodeRuns(b);
        }
        // Widths outside 2 to 16 are rejected; width 2 is handled by EncodeRuns above.
        if (a < 2 || a > 16)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188351527), StringPool.Lookup(-188351558));
        }
        if (b.anwa() >> 16 != 0)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188351499), StringPool.Lookup(-188351601));
        }
        if (b.anwl() == 0)
        {
            return ByteUtil.mgz;
        }
        int e, g;
        int[] r = new int[(b.anwa() / a) + 1];
        int t;
        bool v;
        // x is 2^a, y masks the low a bits and @as is the top bit of that window. For a = 4 these
        // are 16, 15 and 8.
        int x = 1 << a;
        int y = x - 1;
        int @as = x >> 1;
        v = false;
        t = 0;
        for (e = 0; e <= b.anwa();)
        {
            // v acts as the carry, and positions whose bit equals it are skipped one at a time.
            if (b.anvz(e) == v)
            {
                e++;
                continue;
            }
            b = b.anwl(e);
            // At the first differing position, b is replaced by b.anwl(e). Its low a bits, plus
            // one if the carry was set, form the digit. With a = 4 and a window of 11, bit 8 is
            // set, so v becomes true and the digit becomes 11 - 16 = -5.
            g = b.anwg() & y;
            if (v)
            {
                g++;
            }
            v = (g & @as) != 0;
            if (v)
            {
                g -= x;
            }
            // Every entry after the first records e - 1 rather than e as its offset.
            int by = t > 0 ? e - 1 : e;
            r[t++] = g << 16 | by;
            // Scanning continues at offset a within the replaced b.
            e = a;
        }
        return r.Length > t ? Truncate(r, t) : r;
    }
    /// <summary>
    /// Encodes two numbers side by side, one byte per position, with a's digit in the high nibble
    /// and b's digit in the low nibble.
    /// </summary>
    public static byte[] EncodePairs(BigNumber2 a, BigNumber2 b)
    {
        // The array holds one byte more than the larger anwa() and is trimmed to the bytes
        // actually written.
        byte[] t = new byte[System.Math.Max(a.anwa(), b.anwa()) + 1];
        int v, x;
        BigNumber2 y = a, @as = b;
        int by = 0, cl, cr, e, g, r;
        v = x = r = 0;
        // The loop continues while either carry is set or either number still has bits beyond
        // offset r.
        while ((v | x) != 0 || y.anwa() > r || @as.anwa() > r)
        {
            // cl and cr are three bits of each number starting at offset r, each plus that
            // number's carry, masked to 0-7.
            cl = (int)((uint)y.anwg() >> r) + v & 7;
            cr = (int)((uint)@as.anwg() >> r) + x & 7;
            // An odd window yields digit 1 when its bit 1 is clear and -1 when it is set; an even
            // window yields 0.
            e = cl & 1;
            if (e != 0)
            {
                e -= cl & 2;
                if (cl + e == 4 && (cr & 3) == 2)
                {
                    e = -e;
                }
            }
            g = cr & 1;
            if (g != 0)
            {
                g -= cr & 2;
                if (cr + g == 4 && (cl & 3) == 2)
                {
                    g = -g;
                }
            }
            // The carry flips when a -1 digit is emitted without a carry, or a +1 digit with one.
            // For example, v = 0 and e = -1 gives 0 == 0, so v becomes 1.
            if (v << 1 == 1 + e)
            {
                v ^= 1;
            }
            if (x << 1 == 1 + g)
            {
                x ^= 1;
            }
            // Every 30 positions the offset resets to 0 and both numbers are replaced by their
            // anwl(30) results, so r stays between 0 and 29.
            if ((r = r + 1) == 30)
            {
                r = 0;
                y = y.anwl(30);
                @as = @as.anwl(30);
            }
            // g & 15 confines b's digit to the low nibble, while a negative e fills the high bits.
            // For example, e = -1 and g = 1 gives 0xF1.
            t[by++] = (byte)((e << 4) | (g & 15));
        }
        return t.Length > by ? Truncate(t, by) : t;
    }
    /// <summary>
    /// Writes one byte per position: the sign of each hit, stored as 255 for -1, and 0 elsewhere.
    /// Position r lands at index r - 1.
    /// </summary>
    public static byte[] EncodeSigns(BigNumber2 a)
    {
        if (a.anwl() == 0)
        {
            return ByteUtil.mgy;
        }
        BigNumber2 t = a.anwk(1).anvv(a);
        int v = t.anwa() - 1;
        byte[] x = new byte[v];
        BigNumber2 y = t.anwj(a);
        BigNumber2 g = y;
        for (int r = 1; r < v; r++)
        {
            if (g.anvz(r))
            {
                x[r - 1] = (byte)(a.anvz(r) ? -1 : 1);
                // A hit also skips the following position, which therefore stays 0.
                r++;
            }
        }
        // The final byte is always 1, overriding whatever the loop wrote there.
        x[v - 1] = 1;
        return x;
    }
    public static byte[] EncodeSignsWidth(int a, BigNumber2 b)
    {
        if (a == 2)
        {
            return EncodeSigns(b);
        }
        // Widths outside 2 to 8 are rejected; width 2 is handled by EncodeSigns.
        if (a < 2 || a > 8)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188351600), StringPool.Lookup(-188351886));
        }
        if (b.anwl() == 0)
        {
            return ByteUtil.mgy;
        }
        int e, g, r;
        byte[] t = new byte[b.anwa() + 1];
        bool v;
        int x = 1 << a;
        int y = x - 1;
        int @as = x >> 1;
        v = false;
        for (g = 0, e = 0; e <= b.anwa();)
        {
            if (b.anvz(e) == v)
            {
                e++;
                continue;
            }
            b = b.anwl(e);
            r = b.anwg() & y;
            if (v)
            {
                r++;
            }
            v = (r & @as) != 0;
            if (v)
            {
                r -= x;
            }
            // g moves forward by the gap, which is e - 1 after the first digit, leaving zero bytes
            // at skipped positions. The digit is then stored as a byte, so -5 becomes 251.
            g += g > 0 ? e - 1 : e;
            t[g++] = (byte)r;
            e = a;
        }
        return t.Length > g ? Truncate(t, g) : t;
    }
    public static int GetLastIndex(BigNumber2 a)
    {
        return a.anwl() != 0 ? a.anwk(1).anvv(a).anwj(a).anvz() : 0;
    }
    /// <summary>
    /// Anything stored under Key that is not a Subband, including null, comes back as null.
    /// </summary>
    public static Subband GetCachedValue(IPoint a)
    {
        return
        AsResult
        (a.brqt().ltw(a, Key));
    }
    public static Subband AsResult(Expression a)
    {
        return a is Subband ? (Subband)a : null;
    }
    public static int Lookup(int a)
    {
        return
        LookupBounded(a, cutoffs, maxWidth);
    }
    public static int LookupWith(int a, int b)
    {
        return
        LookupBounded(a, cutoffs, b);
    }
    public static int LookupIn(int a, int[] b)
    {
        return
        LookupBounded(a, b, maxWidth);
    }
    /// <summary>
    /// g ends as the index of the first cutoff greater than a, or the table length if there is
    /// none. With ascending cutoffs {10, 20}, a = 15 gives g = 1, so the result is min(e, 3), which
    /// is 3 when e is 6. Any e below 2 still yields 2.
    /// </summary>
    public static int LookupBounded(int a, int[] b, int e)
    {
        int g = 0;
        for (; g < b.Length; g++)
        {
            if (a < b[g])
            {
                break;
            }
            continue;
        }
        return System.Math.Max(2, System.Math.Min(e, g + 2));
    }
    /// <summary>
    /// The Subband for the original point is fetched or created first. The point returned by
    /// g.adnv(a) then gets a ConditionalTarget built from it under the same Key, and that new point
    /// is what the caller receives.
    /// </summary>
    public static IPoint Wrap(IPoint a, int b, bool e, BaseVisitor g)
    {
        FieldContext v = a.brqt();
        Subband r = GetOrAdd(a, b, e);
        IPoint t = g.adnv(a);
        v.ltw(t, Key, new ConditionalTarget(r, e, g));
        return t;
    }
    public static Subband GetOrAdd(IPoint a, int b, bool e)
    {
        // Unlike GetCachedValue, this uses a direct cast, so a non-Subband result throws
        // InvalidCastException.
        return (Subband)a.brqt().ltw(a, Key, new MaskedTarget(a, b, e));
    }
    public static Subband GetOrAddWith(IPoint a, BaseVisitor b, Subband e, bool g)
    {
        return (Subband)a.brqt().ltw(a, Key, new BoundedTarget(a, b, e, g));
    }
    /// <summary>
    /// Copies only the first b elements; b must not exceed a.Length.
    /// </summary>
    private static byte[] Truncate(byte[] a, int b)
    {
        byte[] e = new byte[b];
        System.Array.Copy(a, 0, e, 0, e.Length);
        return e;
    }
    private static int[] Truncate(int[] a, int b)
    {
        int[] e = new int[b];
        System.Array.Copy(a, 0, e, 0, e.Length);
        return e;
    }
    /// <summary>
    /// Copies all of a into an array of length b, so b must be at least a.Length or Array.Copy
    /// throws.
    /// </summary>
    private static IPoint[] Resize(IPoint[] a, int b)
    {
        IPoint[] e = new IPoint[b];
        System.Array.Copy(a, 0, e, 0, a.Length);
        return e;
    }
    /// <summary>
    /// Holds the context and the capped width computed in Attach.
    /// </summary>
    private sealed class CountedTarget : NodeVisitor
    {
        private readonly FieldContext context;
        private readonly int width;
        internal CountedTarget(FieldContext a, int b)
        {
            context = a;
            width = b;
        }
    }
    private sealed class MaskedTarget : NodeVisitor
    {
        private readonly IPoint point;
        private readonly int width;
        private readonly bool flag;
        internal MaskedTarget(IPoint a, int b, bool e)
        {
            point = a;
            width = b;
            flag = e;
        }
    }
    private sealed class BoundedTarget : NodeVisitor
    {
        private readonly IPoint point;
        private readonly BaseVisitor visitor;
        private readonly Subband fallback;
        private readonly bool flag;
        internal BoundedTarget(IPoint a, BaseVisitor b, Subband e, bool g)
        {
            point = a;
            visitor = b;
            fallback = e;
            flag = g;
        }
    }
    private sealed class ConditionalTarget : NodeVisitor
    {
        private readonly Subband value;
        private readonly bool flag;
        private readonly BaseVisitor visitor;
        internal ConditionalTarget(Subband a, bool b, BaseVisitor e)
        {
            value = a;
            flag = b;
            visitor = e;
        }
    }
}
