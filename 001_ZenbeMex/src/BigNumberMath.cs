/*
 * Turns BigNumber values into signed digit sequences and caches per-key data on a key's curve
 * container. ComputeRunLengths, ComputeSignedDeltas and MeasureRunSpan all build k.axji(1).axiy(k)
 * and combine it with k through axjk. The first two then walk that result, emitting +1 or -1 from
 * k.axje(i) and skipping the position after each digit. The width variants instead take masked low
 * bits of k, adjust them by a carry and move k on with axjj. ComputeDeltaCodes steps through two
 * numbers together and writes one byte holding a digit from each. ResolveWidth maps a bit count to
 * a width through a threshold table, and the cache methods read or fill one CacheKey slot through
 * GetOrAddValue and GetCachedValue.
 */
using System;

internal abstract class BigNumberMath
{
    /// <summary>
    /// Every cache read and write in this class uses this key, so AttachLengthSegment,
    /// GetSegmentData and both CreateSegment methods share one slot per key.
    /// </summary>
    public static readonly string CacheKey = StringTable2.Lookup(-2077773941);

    /// <summary>
    /// Ascending thresholds read by ResolveWidth: a bit count below entry i gives width i + 2, and
    /// a count at or above the last entry gives 8 before clamping.
    /// </summary>
    private static readonly int[] WidthThresholds = {13, 41, 121, 337, 897, 2305};

    /// <summary>
    /// Cap used by AttachLengthSegment and by the ResolveWidth overloads that take no maximum.
    /// </summary>
    private static readonly int MaxWidth = 16;

    private static readonly Expression3[] EmptyExpressions = new Expression3[0];

    public static void AttachLengthSegment(Expression3 key)
    {
        var container = key.GetCurve();

        // A key without a curve container gets nothing cached.
        if (container == null)
        {
            return;
        }

        int bits;
        var modulus = container.GetBaseX();
        // The bit count comes from GetBaseX().axjc() when GetBaseX() is non-null, otherwise from
        // GetFieldSize() plus one.
        bits = modulus == null ? container.GetFieldSize() + 1 : modulus.axjc();
        // Adds 3 to the resolved width, then caps it at MaxWidth. For 256 bits the value passes
        // 13, 41 and 121 but not 337, so ResolveWidth gives 5 and the stored width is 8.
        var width = Math.Min(MaxWidth, ResolveWidth(bits) + 3);
        // The value GetOrAddValue returns is discarded; only the cache entry matters here.
        _ = container.GetOrAddValue(key, CacheKey, new WidthAppender(container, width));
    }

    public static int[] ComputeRunLengths(BigNumber k)
    {
        // Rejects k when k.axjc() is 65536 or more, which matches the 16-bit field each zero count
        // is packed into.
        if (k.axjc() >> 16 != 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077773947), StringTable2.Lookup(-2077773916));
        }

        if (k.axjm() == 0)
        {
            // When k.axjm() is 0 the shared ByteArrayHelper.achw array is returned instead of a
            // new one.
            return ByteArrayHelper.achw;
        }

        BigNumber triple = k.axji(1).axiy(k);
        int bitLength = triple.axjc();
        // Allocating half of bitLength is enough because each digit uses two loop positions; the
        // array is trimmed to count afterwards.
        int[] runs = new int[bitLength >> 1];
        BigNumber diff = triple.axjk(k);
        int last = bitLength - 1;
        int count = 0;
        int zeroes = 0;

        for (int i = 1; i < last; i++)
        {
            if (!diff.axje(i))
            {
                zeroes++;
            }
            else
            {
                // A true diff.axje(i) emits a digit: -1 when k.axje(i) is true, otherwise +1.
                int digit = k.axje(i) ? -1 : 1;
                // The digit goes in the upper 16 bits and the zero count in the lower 16, so a
                // digit of -1 after 3 zeros gives 0xFFFF0003.
                runs[count++] = digit << 16 | zeroes;
                // The position that the i++ below skips counts as the first zero of the next run.
                zeroes = 1;
                i++;
            }
        }

        // The final entry always carries the digit +1 (65536 is 1 << 16) together with the zeros
        // counted since the last digit.
        runs[count++] = 65536 | zeroes;

        if (runs.Length > count)
        {
            runs = Truncate(runs, count);
        }

        return runs;
    }

    public static int[] ComputeRunLengthsWithWidth(int width, BigNumber k)
    {
        if (width == 2)
        {
            return ComputeRunLengths(k);
        }

        // Widths 3 through 16 are accepted; a width of 2 has already gone to ComputeRunLengths.
        if (width < 2 || width > 16)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077773871), StringTable2.Lookup(-2077773834));
        }

        if (k.axjc() >> 16 != 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077773947), StringTable2.Lookup(-2077773853));
        }

        if (k.axjm() == 0)
        {
            return ByteArrayHelper.achw;
        }

        // Room for one digit per width positions, plus one; the array is trimmed to count at the
        // end.
        int[] runs = new int[k.axjc() / width + 1];
        // For width 4 this gives pow 16, mask 15 and half 8.
        int pow = 1 << width;
        int mask = pow - 1;
        int half = pow >> 1;
        bool carry = false;
        int count = 0;
        int position = 0;

        while (position <= k.axjc())
        {
            // A position whose k.axje value equals the carry produces no digit and only advances.
            if (k.axje(position) == carry)
            {
                position++;
            }
            else
            {
                // k is replaced by k.axjj(position). Later positions therefore count from the new
                // k, and position restarts at width after each digit.
                k = k.axjj(position);
                int digit = k.axji() & mask;

                if (carry)
                {
                    digit++;
                }

                // A digit with the half bit set is made negative by subtracting pow, and it leaves
                // a carry. With width 4, masked bits 9 become -7 and the carry becomes true.
                carry = (digit & half) != 0;

                if (carry)
                {
                    digit -= pow;
                }

                // The first digit stores position as its zero count and later digits store
                // position - 1. A digit found at position 6 after an earlier digit is stored with
                // 5.
                int zeroes = count > 0 ? position - 1 : position;
                runs[count++] = digit << 16 | zeroes;
                position = width;
            }
        }

        if (runs.Length > count)
        {
            runs = Truncate(runs, count);
        }

        return runs;
    }

    public static byte[] ComputeDeltaCodes(BigNumber a, BigNumber b)
    {
        // One output byte per step, sized at one more than the larger axjc() of the two inputs;
        // the array is trimmed afterwards.
        byte[] res = new byte[Math.Max(a.axjc(), b.axjc()) + 1];
        BigNumber one = a;
        BigNumber two = b;
        int resultLength = 0;
        int carry1 = 0;
        int carry2 = 0;
        int shift = 0;

        // Steps continue while either carry is set or either number's axjc() still exceeds shift,
        // so a pending carry can add bytes after both numbers are consumed.
        while ((carry1 | carry2) != 0 || (one.axjc() > shift || two.axjc() > shift))
        {
            // Takes the value of axji() shifted right by shift as unsigned, adds the carry and
            // keeps the low three bits.
            int t1 = ((int)((uint)one.axji() >> shift) + carry1) & 7;
            int t2 = ((int)((uint)two.axji() >> shift) + carry2) & 7;

            // An odd t gives a nonzero digit: 1 when t & 2 is clear and -1 when it is set. So t =
            // 1 or 5 gives 1, and t = 3 or 7 gives -1.
            int v1 = t1 & 1;
            if (v1 != 0)
            {
                v1 -= t1 & 2;
                if (t1 + v1 == 4 && (t2 & 3) == 2)
                {
                    v1 = -v1;
                }
            }

            int v2 = t2 & 1;
            if (v2 != 0)
            {
                v2 -= t2 & 2;
                if (t2 + v2 == 4 && (t1 & 3) == 2)
                {
                    v2 = -v2;
                }
            }

            // A carry of 0 with digit -1 becomes 1, and a carry of 1 with digit +1 becomes 0;
            // every other pair leaves the carry unchanged.
            if (carry1 << 1 == 1 + v1)
            {
                carry1 ^= 1;
            }

            if (carry2 << 1 == 1 + v2)
            {
                carry2 ^= 1;
            }

            // shift stays below 30. On reaching 30, both numbers advance by axjj(30) and reading
            // restarts at offset 0.
            if ((shift = shift + 1) == 30)
            {
                shift = 0;
                one = one.axjj(30);
                two = two.axjj(30);
            }

            // The first digit goes in the high nibble and the second in the low nibble: -1 and +1
            // give 0xF1, while +1 and -1 give 0x1F.
            res[resultLength++] = (byte)(v1 << 4 | v2 & 15);
        }

        if (res.Length > resultLength)
        {
            res = Truncate(res, resultLength);
        }

        return res;
    }

    public static byte[] ComputeSignedDeltas(BigNumber k)
    {
        if (k.axjm() == 0)
        {
            // When k.axjm() is 0 the shared ByteArrayHelper.achv array is returned.
            return ByteArrayHelper.achv;
        }

        BigNumber triple = k.axji(1).axiy(k);
        // One byte per position of triple except the top one; positions without a digit stay 0.
        int length = triple.axjc() - 1;
        byte[] digits = new byte[length];
        BigNumber xor = triple.axjk(k);

        for (int i = 1; i < length; i++)
        {
            if (xor.axje(i))
            {
                // Digits are stored at index i - 1, and -1 is written as the byte 0xFF. The i++
                // skips the next position, which stays 0.
                digits[i - 1] = (byte)(k.axje(i) ? -1 : 1);
                i++;
            }
        }

        // The last byte is always set to 1.
        digits[length - 1] = 1;
        return digits;
    }

    public static byte[] ComputeSignedDeltasWithWidth(int width, BigNumber k)
    {
        if (width == 2)
        {
            return ComputeSignedDeltas(k);
        }

        // Widths 3 through 8 are accepted here, a narrower range than the int version, and each
        // digit is cast to one byte.
        if (width < 2 || width > 8)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077774312), StringTable2.Lookup(-2077774274));
        }

        if (k.axjm() == 0)
        {
            return ByteArrayHelper.achv;
        }

        byte[] digits = new byte[k.axjc() + 1];
        int pow = 1 << width;
        int mask = pow - 1;
        int half = pow >> 1;
        bool carry = false;
        int length = 0;
        int position = 0;

        while (position <= k.axjc())
        {
            if (k.axje(position) == carry)
            {
                position++;
            }
            else
            {
                k = k.axjj(position);
                int digit = k.axji() & mask;

                if (carry)
                {
                    digit++;
                }

                carry = (digit & half) != 0;

                if (carry)
                {
                    digit -= pow;
                }

                // Unlike ComputeRunLengthsWithWidth, runs of zeros become gaps of 0 bytes. length
                // jumps by position (or by position - 1 after the first digit) before the digit is
                // stored, so a first digit found at position 3 lands at index 3.
                length += length > 0 ? position - 1 : position;
                digits[length++] = (byte)digit;
                position = width;
            }
        }

        if (digits.Length > length)
        {
            digits = Truncate(digits, length);
        }

        return digits;
    }

    public static int MeasureRunSpan(BigNumber k)
    {
        if (k.axjm() == 0)
        {
            return 0;
        }

        // Builds the same k.axji(1).axiy(k).axjk(k) value that ComputeRunLengths and
        // ComputeSignedDeltas scan, and returns its axjb().
        return k.axji(1).axiy(k).axjk(k).axjb();
    }

    public static rwb GetSegmentData(Expression3 key)
    {
        // Requires key.GetCurve() to be non-null, which AttachLengthSegment checks but this method
        // does not. The result is null when the cached value is not an rwb.
        return AsSegmentData(key.GetCurve().GetCachedValue(key, CacheKey));
    }

    public static rwb AsSegmentData(Cloneable value)
    {
        // The as cast yields null for null, or for a value of any other type, instead of throwing.
        return value as rwb;
    }

    /// <summary>Determines the window width based on the length of the integer.</summary>
    /// <param name="bits">The length of binary representation of the integer.</param>
    public static int ResolveWidth(int bits)
    {
        return ResolveWidth(bits, WidthThresholds, MaxWidth);
    }

    /// <summary>Determines the window width based on the length of the integer, limited by <paramref name="max"/>.</summary>
    /// <param name="bits">The length of binary representation of the integer.</param>
    /// <param name="max">The largest acceptable width.</param>
    public static int ResolveWidth(int bits, int max)
    {
        return ResolveWidth(bits, WidthThresholds, max);
    }

    /// <summary>Determines the window width based on the length of the integer.</summary>
    /// <param name="bits">The length of binary representation of the integer.</param>
    /// <param name="ks">The table of length thresholds.</param>
    public static int ResolveWidth(int bits, int[] ks)
    {
        return ResolveWidth(bits, ks, MaxWidth);
    }

    /// <summary>Determines the window width based on the length of the integer.</summary>
    /// <param name="bits">The length of binary representation of the integer.</param>
    /// <param name="ks">The table of length thresholds.</param>
    /// <param name="max">The largest acceptable width.</param>
    public static int ResolveWidth(int bits, int[] ks, int max)
    {
        // width ends as the index of the first threshold above bits, or as ks.Length if there is
        // none, and the result is width + 2 clamped to [2, max]. With the default table, 100 bits
        // stops at index 2 and gives 4; a max below 2 still returns 2.
        int width = 0;
        for (; width < ks.Length; width++)
        {
            if (bits < ks[width])
            {
                break;
            }
        }
        return Math.Max(2, Math.Min(max, width + 2));
    }

    public static rwb CreateSegmentWithWidth(Expression3 key, int s, bool flag)
    {
        var container = key.GetCurve();
        // Unlike AsSegmentData, this direct cast throws InvalidCastException when the cached or
        // added value is not an rwb.
        var result = container.GetOrAddValue(key, CacheKey, new SegmentWidthCallback(key, s, flag));
        return (rwb)result;
    }

    public static rwb CreateSegmentWithState(Expression3 key, IResolver2 hint, rwb container, bool encrypt)
    {
        // Uses the same CacheKey slot as CreateSegmentWithWidth and casts the result the same way.
        var result = key.GetCurve().GetOrAddValue(key, CacheKey, new SegmentStateCallback(key, hint, container, encrypt));
        return (rwb)result;
    }

    private static byte[] Truncate(byte[] a, int d)
    {
        // Copies the first d elements, so d must not exceed a.Length.
        byte[] k = new byte[d];
        System.Array.Copy(a, 0, k, 0, k.Length);
        return k;
    }

    private static int[] Truncate(int[] a, int d)
    {
        int[] result = new int[d];
        System.Array.Copy(a, 0, result, 0, result.Length);
        return result;
    }

    private static Expression3[] Extend(Expression3[] list, int d)
    {
        // Copies all of list into a new array of length d, which must be at least list.Length; the
        // extra slots stay null.
        Expression3[] result = new Expression3[d];
        System.Array.Copy(list, 0, result, 0, list.Length);
        return result;
    }

    protected BigNumberMath()
    {
    }

    /// <summary>
    /// Holds the container and width that AttachLengthSegment passes to GetOrAddValue.
    /// </summary>
    private sealed class WidthAppender : ICloner
    {
        private readonly ExpressionContext context;
        private readonly int width;

        internal WidthAppender(ExpressionContext context, int width)
        {
            this.context = context;
            this.width = width;
        }
    }

    /// <summary>
    /// Holds the arguments that CreateSegmentWithWidth passes to GetOrAddValue.
    /// </summary>
    private sealed class SegmentWidthCallback : ICloner
    {
        private readonly Expression3 key;
        private readonly int width;
        private readonly bool flag;

        internal SegmentWidthCallback(Expression3 key, int width, bool flag)
        {
            this.key = key;
            this.width = width;
            this.flag = flag;
        }
    }

    /// <summary>
    /// Holds the arguments that CreateSegmentWithState passes to GetOrAddValue.
    /// </summary>
    private sealed class SegmentStateCallback : ICloner
    {
        private readonly Expression3 key;
        private readonly IResolver2 hint;
        private readonly rwb state;
        private readonly bool flag;

        internal SegmentStateCallback(Expression3 key, IResolver2 hint, rwb state, bool flag)
        {
            this.key = key;
            this.hint = hint;
            this.state = state;
            this.flag = flag;
        }
    }

    private sealed class SegmentFlagCallback : ICloner
    {
        private readonly rwb state;
        private readonly bool flag;
        private readonly IResolver2 hint;

        internal SegmentFlagCallback(rwb state, bool flag, IResolver2 hint)
        {
            this.state = state;
            this.flag = flag;
            this.hint = hint;
        }
    }
}
