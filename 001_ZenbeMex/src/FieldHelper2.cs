/*
 * Computes modular inverses and coprimality for multi-word unsigned values by running divsteps in
 * batches of 30 on signed 30-bit limb arrays. Encode30 repacks the inputs, with f starting as the
 * modulus and g as x. Each batch derives a matrix t from the low limbs and applies it to f and g,
 * and for inversion also to d and e, which keep d·x ≡ f and e·x ≡ g modulo m. Constant-time
 * methods run a step count fixed by the bit length and report through masks; variable-time ones
 * stop once g is zero. GenerateRandomBelow stands apart and draws a value below m by rejection.
 */
using System;

/// <summary>
/// Modular arithmetic over multi-word unsigned integers, using 30-bit limbs internally.
/// </summary>
internal static class FieldHelper2
{
    /// <summary>
    /// Every limb below the top is kept in [0, 2^30); the top limb holds the signed remainder of
    /// the value.
    /// </summary>
    private const int M30 = 0x3FFFFFFF;

    public static void EnsureModInverse(uint[] m, uint[] x, uint[] z)
    {
        if (ModInverseCore(m, x, z) == 0u)
            throw new ArithmeticException(StringTable2.Lookup(-2077777730));
    }

    public static void EnsureModInverseChecked(uint[] m, uint[] x, uint[] z)
    {
        if (!TryModInverse(m, x, z))
            throw new ArithmeticException(StringTable2.Lookup(-2077777730));
    }

    /// <summary>
    /// Newton iteration for the inverse of an odd d modulo 2^32. Starting at x = d is right in 3
    /// bits, since d·d ≡ 1 mod 8, and each step doubles that, so four steps reach 48. For d = 3 the
    /// result is 0xAAAAAAAB, and 3·0xAAAAAAAB = 2^33 + 1 ≡ 1.
    /// </summary>
    public static uint InverseMod32(uint d)
    {
        uint x = d;
        x *= 2u - d * x;
        x *= 2u - d * x;
        x *= 2u - d * x;
        x *= 2u - d * x;
        return x;
    }

    /// <summary>
    /// Five steps take the 3 starting bits to 96, enough for 64.
    /// </summary>
    public static ulong InverseMod64(ulong d)
    {
        ulong x = d;
        x *= 2ul - d * x;
        x *= 2ul - d * x;
        x *= 2ul - d * x;
        x *= 2ul - d * x;
        x *= 2ul - d * x;
        return x;
    }

    /// <summary>
    /// Returns 0xFFFFFFFF when x is invertible modulo m and 0 otherwise, writing z either way, so
    /// callers must check the result. m must be odd, because its low limb is inverted modulo 2^32.
    /// </summary>
    public static uint ModInverseCore(uint[] m, uint[] x, uint[] z)
    {
        int len32 = m.Length;
        int bits = (len32 << 5) - BitOperations.LeadingZeroCount((int)m[len32 - 1]);
        int len30 = (bits + 29) / 30;

        int[] t = new int[4];
        int[] d = new int[len30];
        int[] e = new int[len30];
        int[] f = new int[len30];
        int[] g = new int[len30];
        int[] modulus = new int[len30];

        // With d = 0 and e = 1, d·x ≡ f and e·x ≡ g (mod m) hold at once, as f = m ≡ 0 and g = x.
        e[0] = 1;
        Encode30(bits, x, g);
        Encode30(bits, m, modulus);
        Array.Copy(modulus, 0, f, 0, len30);

        int delta = 0;
        int modInverse32 = (int)InverseMod32((uint)modulus[0]);
        // The bound depends only on bits, so the loop count is the same for every x. For 256 bits,
        // (150964·256 + 99243) >> 16 = 591, covered by 20 batches of 30.
        int maxDivSteps = GetMaxDivStepsConstant(bits);

        for (int divSteps = 0; divSteps < maxDivSteps; divSteps += 30)
        {
            delta = DivSteps30(delta, f[0], g[0], t);
            UpdateDE30(len30, d, e, t, modInverse32, modulus);
            UpdateFG30(len30, f, g, t);
        }

        // The top limb's sign gives a 0 or −1 mask that makes f positive and is applied to d too,
        // since d tracks f.
        int signF = f[len30 - 1] >> 31;
        ConditionalNegate30(len30, signF, f);
        ConditionalNormalize30(len30, signF, d, modulus);
        Decode30(bits, d, z);

        return (uint)(EqualToConstant(len30, f, 1) & EqualToConstant(len30, g, 0));
    }

    /// <summary>
    /// Returns false, leaving z untouched, when the step budget runs out or f does not end as 1.
    /// clz, the bits x lacks against m, is charged to the budget up front and seeds eta.
    /// </summary>
    public static bool TryModInverse(uint[] m, uint[] x, uint[] z)
    {
        int len32 = m.Length;
        int bits = (len32 << 5) - BitOperations.LeadingZeroCount((int)m[len32 - 1]);
        int len30 = (bits + 29) / 30;
        int clz = bits - ArrayFactory.GetBitLength(len32, x);

        int[] t = new int[4];
        int[] d = new int[len30];
        int[] e = new int[len30];
        int[] f = new int[len30];
        int[] g = new int[len30];
        int[] modulus = new int[len30];

        e[0] = 1;
        Encode30(bits, x, g);
        Encode30(bits, m, modulus);
        Array.Copy(modulus, 0, f, 0, len30);

        int eta = -clz;
        int lenDE = len30;
        int lenFG = len30;
        int modInverse32 = (int)InverseMod32((uint)modulus[0]);
        int maxDivSteps = GetMaxDivStepsVariable(bits);

        int divSteps = clz;
        while (!IsEqualToVariable(lenFG, g, 0))
        {
            if (divSteps >= maxDivSteps)
                return false;

            divSteps += 30;

            eta = DivSteps30Variable(eta, f[0], g[0], t);
            UpdateDE30(lenDE, d, e, t, modInverse32, modulus);
            UpdateFG30(lenFG, f, g, t);
            lenFG = TrimFG30(lenFG, f, g);
        }

        int signF = f[lenFG - 1] >> 31;
        int signD = d[lenDE - 1] >> 31;
        // Add30 and Negate30 return the top limb shifted right by 30, negative exactly when the
        // new value is. d gets m added if negative, is negated with f when f is negative, then
        // gets m again if still negative.
        if (signD < 0)
            signD = Add30(lenDE, d, modulus);

        if (signF < 0)
        {
            signD = Negate30(lenDE, d);
            Negate30(lenFG, f);
        }

        if (!IsEqualToVariable(lenFG, f, 1))
            return false;

        if (signD < 0)
            signD = Add30(lenDE, d, modulus);

        Decode30(bits, d, z);
        return true;
    }

    public static uint ComputeGcdFlag(uint[] m, uint[] x)
    {
        int len32 = m.Length;
        int bits = (len32 << 5) - BitOperations.LeadingZeroCount((int)m[len32 - 1]);
        int len30 = (bits + 29) / 30;

        int[] t = new int[4];
        int[] f = new int[len30];
        int[] g = new int[len30];
        int[] modulus = new int[len30];

        Encode30(bits, x, g);
        Encode30(bits, m, modulus);
        Array.Copy(modulus, 0, f, 0, len30);

        int delta = 0;
        int maxDivSteps = GetMaxDivStepsConstant(bits);

        for (int divSteps = 0; divSteps < maxDivSteps; divSteps += 30)
        {
            delta = DivSteps30(delta, f[0], g[0], t);
            UpdateFG30(len30, f, g, t);
        }

        int signF = f[len30 - 1] >> 31;
        ConditionalNegate30(len30, signF, f);

        return (uint)(EqualToConstant(len30, f, 1) & EqualToConstant(len30, g, 0));
    }

    public static bool IsCoprime(uint[] m, uint[] x)
    {
        int len32 = m.Length;
        int bits = (len32 << 5) - BitOperations.LeadingZeroCount((int)m[len32 - 1]);
        int len30 = (bits + 29) / 30;
        int clz = bits - ArrayFactory.GetBitLength(len32, x);

        int[] t = new int[4];
        int[] f = new int[len30];
        int[] g = new int[len30];
        int[] modulus = new int[len30];

        Encode30(bits, x, g);
        Encode30(bits, m, modulus);
        Array.Copy(modulus, 0, f, 0, len30);

        int eta = -clz;
        int lenFG = len30;
        int maxDivSteps = GetMaxDivStepsVariable(bits);

        int divSteps = clz;
        while (!IsEqualToVariable(lenFG, g, 0))
        {
            if (divSteps >= maxDivSteps)
                return false;

            divSteps += 30;

            eta = DivSteps30Variable(eta, f[0], g[0], t);
            UpdateFG30(lenFG, f, g, t);
            lenFG = TrimFG30(lenFG, f, g);
        }

        int signF = f[lenFG - 1] >> 31;
        if (signF < 0)
            Negate30(lenFG, f);

        return IsEqualToVariable(lenFG, f, 1);
    }

    /// <summary>
    /// The mask keeps every bit up to the highest set bit of m's top word, so 0x00050000 gives
    /// 0x0007FFFF. Draws repeat until s &lt; m; with a non-zero top word, m is at least half the
    /// masked range, so each draw succeeds with probability at least one half.
    /// </summary>
    public static uint[] GenerateRandomBelow(RandomSource3 random, uint[] m)
    {
        int len = m.Length;
        uint[] s = ArrayFactory.Create(len);

        uint mask = m[len - 1];
        mask |= mask >> 1;
        mask |= mask >> 2;
        mask |= mask >> 4;
        mask |= mask >> 8;
        mask |= mask >> 16;

        byte[] bytes = new byte[len << 2];
        do
        {
            random.NextBytes(bytes);
            EndianBitConverter.ReadUInt32ArrayBigEndian(bytes, 0, s);
            s[len - 1] &= mask;
        }
        while (ArrayFactory.GreaterOrEqual(len, s, m));

        return s;
    }

    private static int Add30(int len30, int[] d, int[] m)
    {
        int carry = 0;
        int last = len30 - 1;
        for (int i = 0; i < last; i++)
        {
            carry += d[i] + m[i];
            d[i] = carry & M30;
            carry >>= 30;
        }
        carry += d[last] + m[last];
        d[last] = carry;
        carry >>= 30;
        return carry;
    }

    /// <summary>
    /// condition is 0 or −1, and (d ^ c) − c keeps a limb or negates it: 5 becomes (5 ^ −1) + 1 =
    /// −5. Carries then restore 30-bit lower limbs.
    /// </summary>
    private static void ConditionalNegate30(int len30, int condition, int[] d)
    {
        int carry = 0;
        int last = len30 - 1;
        for (int i = 0; i < last; i++)
        {
            carry += (d[i] ^ condition) - condition;
            d[i] = carry & M30;
            carry >>= 30;
        }
        carry += (d[last] ^ condition) - condition;
        d[last] = carry;
    }

    /// <summary>
    /// The first pass adds m if d is negative and negates when conditionNegate is −1. The second
    /// adds m again if the result is negative. Both are mask-selected, so the same operations run
    /// whatever the signs.
    /// </summary>
    private static void ConditionalNormalize30(int len30, int conditionNegate, int[] d, int[] m)
    {
        int last = len30 - 1;

        int carry = 0;
        int conditionAdd = d[last] >> 31;
        for (int i = 0; i < last; i++)
        {
            int digit = d[i] + (m[i] & conditionAdd);
            digit = (digit ^ conditionNegate) - conditionNegate;
            carry += digit;
            d[i] = carry & M30;
            carry >>= 30;
        }
        int lastDigit = d[last] + (m[last] & conditionAdd);
        lastDigit = (lastDigit ^ conditionNegate) - conditionNegate;
        carry += lastDigit;
        d[last] = carry;

        carry = 0;
        conditionAdd = d[last] >> 31;
        for (int i = 0; i < last; i++)
        {
            int digit = d[i] + (m[i] & conditionAdd);
            carry += digit;
            d[i] = carry & M30;
            carry >>= 30;
        }
        lastDigit = d[last] + (m[last] & conditionAdd);
        carry += lastDigit;
        d[last] = carry;
    }

    /// <summary>
    /// Gathers limbs into a 64-bit buffer until the next word is covered. For 64 bits, limbs 0–1
    /// give word 0 and limb 2, placed at bit 28, completes word 1. available is under 32 before
    /// each add, so a 30-bit limb always fits.
    /// </summary>
    private static void Decode30(int bits, int[] x, uint[] z)
    {
        int available = 0;
        ulong data = 0ul;
        int xOffset = 0;
        int zOffset = 0;
        while (bits > 0)
        {
            while (available < Math.Min(32, bits))
            {
                data |= (ulong)x[xOffset++] << available;
                available += 30;
            }
            z[zOffset++] = (uint)data;
            data >>= 32;
            available -= 32;
            bits -= 32;
        }
    }

    /// <summary>
    /// Performs up to 30 divsteps on the low bits of an odd f and g and returns the new eta. u and
    /// v double for every bit dropped from g, so t ends scaled by 2^30.
    /// </summary>
    private static int DivSteps30Variable(int eta, int f0, int g0, int[] t)
    {
        int u = 1;
        int v = 0;
        int q = 0;
        int r = 1;
        int f = f0;
        int g = g0;
        int remaining = 30;

        while (true)
        {
            int zeros = BitOperations.TrailingZeroCount(g | (-1 << remaining));

            g >>= zeros;
            u <<= zeros;
            v <<= zeros;
            eta -= zeros;
            remaining -= zeros;

            if (remaining <= 0)
                break;

            int limit, mask, w;
            // After swapping with g negated, w is −g·f⁻¹ modulo up to 64, using f·(2 − f·f) as
            // f⁻¹. For f = 3 that is −21, and 3·(−21) = −63 ≡ 1 mod 64.
            if (eta <= 0)
            {
                eta = 2 - eta;

                int swap = f;
                f = g;
                g = -swap;

                swap = u;
                u = q;
                q = -swap;

                swap = v;
                v = r;
                r = -swap;

                limit = eta > remaining ? remaining : eta;
                mask = (int)(uint.MaxValue >> (32 - limit)) & 63;
                w = (f * g * (f * f - 2)) & mask;
            }
            else
            {
                // Here w is taken modulo at most 16, where f + (((f + 1) & 4) << 1) is f⁻¹, e.g. 3
                // + 8 = 11 with 33 ≡ 1. Either way, adding f·w clears up to limit low bits of g.
                limit = eta > remaining ? remaining : eta;
                mask = (int)(uint.MaxValue >> (32 - limit)) & 15;
                w = f + (((f + 1) & 4) << 1);
                w = (w * -g) & mask;
            }

            g += f * w;
            q += u * w;
            r += v * w;
        }

        t[0] = u;
        t[1] = v;
        t[2] = q;
        t[3] = r;
        return eta;
    }

    /// <summary>
    /// Loads a word whenever the buffer has too few bits; 64 bits give limbs for bits 0–29, 30–59
    /// and 60–63. Words are zero-extended, and x must have every word that bits spans.
    /// </summary>
    private static void Encode30(int bits, uint[] x, int[] z)
    {
        int available = 0;
        ulong data = 0ul;
        int xOffset = 0;
        int zOffset = 0;
        for (; bits > 0; bits -= 30)
        {
            if (available < Math.Min(30, bits))
            {
                data |= (x[xOffset++] & 0xFFFFFFFFul) << available;
                available += 32;
            }
            z[zOffset++] = (int)data & M30;
            data >>= 30;
            available -= 30;
        }
    }

    /// <summary>
    /// diff is zero only when x equals y. Folding the shifted half back in keeps non-zero values
    /// non-zero and non-negative, so diff − 1 is negative only on equality: −1 when equal, 0
    /// otherwise.
    /// </summary>
    private static int EqualToConstant(int len, int[] x, int y)
    {
        int diff = x[0] ^ y;
        for (int i = 1; i < len; i++)
            diff |= x[i];
        diff = (int)((uint)diff >> 1) | (diff & 1);
        return (diff - 1) >> 31;
    }

    private static bool IsEqualToVariable(int len, int[] x, int y)
    {
        int diff = x[0] ^ y;
        if (diff != 0)
            return false;
        for (int i = 1; i < len; i++)
            diff |= x[i];
        return diff == 0;
    }

    /// <summary>
    /// Fixed-point bound of about 2.88 steps per bit plus an offset that is larger below 46 bits;
    /// 256 bits give 740.
    /// </summary>
    private static int GetMaxDivStepsVariable(int bits)
    {
        return (int)((188898L * bits + (bits < 46 ? 308405 : 181188)) >> 16);
    }

    private static int GetMaxDivStepsConstant(int bits)
    {
        return (int)((150964L * bits + 99243L) >> 16);
    }

    /// <summary>
    /// Runs exactly 30 divsteps without branches. c1 marks negative delta, c2 odd g, and c3 odd g
    /// with non-negative delta, where f takes the old g and g becomes (g − f) / 2. u and r start at
    /// 2^30 and halve with g, so t is the step matrix scaled by 2^30.
    /// </summary>
    private static int DivSteps30(int delta, int f0, int g0, int[] t)
    {
        int u = 1 << 30;
        int v = 0;
        int q = 0;
        int r = 1 << 30;
        int f = f0;
        int g = g0;

        for (int i = 0; i < 30; i++)
        {
            int c1 = delta >> 31;
            int c2 = -(g & 1);

            int x = f ^ c1;
            int y = u ^ c1;
            int z = v ^ c1;

            g -= x & c2;
            q -= y & c2;
            r -= z & c2;

            int c3 = c2 & ~c1;
            delta = (delta ^ c3) + 1;

            f += g & c3;
            u += q & c3;
            v += r & c3;

            g >>= 1;
            q >>= 1;
            r >>= 1;
        }

        t[0] = u;
        t[1] = v;
        t[2] = q;
        t[3] = r;
        return delta;
    }

    private static int Negate30(int len30, int[] d)
    {
        int carry = 0;
        int last = len30 - 1;
        for (int i = 0; i < last; i++)
        {
            carry -= d[i];
            d[i] = carry & M30;
            carry >>= 30;
        }
        carry -= d[last];
        d[last] = carry;
        carry >>= 30;
        return carry;
    }

    /// <summary>
    /// Drops the top limb only when at least two limbs remain and both top limbs are 0 or −1, the
    /// values where n ^ (n &gt;&gt; 31) is 0. OR-ing n &lt;&lt; 30 moves the sign into bits 30–31
    /// below: top −1 over 0x3FFFFFF0 gives 0xFFFFFFF0, that is −16.
    /// </summary>
    private static int TrimFG30(int len30, int[] f, int[] g)
    {
        int fn = f[len30 - 1];
        int gn = g[len30 - 1];

        int condition = ((len30 - 2) >> 31) | (fn ^ (fn >> 31)) | (gn ^ (gn >> 31));
        if (condition == 0)
        {
            f[len30 - 2] |= fn << 30;
            g[len30 - 2] |= gn << 30;
            len30--;
        }
        return len30;
    }

    /// <summary>
    /// Applies t to d and e and divides by 2^30 exactly modulo m. md and me start as the entries
    /// picked by negative d or e, then are corrected through modInverse32·m0 ≡ 1 so that cd + m0·md
    /// and ce + m0·me end in 30 zero bits. Writing limb i into i − 1 performs the division.
    /// </summary>
    private static void UpdateDE30(int len30, int[] d, int[] e, int[] t, int modInverse32, int[] m)
    {
        int u = t[0];
        int v = t[1];
        int q = t[2];
        int r = t[3];

        int signD = d[len30 - 1] >> 31;
        int signE = e[len30 - 1] >> 31;

        int md = (u & signD) + (v & signE);
        int me = (q & signD) + (r & signE);

        int mi = m[0];
        int di = d[0];
        int ei = e[0];

        long cd = (long)u * di + (long)v * ei;
        long ce = (long)q * di + (long)r * ei;

        md -= (modInverse32 * (int)cd + md) & M30;
        me -= (modInverse32 * (int)ce + me) & M30;

        cd += (long)mi * md;
        ce += (long)mi * me;

        cd >>= 30;
        ce >>= 30;

        for (int i = 1; i < len30; i++)
        {
            mi = m[i];
            di = d[i];
            ei = e[i];

            cd += (long)u * di + (long)v * ei + (long)mi * md;
            ce += (long)q * di + (long)r * ei + (long)mi * me;

            d[i - 1] = (int)cd & M30;
            cd >>= 30;
            e[i - 1] = (int)ce & M30;
            ce >>= 30;
        }

        d[len30 - 1] = (int)cd;
        e[len30 - 1] = (int)ce;
    }

    private static void UpdateFG30(int len30, int[] f, int[] g, int[] t)
    {
        int u = t[0];
        int v = t[1];
        int q = t[2];
        int r = t[3];

        int fi = f[0];
        int gi = g[0];

        // Each product's low limb is dropped and only its carry kept, as the matrix makes both
        // sums divisible by 2^30.
        long cf = (long)u * fi + (long)v * gi;
        long cg = (long)q * fi + (long)r * gi;

        cf >>= 30;
        cg >>= 30;

        for (int i = 1; i < len30; i++)
        {
            fi = f[i];
            gi = g[i];

            cf += (long)u * fi + (long)v * gi;
            cg += (long)q * fi + (long)r * gi;

            f[i - 1] = (int)cf & M30;
            cf >>= 30;
            g[i - 1] = (int)cg & M30;
            cg >>= 30;
        }

        f[len30 - 1] = (int)cf;
        g[len30 - 1] = (int)cg;
    }
}
