/// <summary>
/// Arithmetic in a binary field of degree 239, with each element held as four 64-bit words.
/// Products and squares are first built unreduced in eight words and then folded by Reduce, whose
/// last step applies x^239 = x^158 + 1. MultiplyRaw splits operands into 60-bit limbs, multiplies
/// them carry-free in MultiplyWordAccumulate and repacks the result. Invert and Exponentiate are
/// chains of squarings and Multiply calls. Several helpers XOR into their output instead of
/// overwriting it, so callers must zero or seed it first; every extended buffer needs eight words.
/// </summary>
internal static class BinaryFieldMath3
{
    /// <summary>
    /// Field addition is XOR, so z = x + y. Each word is read before it is written, so z may alias
    /// x or y.
    /// </summary>
    public static void Xor4(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] = x[0] ^ y[0];
        z[1] = x[1] ^ y[1];
        z[2] = x[2] ^ y[2];
        z[3] = x[3] ^ y[3];
    }

    /// <summary>
    /// Adds both x and y into z, giving z + x + y.
    /// </summary>
    public static void XorAccumulate4(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] ^= x[0] ^ y[0];
        z[1] ^= x[1] ^ y[1];
        z[2] ^= x[2] ^ y[2];
        z[3] ^= x[3] ^ y[3];
    }

    /// <summary>
    /// Eight-word form, used to add unreduced products and squares into an extended accumulator.
    /// </summary>
    public static void Xor8(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] = x[0] ^ y[0];
        z[1] = x[1] ^ y[1];
        z[2] = x[2] ^ y[2];
        z[3] = x[3] ^ y[3];
        z[4] = x[4] ^ y[4];
        z[5] = x[5] ^ y[5];
        z[6] = x[6] ^ y[6];
        z[7] = x[7] ^ y[7];
    }

    /// <summary>
    /// Writes x + 1: only bit 0, the constant term, flips, and the other words are copied.
    /// </summary>
    public static void CopyWithUnit(ulong[] x, ulong[] z)
    {
        z[0] = x[0] ^ 1UL;
        z[1] = x[1];
        z[2] = x[2];
        z[3] = x[3];
    }

    /// <summary>
    /// Adds x into z (z ^= x) rather than copying it; Exponentiate relies on this accumulation.
    /// </summary>
    public static void XorCopy(ulong[] x, ulong[] z)
    {
        z[0] ^= x[0];
        z[1] ^= x[1];
        z[2] ^= x[2];
        z[3] ^= x[3];
    }

    /// <summary>
    /// 239 is the field degree, the same bit count that Reduce masks its result to.
    /// </summary>
    public static ulong[] DecodeElement(BigNumber x)
    {
        return ArrayFactory.FromBigNumber(239, x);
    }

    /// <summary>
    /// Computes x + x^4 + x^16 + ... + x^(4^119). z starts as x, and each pass squares twice and
    /// adds x back. The loop runs for i = 1, 3, ..., 237, which is 119 passes. After one pass z =
    /// x^4 + x, and after n passes the sum has n + 1 terms.
    /// </summary>
    public static void Exponentiate(ulong[] x, ulong[] z)
    {
        ulong[] tt = BigIntArithmetic.CreateExtended();

        BigIntArithmetic.Copy(x, z);

        for (int i = 1; i < 239; i += 2)
        {
            SquareRaw(z, tt);
            Reduce(tt, z);
            SquareRaw(z, tt);
            Reduce(tt, z);

            XorCopy(x, z);
        }
    }

    /// <summary>
    /// Computes x^(2^239 - 2), which is the inverse of x, so a zero input is rejected first.
    /// </summary>
    public static void Invert(ulong[] x, ulong[] z)
    {
        if (BigIntArithmetic.IsZero(x))
        {
            throw new System.InvalidOperationException();
        }

        ulong[] t0 = BigIntArithmetic.Create(), t1 = BigIntArithmetic.Create();
        // Counting the ones in the exponent along the chain: 2 (x^3), 3, 6, 7, 14, 28, 29, 58, 59,
        // 118, 119, then 238 after 119 squarings. The last SquareReduced shifts them to 2^239 - 2.
        SquareReduced(x, t0);
        Multiply(t0, x, t0);
        SquareReduced(t0, t0);
        Multiply(t0, x, t0);
        SquareRepeated(t0, 3, t1);
        Multiply(t1, t0, t1);
        SquareReduced(t1, t1);
        Multiply(t1, x, t1);
        SquareRepeated(t1, 7, t0);
        Multiply(t0, t1, t0);
        SquareRepeated(t0, 14, t1);
        Multiply(t1, t0, t1);
        SquareReduced(t1, t1);
        Multiply(t1, x, t1);
        SquareRepeated(t1, 29, t0);
        Multiply(t0, t1, t0);
        SquareReduced(t0, t0);
        Multiply(t0, x, t0);
        SquareRepeated(t0, 59, t1);
        Multiply(t1, t0, t1);
        SquareReduced(t1, t1);
        Multiply(t1, x, t1);
        SquareRepeated(t1, 119, t0);
        Multiply(t0, t1, t0);
        SquareReduced(t0, z);
    }

    /// <summary>
    /// Builds the unreduced product in a fresh buffer and then reduces it, so z may be x or y, as
    /// in Multiply(t0, x, t0).
    /// </summary>
    public static void Multiply(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong[] tt = BigIntArithmetic.CreateExtended();
        MultiplyRaw(x, y, tt);
        Reduce(tt, z);
    }

    /// <summary>
    /// Adds the unreduced product into the eight-word accumulator z and leaves reduction to the
    /// caller.
    /// </summary>
    public static void MultiplyXor(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong[] tt = BigIntArithmetic.CreateExtended();
        MultiplyRaw(x, y, tt);
        Xor8(z, tt, z);
    }

    public static void MultiplyInto(ulong[] x, ulong[] y, ulong[] z)
    {
        // The clear is required because MultiplyRaw only XORs into its output.
        System.Array.Clear(z, 0, 8);
        MultiplyRaw(x, y, z);
    }

    /// <summary>
    /// Reduces an eight-word polynomial of up to 477 bits. Since x^256 = x^17 * x^239 = x^175 +
    /// x^17, each bit 256 + j is XORed into bits j + 17 and j + 175. The 17/47 shifts split those
    /// positions across words; for example, bit 448 lands on 209 and 367. Word 7 is folded first,
    /// because its images land partly in words 4 to 6, which are folded after it.
    /// </summary>
    public static void Reduce(ulong[] x, ulong[] z)
    {
        // Keeps bits 0..46 of word 3, which are field bits 192..238.
        const ulong M = 0x00007FFFFFFFFFFFUL;

        ulong z0 = x[0], z1 = x[1], z2 = x[2], z3 = x[3];
        ulong t0 = x[4], t1 = x[5], t2 = x[6], t3 = x[7];

        z3 ^= t3 << 17;
        t0 ^= t3 >> 47;
        t1 ^= t3 << 47;
        t2 ^= t3 >> 17;

        z2 ^= t2 << 17;
        z3 ^= t2 >> 47;
        t0 ^= t2 << 47;
        t1 ^= t2 >> 17;

        z1 ^= t1 << 17;
        z2 ^= t1 >> 47;
        z3 ^= t1 << 47;
        t0 ^= t1 >> 17;

        z0 ^= t0 << 17;
        z1 ^= t0 >> 47;
        z2 ^= t0 << 47;
        z3 ^= t0 >> 17;

        // Bits 239..255 fold once more by x^239 = x^158 + 1: into bit 0, and via the shift by 30
        // in word 2 into bit 158. At most 17 bits move, reaching bit 174 at most, so nothing
        // carries further.
        ulong c = z3 >> 47;
        z[0] = z0 ^ c;
        z[1] = z1;
        z[2] = z2 ^ (c << 30);
        z[3] = z3 & M;
    }

    /// <summary>
    /// Applies the final fold of Reduce in place at zOff, for an element whose only excess bits lie
    /// in word 3.
    /// </summary>
    public static void FoldTop(ulong[] z, int zOff)
    {
        const ulong M = 0x00007FFFFFFFFFFFUL;

        ulong c = z[zOff + 3] >> 47;
        z[zOff + 0] ^= c;
        z[zOff + 2] ^= c << 30;
        z[zOff + 3] = z[zOff + 3] & M;
    }

    /// <summary>
    /// Pairs of input words go through InterleavePair64, which returns c0 and c2 and outputs c1 and
    /// c3 through out parameters. c0 and c2 are regrouped by 15- and 49-bit shifts into c0, c2, c5,
    /// c4 (lowest word first). Copies are XORed in at bit offsets 39 and 120, the sum is reduced,
    /// and c1 and c3 are added unshifted.
    /// </summary>
    public static void SquareCarry(ulong[] x, ulong[] z)
    {
        ulong c0 = BitInterleaver.InterleavePair64(x[0], x[1], out ulong c1);
        ulong c2 = BitInterleaver.InterleavePair64(x[2], x[3], out ulong c3);

        ulong c4 = c2 >> 49, c5 = c0 >> 49 | (c2 << 15);
        c2 ^= (c0 << 15);

        ulong[] zz = BigIntArithmetic.CreateExtended();

        int[] shifts = new int[]{ 39, 120 };

        for (int i = 0; i < shifts.Length; ++i)
        {
            // Example: offset 120 gives w = 1 and s = 56. The shifts >> -s act as >> (64 - s),
            // because C# keeps six bits of the count; this holds because s is 39 or 56, never 0.
            int w = shifts[i] >> 6, s = shifts[i] & 0x3F;

            zz[w + 0] ^= (c0 << s);
            zz[w + 1] ^= (c2 << s) | (c0 >> -s);
            zz[w + 2] ^= (c5 << s) | (c2 >> -s);
            zz[w + 3] ^= (c4 << s) | (c5 >> -s);
            zz[w + 4] ^= (c4 >> -s);
        }

        Reduce(zz, z);
        z[0] ^= c1;
        z[1] ^= c3;
    }

    /// <summary>
    /// Squares into a fresh buffer and then reduces, so z may be x, as in SquareReduced(t0, t0).
    /// </summary>
    public static void SquareReduced(ulong[] x, ulong[] z)
    {
        ulong[] tt = BigIntArithmetic.CreateExtended();
        SquareRaw(x, tt);
        Reduce(tt, z);
    }

    /// <summary>
    /// Adds the unreduced square of x into the eight-word z.
    /// </summary>
    public static void SquareAccumulate(ulong[] x, ulong[] z)
    {
        ulong[] tt = BigIntArithmetic.CreateExtended();
        SquareRaw(x, tt);
        Xor8(z, tt, z);
    }

    /// <summary>
    /// Writes the unreduced square directly into z, which must hold eight words.
    /// </summary>
    public static void SquareRawCopy(ulong[] x, ulong[] z)
    {
        SquareRaw(x, z);
    }

    /// <summary>
    /// Squares y times: once before the loop and y - 1 times inside it. For example, y = 3 squares
    /// first, then loops for y = 2 and y = 1. A y of 1 or less still squares once.
    /// </summary>
    public static void SquareRepeated(ulong[] x, int y, ulong[] z)
    {
        ulong[] tt = BigIntArithmetic.CreateExtended();
        SquareRaw(x, tt);
        Reduce(tt, z);

        while (--y > 0)
        {
            SquareRaw(z, tt);
            Reduce(tt, z);
        }
    }

    /// <summary>
    /// Returns the XOR of bits 0, 81 and 162: x[1] &gt;&gt; 17 brings bit 81 down to bit 0, and
    /// x[2] &gt;&gt; 34 brings bit 162 down.
    /// </summary>
    public static uint GetLowBit(ulong[] x)
    {
        return (uint)(x[0] ^ (x[1] >> 17) ^ (x[2] >> 34)) & 1U;
    }

    /// <summary>
    /// Packs eight 60-bit limbs into 64-bit words. Limb i starts at bit 60i, so word i takes limb i
    /// shifted right by 4i plus the low bits of limb i + 1 shifted left by 60 - 4i. For example,
    /// word 1 gets bits 64..119 from limb 1 and bits 120..127 from limb 2.
    /// </summary>
    private static void CompactExtension(ulong[] z)
    {
        ulong z0 = z[0], z1 = z[1], z2 = z[2], z3 = z[3], z4 = z[4], z5 = z[5], z6 = z[6], z7 = z[7];

        z[0] = z0 ^ (z1 << 60);
        z[1] = (z1 >> 4) ^ (z2 << 56);
        z[2] = (z2 >> 8) ^ (z3 << 52);
        z[3] = (z3 >> 12) ^ (z4 << 48);
        z[4] = (z4 >> 16) ^ (z5 << 44);
        z[5] = (z5 >> 20) ^ (z6 << 40);
        z[6] = (z6 >> 24) ^ (z7 << 36);
        z[7] = (z7 >> 28);
    }

    /// <summary>
    /// Limbs start at bits 0, 60, 120 and 180. The top limb is unmasked and holds bits 180..255,
    /// which is 59 bits for a reduced element. Keeping every limb below 2^61 is what lets the table
    /// and the overflow fix in MultiplyWordAccumulate work.
    /// </summary>
    private static void ExpandLimbs(ulong[] x, ulong[] zz)
    {
        ulong x0 = x[0], x1 = x[1], x2 = x[2], x3 = x[3];

        zz[0] = (x0) & 0x0FFFFFFFFFFFFFFFUL;
        zz[1] = (x0 >> 60 ^ (x1 << 4)) & 0x0FFFFFFFFFFFFFFFUL;
        zz[2] = (x1 >> 56 ^ (x2 << 8)) & 0x0FFFFFFFFFFFFFFFUL;
        zz[3] = (x2 >> 52 ^ (x3 << 12));
    }

    /// <summary>
    /// Karatsuba-style product. The four diagonal limb products are XORed at overlapping offsets
    /// 0..3 and spread by the prefix-XOR loops. Then the cross products of the half sums are added.
    /// z must start zeroed, since every write is an XOR. z holds 60-bit slots until
    /// CompactExtension packs them.
    /// </summary>
    private static void MultiplyRaw(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong[] a = new ulong[4], b = new ulong[4];
        ExpandLimbs(x, a);
        ExpandLimbs(y, b);
        ulong[] t0 = new ulong[8];
        MultiplyWordAccumulate(t0, a[0], b[0], z, 0);
        MultiplyWordAccumulate(t0, a[1], b[1], z, 1);
        MultiplyWordAccumulate(t0, a[2], b[2], z, 2);
        MultiplyWordAccumulate(t0, a[3], b[3], z, 3);

        for (int i = 5; i > 0; --i)
        {
            z[i] ^= z[i - 1];
        }

        MultiplyWordAccumulate(t0, a[0] ^ a[1], b[0] ^ b[1], z, 1);
        MultiplyWordAccumulate(t0, a[2] ^ a[3], b[2] ^ b[3], z, 3);

        for (int i = 7; i > 1; --i)
        {
            z[i] ^= z[i - 2];
        }

        ulong a0a2 = a[0] ^ a[2], a1a3 = a[1] ^ a[3];
        ulong b0b2 = b[0] ^ b[2], b1b3 = b[1] ^ b[3];

        MultiplyWordAccumulate(t0, a0a2 ^ a1a3, b0b2 ^ b1b3, z, 3);

        // The two half-sum products overlap in mp and are added as mp0, mp0^mp1, mp1^mp2, mp2 at
        // slots 2..5.
        ulong[] mp = new ulong[3];
        MultiplyWordAccumulate(t0, a0a2, b0b2, mp, 0);
        MultiplyWordAccumulate(t0, a1a3, b1b3, mp, 1);

        ulong mp0 = mp[0], mp1 = mp[1], mp2 = mp[2];
        z[2] ^= mp0;
        z[3] ^= mp0 ^ mp1;
        z[4] ^= mp2 ^ mp1;
        z[5] ^= mp2;

        CompactExtension(z);
    }

    /// <summary>
    /// Carry-free product of two limbs below 2^60, XORed into slots zOff and zOff + 1. t[j] holds U
    /// times the 3-bit polynomial j. t[0] is never written here, so it must arrive as zero, which
    /// the new array in MultiplyRaw ensures. T is consumed in six-bit groups, two lookups per
    /// group.
    /// </summary>
    private static void MultiplyWordAccumulate(ulong[] t, ulong T, ulong U, ulong[] z, int zOff)
    {
        t[1] = U;
        t[2] = t[1] << 1;
        t[3] = t[2] ^ U;
        t[4] = t[2] << 1;
        t[5] = t[4] ^ U;
        t[6] = t[3] << 1;
        t[7] = t[6] ^ U;

        uint u = (uint)T;
        ulong z0 = t[u & 7] ^ (t[(u >> 3) & 7] << 3);
        ulong z1 = 0;

        for (int k = 54; k > 0; k -= 6)
        {
            u = (uint)(T >> k);
            ulong g = t[u & 7] ^ (t[(u >> 3) & 7] << 3);
            z0 ^= (g << k);
            // k runs from 54 down to 6, so >> -k equals >> (64 - k) and picks up the bits that g
            // << k pushed out of z0.
            z1 ^= (g >> -k);
        }

        // t[4..7] contain U << 2, and the extra << 3 pushes U's bit 59 past bit 63 and drops it.
        // The mask picks bit 5 of each six-bit group of T, and the sign shift turns U's bit 59
        // into all ones or all zeros. For example, T bit 5 times U bit 59 gives product bit 64,
        // which >> 5 restores at bit 0 of z1.
        z1 ^= (T & 0x0820820820820820UL & (ulong)((long)(U << 4) >> 63)) >> 5;

        // The result is stored in limb form: the low 60 bits go to slot zOff and bits 60..119 to
        // slot zOff + 1.
        z[zOff + 0] ^= z0 & 0x0FFFFFFFFFFFFFFFUL;
        z[zOff + 1] ^= (z0 >> 60) ^ (z1 << 4);
    }

    /// <summary>
    /// Fills eight words of z from the four words of x; SquareReduced and SquareRepeated pass this
    /// to Reduce.
    /// </summary>
    private static void SquareRaw(ulong[] x, ulong[] z)
    {
        BitInterleaver.SpreadArray(x, 0, 4, z, 0);
    }
}
