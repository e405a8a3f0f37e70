/*
 * Scalar arithmetic on multi-word values built around the fixed constant Order. Values arrive as
 * byte arrays or as arrays of 32-bit words and pass between the two forms through BitPacker3
 * helpers. ReduceScalar and ReduceScalarHigh fold a wide byte value down to 32 bytes using signed
 * 28-bit limbs and carry passes. ReduceWideScalar builds a 12-word value, packs it to 48 bytes and
 * runs it through ReduceScalar. TrySqrtRatio runs a bounded loop on 16-word and 4-word arrays
 * seeded from Order, OrderSquared and its input; no state is kept between calls beyond the two
 * read-only tables.
 */
using System;

internal static class Ed25519Math
{
    /// <summary>
    /// Eight 32-bit words. It is the bound IsCanonicalScalar tests against, the value
    /// ReduceWideScalar and ConditionalNegate pass to helpers, and the source of u0 and xm in
    /// TrySqrtRatio.
    /// </summary>
    static readonly UInt32[] Order =
    {
        0x5CF5D3ED, 0x5812631A, 0xA2F79CD6, 0x14DEF9DE, 0x00000000, 0x00000000, 0x00000000, 0x10000000
    };

    /// <summary>
    /// Sixteen 32-bit words copied in full to start x in TrySqrtRatio; nothing writes to it, so
    /// each call begins from the same value.
    /// </summary>
    static readonly UInt32[] OrderSquared =
    {
        0xAB128969, 0xE2EDF685, 0x2298A31D, 0x68039276, 0xD217F5BE, 0x3DCEEC73, 0x1B7C309A, 0xA1B39941, 0x4B9EBA7D, 0xCB024C63,
        0xD45EF39A, 0x029BDF3B, 0x00000000, 0x00000000, 0x00000000, 0x01000000
    };

    /// <summary>
    /// LoadWords runs before the test, so target is filled from source whether the method returns
    /// true or false; the result is the negation of what BigIntArithmetic.eblu reports for target
    /// and Order.
    /// </summary>
    internal static bool IsCanonicalScalar(byte[] source, UInt32[] target)
    {
        LoadWords(source, target);
        return !BigIntArithmetic.eblu(target, Order);
    }

    internal static void LoadWords(byte[] source, UInt32[] target)
    {
        BitPacker3.exwt(source, 0, target, 0, 8);
    }

    /// <summary>
    /// The digits come from Order, not from any caller value; size and target go straight to
    /// BitPacking.Unpack.
    /// </summary>
    internal static void WriteSignedDigits(int size, sbyte[] target)
    {
        BitPacking.Unpack(Order, size, target);
    }

    /// <summary>
    /// a and b feed BigIntArithmetic.eblv, which writes the 12-word scratch t; r receives eight
    /// words loaded from the 32 bytes that ReduceScalar returns.
    /// </summary>
    internal static void ReduceWideScalar(UInt32[] a, UInt32[] b, UInt32[] r)
    {
        var t = new UInt32[12];

        BigIntArithmetic.eblv(a, b, t);

        // Cast to int, b[3] is negative exactly when its top bit is set, e.g. 0x80000000 becomes
        // -2147483648; only then is t adjusted at word offset 4, with Order first and a second.
        if ((int) b[3] < 0)
        {
            BigIntArithmetic.eblr(Order, 0, t, 4, 0u);
            BigIntArithmetic.eblr(a, 0, t, 4, 0);
        }

        // Twelve words give 48 bytes, the width ReduceScalar reads.
        var temp = new byte[48];
        BitPacker3.exwt(t, 0, 12, temp, 0);

        LoadWords(ReduceScalar(temp), r);
    }

    /// <summary>
    /// Each tN is a signed 28-bit limb: x &gt;&gt; 28 is its carry into the next limb and x &amp;=
    /// 0xFFFFFFF keeps the low 28 bits, e.g. 0x12345678A splits into carry 0x12 and limb 0x345678A.
    /// </summary>
    internal static Byte[] ReduceScalar(byte[] s)
    {
        Int64 t0, t1, t2, t3, t4, t5, t6, t7, t8, t9, t10, t11, t12, t13;
        var r = new byte[32];

        // The read offsets advance 7 bytes per pair of limbs, i.e. 56 bits for two 28-bit limbs,
        // and every second read is shifted left 4 to line up with its limb position.
        t0 = BitPacker3.exwv(s, 0);
        t1 = BitPacker3.exwu(s, 4) << 4;
        t2 = BitPacker3.exwv(s, 7);
        t3 = BitPacker3.exwu(s, 11) << 4;
        t4 = BitPacker3.exwv(s, 14);
        t5 = BitPacker3.exwu(s, 18) << 4;
        t6 = BitPacker3.exwv(s, 21);
        t7 = BitPacker3.exwu(s, 25) << 4;
        t8 = BitPacker3.exwv(s, 28);
        t9 = BitPacker3.exwu(s, 32) << 4;
        t10 = BitPacker3.exwv(s, 35);
        t11 = BitPacker3.exwu(s, 39) << 4;
        t12 = BitPacker3.exwv(s, 42);
        t13 = BitPacker3.exwt(s, 46) << 4;
        // Working down from the top limb, each limb is first given the carry of the limb below,
        // then subtracted, times five fixed multipliers, from the five limbs that start nine
        // positions lower: t13 goes into t4 to t8, t12 into t3 to t7, and so on.
        t13 += t12 >> 28;
        t12 &= 0xFFFFFFF;
        t4 -= t13*-50998291;
        t5 -= t13*19280294;
        t6 -= t13*127719000;
        t7 -= t13*-6428113;
        t8 -= t13*5343;
        t12 += t11 >> 28;
        t11 &= 0xFFFFFFF;
        t3 -= t12*-50998291;
        t4 -= t12*19280294;
        t5 -= t12*127719000;
        t6 -= t12*-6428113;
        t7 -= t12*5343;
        t11 += t10 >> 28;
        t10 &= 0xFFFFFFF;
        t2 -= t11*-50998291;
        t3 -= t11*19280294;
        t4 -= t11*127719000;
        t5 -= t11*-6428113;
        t6 -= t11*5343;
        t10 += t9 >> 28;
        t9 &= 0xFFFFFFF;
        t1 -= t10*-50998291;
        t2 -= t10*19280294;
        t3 -= t10*127719000;
        t4 -= t10*-6428113;
        t5 -= t10*5343;
        // t7 and t8 carry upward before t9 is folded, so t9 holds everything above the ninth limb.
        t8 += t7 >> 28;
        t7 &= 0xFFFFFFF;
        t9 += t8 >> 28;
        t8 &= 0xFFFFFFF;

        // t15 is bit 27 of t8, the top bit of a 28-bit limb, e.g. t8 = 0x8000000 gives 1; it is
        // added to t9 before the last fold and subtracted again after the carry pass.
        var t15 = t8 >> 27 & 1;
        t9 += t15;

        t0 -= t9*-50998291;
        t1 -= t9*19280294;
        t2 -= t9*127719000;
        t3 -= t9*-6428113;
        t4 -= t9*5343;

        // Full carry pass from t0 up to t8; the carry out of t8 replaces t9 rather than adding to
        // it, since t9's earlier value has already been folded away.
        t1 += t0 >> 28;
        t0 &= 0xFFFFFFF;
        t2 += t1 >> 28;
        t1 &= 0xFFFFFFF;
        t3 += t2 >> 28;
        t2 &= 0xFFFFFFF;
        t4 += t3 >> 28;
        t3 &= 0xFFFFFFF;
        t5 += t4 >> 28;
        t4 &= 0xFFFFFFF;
        t6 += t5 >> 28;
        t5 &= 0xFFFFFFF;
        t7 += t6 >> 28;
        t6 &= 0xFFFFFFF;
        t8 += t7 >> 28;
        t7 &= 0xFFFFFFF;
        t9 = t8 >> 28;
        t8 &= 0xFFFFFFF;

        // t9 is now the signed leftover; ANDing with -1 keeps each multiplier whole and ANDing
        // with 0 gives zero, so a t9 of -1 adds the multipliers back in and a t9 of 0 changes
        // nothing, with no branch.
        t9 -= t15;

        t0 += t9 & (-50998291);
        t1 += t9 & 19280294;
        t2 += t9 & 127719000;
        t3 += t9 & (-6428113);
        t4 += t9 & 5343;

        // Second carry pass spreads that correction; t8 is left unmasked because it is written
        // last as a full 32-bit word.
        t1 += t0 >> 28;
        t0 &= 0xFFFFFFF;
        t2 += t1 >> 28;
        t1 &= 0xFFFFFFF;
        t3 += t2 >> 28;
        t2 &= 0xFFFFFFF;
        t4 += t3 >> 28;
        t3 &= 0xFFFFFFF;
        t5 += t4 >> 28;
        t4 &= 0xFFFFFFF;
        t6 += t5 >> 28;
        t5 &= 0xFFFFFFF;
        t7 += t6 >> 28;
        t6 &= 0xFFFFFFF;
        t8 += t7 >> 28;
        t7 &= 0xFFFFFFF;

        // Limb pairs are joined into 56-bit values written at byte offsets 0, 7, 14 and 21, and t8
        // fills from offset 28, completing the 32 bytes.
        BitPacker3.exwt((ulong) (t0 | (t1 << 28)), r, 0);
        BitPacker3.exwt((ulong) (t2 | (t3 << 28)), r, 7);
        BitPacker3.exwt((ulong) (t4 | (t5 << 28)), r, 14);
        BitPacker3.exwt((ulong) (t6 | (t7 << 28)), r, 21);
        BitPacker3.exwu((UInt32) t8, r, 28);

        return r;
    }

    /// <summary>
    /// Same fold-and-carry scheme as ReduceScalar for a 64-byte value, but the variable numbers do
    /// not follow limb order: by read offset the limbs run t19, t1, t3, t5, t7, t9, t11, t13, t15,
    /// t0, t17, t4, t18, t2, t8, t12, t14, t16, with byte 63 alone in t10 as the top limb.
    /// </summary>
    internal static Byte[] ReduceScalarHigh(byte[] s)
    {
        Int64 t0, t1, t2, t3, t4, t5, t7, t8, t9, t11, t12, t13, t14, t15, t16, t17, t18, t19;
        var r = new byte[32];

        t19 = BitPacker3.exwv(s, 0);
        t1 = BitPacker3.exwu(s, 4) << 4;
        t3 = BitPacker3.exwv(s, 7);
        t5 = BitPacker3.exwu(s, 11) << 4;
        t7 = BitPacker3.exwv(s, 14);
        t9 = BitPacker3.exwu(s, 18) << 4;
        t11 = BitPacker3.exwv(s, 21);
        t13 = BitPacker3.exwu(s, 25) << 4;
        t15 = BitPacker3.exwv(s, 28);
        t0 = BitPacker3.exwu(s, 32) << 4;
        t17 = BitPacker3.exwv(s, 35);
        t4 = BitPacker3.exwu(s, 39) << 4;
        t18 = BitPacker3.exwv(s, 42);
        t2 = BitPacker3.exwu(s, 46) << 4;
        t8 = BitPacker3.exwv(s, 49);
        t12 = BitPacker3.exwu(s, 53) << 4;
        t14 = BitPacker3.exwv(s, 56);
        t16 = BitPacker3.exwu(s, 60) << 4;

        // The top byte is folded first, into t0, t17, t4, t18 and t2, the five limbs starting nine
        // positions lower.
        Int64 t10 = s[63];

        t0 -= t10*-50998291;
        t17 -= t10*19280294;
        t4 -= t10*127719000;
        t18 -= t10*-6428113;
        t2 -= t10*5343;
        // Limbs are then folded from position 17 down to position 10, each taking the carry of the
        // limb below before it is folded, the same order ReduceScalar uses.
        t16 += t14 >> 28;
        t14 &= 0xFFFFFFF;
        t15 -= t16*-50998291;
        t0 -= t16*19280294;
        t17 -= t16*127719000;
        t4 -= t16*-6428113;
        t18 -= t16*5343;
        t13 -= t14*-50998291;
        t15 -= t14*19280294;
        t0 -= t14*127719000;
        t17 -= t14*-6428113;
        t4 -= t14*5343;
        t12 += t8 >> 28;
        t8 &= 0xFFFFFFF;
        t11 -= t12*-50998291;
        t13 -= t12*19280294;
        t15 -= t12*127719000;
        t0 -= t12*-6428113;
        t17 -= t12*5343;
        t9 -= t8*-50998291;
        t11 -= t8*19280294;
        t13 -= t8*127719000;
        t15 -= t8*-6428113;
        t0 -= t8*5343;
        t2 += t18 >> 28;
        t18 &= 0xFFFFFFF;
        t7 -= t2*-50998291;
        t9 -= t2*19280294;
        t11 -= t2*127719000;
        t13 -= t2*-6428113;
        t15 -= t2*5343;
        t18 += t4 >> 28;
        t4 &= 0xFFFFFFF;
        t5 -= t18*-50998291;
        t7 -= t18*19280294;
        t9 -= t18*127719000;
        t11 -= t18*-6428113;
        t13 -= t18*5343;
        t4 += t17 >> 28;
        t17 &= 0xFFFFFFF;
        t3 -= t4*-50998291;
        t5 -= t4*19280294;
        t7 -= t4*127719000;
        t9 -= t4*-6428113;
        t11 -= t4*5343;
        t17 += t0 >> 28;
        t0 &= 0xFFFFFFF;
        t1 -= t17*-50998291;
        t3 -= t17*19280294;
        t5 -= t17*127719000;
        t7 -= t17*-6428113;
        t9 -= t17*5343;
        t15 += t13 >> 28;
        t13 &= 0xFFFFFFF;
        t0 += t15 >> 28;
        t15 &= 0xFFFFFFF;

        // t20 plays the part of t15 in ReduceScalar: bit 27 of the ninth-position limb, added
        // before the last fold and removed after the carry pass.
        var t20 = t15 >> 27 & 1;
        t0 += t20;

        t19 -= t0*-50998291;
        t1 -= t0*19280294;
        t3 -= t0*127719000;
        t5 -= t0*-6428113;
        t7 -= t0*5343;
        t1 += t19 >> 28;
        t19 &= 0xFFFFFFF;
        t3 += t1 >> 28;
        t1 &= 0xFFFFFFF;
        t5 += t3 >> 28;
        t3 &= 0xFFFFFFF;
        t7 += t5 >> 28;
        t5 &= 0xFFFFFFF;
        t9 += t7 >> 28;
        t7 &= 0xFFFFFFF;
        t11 += t9 >> 28;
        t9 &= 0xFFFFFFF;
        t13 += t11 >> 28;
        t11 &= 0xFFFFFFF;
        t15 += t13 >> 28;
        t13 &= 0xFFFFFFF;
        t0 = t15 >> 28;
        t15 &= 0xFFFFFFF;
        // As in ReduceScalar, a t0 of -1 adds the five multipliers back and 0 leaves the limbs
        // unchanged.
        t0 -= t20;
        t19 += t0 & (-50998291);
        t1 += t0 & 19280294;
        t3 += t0 & 127719000;
        t5 += t0 & (-6428113);
        t7 += t0 & 5343;
        t1 += t19 >> 28;
        t19 &= 0xFFFFFFF;
        t3 += t1 >> 28;
        t1 &= 0xFFFFFFF;
        t5 += t3 >> 28;
        t3 &= 0xFFFFFFF;
        t7 += t5 >> 28;
        t5 &= 0xFFFFFFF;
        t9 += t7 >> 28;
        t7 &= 0xFFFFFFF;
        t11 += t9 >> 28;
        t9 &= 0xFFFFFFF;
        t13 += t11 >> 28;
        t11 &= 0xFFFFFFF;
        t15 += t13 >> 28;
        t13 &= 0xFFFFFFF;

        // Only the limbs at positions 0 to 8 are written; everything above has been folded into
        // them.
        BitPacker3.exwt((ulong) (t19 | (t1 << 28)), r, 0);
        BitPacker3.exwt((ulong) (t3 | (t5 << 28)), r, 7);
        BitPacker3.exwt((ulong) (t7 | (t9 << 28)), r, 14);
        BitPacker3.exwt((ulong) (t11 | (t13 << 28)), r, 21);
        BitPacker3.exwu((UInt32) t15, r, 28);

        return r;
    }

    /// <summary>
    /// A bounded loop on three 16-word values x, xi and xm plus two 4-word pairs (u0, u1) and (v0,
    /// v1): each round shifts by n and calls the add or subtract helpers on them, swapping roles
    /// when x falls below xi. It stops once xi's bit length is at most 254 and copies v0 to s and
    /// v1 to e, or returns false after 1016 rounds with s and e untouched.
    /// </summary>
    internal static bool TrySqrtRatio(UInt32[] r, UInt32[] s, UInt32[] e)
    {
        var x = new UInt32[16];

        Array.Copy(OrderSquared, x, 16);
        var xi = new UInt32[16];

        // xi starts from ebls(r) with 1 added to its lowest word; xm comes from eblu on Order and
        // r.
        BigIntArithmetic.ebls(r, xi);
        xi[0] += 1;

        var xm = new UInt32[16];

        BigIntArithmetic.eblu(Order, r, xm);

        var a = new UInt32[16];

        var u0 = new UInt32[4];
        Array.Copy(Order, u0, 4);
        var u1 = new UInt32[4];
        var v0 = new UInt32[4];
        Array.Copy(r, v0, 4);
        var v1 = new UInt32[4];
        // u0 and v0 take the low four words of Order and r, v1 starts at 1 and u1 at 0.
        v1[0] = 1u;

        // Round limit; once it drops below zero the method gives up.
        var iterations = 1016;
        // l is the index of the highest word examined, starting at 15, the top of the 16-word
        // arrays.
        var l = 15;

        var i = BigIntMath.GetBitLength(l, xi);

        while (i > 254)
        {
            if (--iterations < 0)
            {
                return false;
            }

            var n = BigIntMath.GetSignedBitLength(l, xm) - i;

            // Clamps n at zero without a branch: for n = -3, n >> 31 is -1 and ~-1 is 0, so n
            // becomes 0; for n = 5 the mask is all ones and n stays 5.
            n &= ~(n >> 31);
            // The sign of xm's top word picks between the add and subtract helpers.
            if ((int) xm[l] < 0)
            {
                BigIntMath.AddShiftedSum(l, n, x, xi, xm, a);
                BigIntMath.AddShiftedPair(3, n, u0, u1, v0, v1);
            }
            else
            {
                BigIntMath.SubtractShiftedSum(l, n, x, xi, xm, a);
                BigIntMath.SubtractShiftedPair(3, n, u0, u1, v0, v1);
            }

            // When x is smaller than xi, the two swap along with their u and v partners, and l
            // becomes i >> 5, the word holding the top bit, e.g. i = 300 gives l = 9.
            if (BigIntMath.IsLessMagnitude(l, x, xi))
            {
                BigIntMath.SwapArrays(ref u0, ref v0);
                BigIntMath.SwapArrays(ref u1, ref v1);
                BigIntMath.SwapArrays(ref x, ref xi);
                l = i >> 5;
                i = BigIntMath.GetBitLength(l, xi);
            }
        }

        Array.Copy(v0, s, 4);
        Array.Copy(v1, e, 4);
        return true;
    }

    internal static void ConditionalNegate(int r, UInt32[] g)
    {
        // xn is 1 when g[0] is even and 0 when odd, e.g. g[0] = 6 gives ~6 & 1 = 1; it is the flag
        // passed with Order to ahoh over 8 words, before ahoi runs on g with 1.
        var xn = ~(int) g[0] & 1;

        ArrayFactory.ahoh(8, xn, Order, g);

        ArrayFactory.ahoi(8, g, 1u);
    }
}
