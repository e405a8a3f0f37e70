/*
 * Multi-precision arithmetic on little-endian arrays of 32-bit limbs. Parameter d is the index of
 * the top limb, and each result is truncated to limbs 0..d, dropping the final carry or borrow.
 * Methods d and c add or subtract a shifted pair built from two operands while updating one
 * operand in place, and v and t apply one shifted addition or subtraction to two accumulators at
 * once. Each shift splits into a limb offset (shift >> 5) and a bit offset (shift & 31), and a
 * running variable holds the bits that spill from the previous limb. n and B measure bit lengths
 * of signed and unsigned values, b compares two values, and m swaps two array references.
 */
using System;
using System.Runtime.CompilerServices;

internal static class pF0
{
    /// <summary>
    /// Computes c += (n &lt;&lt; v) + ((n + (t &lt;&lt; v)) &lt;&lt; v) and n += t &lt;&lt; v,
    /// using the old n for the first term and the updated n for the second, modulo 2^(32*(d+1)). B
    /// is scratch space that receives a copy of n's low d limbs when v is 32 or more. Example with
    /// d = 0, v = 0, c = 1, n = 2, t = 3: n becomes 5 and c becomes 1 + 2 + 5 = 8.
    /// </summary>
    internal static void d(int d, int v, uint[] c, uint[] t, uint[] n, uint[] B)
    {
        // br carries between limbs of c and cr between limbs of n; br sums at most three 32-bit
        // values plus a small carry, so the ulong cannot overflow.
        ulong br;
        ulong cr = 0UL;
        br = 0UL;
        int dr;
        int er;
        int fr;
        int gr;
        int jr;
        uint mr;
        int pr;
        uint qi;
        // A zero shift needs its own path because the count -v would be masked to 0, making rr >>
        // -v return rr instead of 0.
        if (v == 0)
        {
            for (fr = 0; fr <= d; fr++)
            {
                qi = n[fr];
                br += (ulong)c[fr];
                br += (ulong)qi;
                cr += (ulong)qi;
                cr += (ulong)t[fr];
                qi = (uint)cr;
                cr = cr >> 32;
                n[fr] = qi;
                br += (ulong)qi;
                c[fr] = (uint)br;
                br = br >> 32;
            }
        }
        else
        {
            uint rr;
            uint sr;
            uint tr;
            uint yr;
            uint zr;
            uint add;
            if (v < 32)
            {
                rr = 0;
                sr = 0;
                tr = 0;
                for (gr = 0; gr <= d; gr++)
                {
                    mr = n[gr];
                    // For 0 < v < 32, C# masks the shift count -v to 32 - v, so rr >> -v yields
                    // the top v bits of the previous limb that spill into this one; with v = 4, a
                    // previous limb of 0xF0000000 contributes 0xF.
                    uint and = mr << v | rr >> -v;
                    // rr keeps the old n limb because n[gr] is overwritten below and the next limb
                    // still needs its spilled bits.
                    rr = mr;
                    br += (ulong)c[gr];
                    br += (ulong)and;
                    uint eso = t[gr];
                    uint doc = eso << v | tr >> -v;
                    tr = eso;
                    cr += (ulong)mr;
                    cr += (ulong)doc;
                    mr = (uint)cr;
                    cr = cr >> 32;
                    n[gr] = mr;
                    uint dpi = mr << v | sr >> -v;
                    // sr keeps the updated n limb, whose top bits spill into the next limb of the
                    // second term.
                    sr = mr;
                    br += (ulong)dpi;
                    c[gr] = (uint)br;
                    br = br >> 32;
                }
            }
            else
            {
                // n is copied before the loop overwrites it: with a shift of at least one limb,
                // n[dr - jr] may already hold a new value when read, so the old limb comes from B.
                // Copying d limbs covers the highest source index d - jr.
                Array.Copy(n, 0, B, 0, d);
                jr = v >> 5;
                pr = v & 31;
                // A whole-limb shift has no spilled bits, and pr = 0 would turn >> -pr into no
                // shift at all, so this path skips the combine.
                if (pr == 0)
                {
                    // Limbs below jr stay unchanged because the shifted operands contribute only
                    // zeros there.
                    for (dr = jr; dr <= d; dr++)
                    {
                        br += (ulong)c[dr];
                        br += (ulong)B[dr - jr];
                        cr += (ulong)n[dr];
                        cr += (ulong)t[dr - jr];
                        n[dr] = (uint)cr;
                        cr = cr >> 32;
                        // n[dr - jr] is the updated n: indices below jr were never changed, and
                        // those at jr or above were written earlier in this loop.
                        br += (ulong)n[dr - jr];
                        c[dr] = (uint)br;
                        br = br >> 32;
                    }
                }
                else
                {
                    yr = 0;
                    zr = 0;
                    add = 0;
                    for (er = jr; er <= d; er++)
                    {
                        uint esp = B[er - jr];
                        uint esl = esp << pr | yr >> -pr;
                        yr = esp;
                        br += (ulong)c[er];
                        br += (ulong)esl;
                        uint esq = t[er - jr];
                        uint esm = esq << pr | add >> -pr;
                        add = esq;
                        cr += (ulong)n[er];
                        cr += (ulong)esm;
                        n[er] = (uint)cr;
                        cr = cr >> 32;
                        uint esr = n[er - jr];
                        uint esn = esr << pr | zr >> -pr;
                        zr = esr;
                        br += (ulong)esn;
                        c[er] = (uint)br;
                        br = br >> 32;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adds n &lt;&lt; v into c and B &lt;&lt; v into t with two independent carries, modulo
    /// 2^(32*(d+1)); unlike d, neither source is written, so no copy is needed. Example: v = 33
    /// gives limb offset 1 and bit offset 1, so c[1] gains n[0] &lt;&lt; 1.
    /// </summary>
    internal static void v(
        int d,
        int v,
        uint[] c,
        uint[] t,
        uint[] n,
        uint[] B)
    {
        ulong br;
        ulong cr;
        int dr;
        int er;
        // The low five bits become the bit offset, and the parameter v is then reused as the limb
        // offset.
        int fr = v & 31;
        v = v >> 5;
        br = 0UL;
        cr = 0UL;
        if (fr == 0)
        {
            for (dr = v; dr <= d; dr++)
            {
                br += (ulong)c[dr];
                cr += (ulong)t[dr];
                br += (ulong)n[dr - v];
                cr += (ulong)B[dr - v];
                c[dr] = (uint)br;
                br = br >> 32;
                t[dr] = (uint)cr;
                cr = cr >> 32;
            }
        }
        else
        {
            uint jr = 0;
            uint mr = 0;
            for (er = v; er <= d; er++)
            {
                uint sr = n[er - v];
                uint pr = B[er - v];
                uint qi = sr << fr | jr >> -fr;
                uint rr = pr << fr | mr >> -fr;
                // jr and mr hold the previous source limbs so their top fr bits carry into the
                // current limb.
                jr = sr;
                mr = pr;
                br += (ulong)c[er];
                cr += (ulong)t[er];
                br += (ulong)qi;
                cr += (ulong)rr;
                c[er] = (uint)br;
                br = br >> 32;
                t[er] = (uint)cr;
                cr = cr >> 32;
            }
        }
    }
    /// <summary>
    /// Skips top limbs that are pure sign fill, stopping at limb 0 even when every limb matches,
    /// then derives the result from that limb's index and from xFD.t applied to the limb XOR the
    /// sign mask.
    /// </summary>
    internal static int n(int d, uint[] v)
    {
        int c = d;
        // Casting to int makes >> 31 an arithmetic shift, so t is all ones when the top bit is set
        // and zero otherwise; XOR with t then turns sign fill into zeros.
        uint t = (uint)((int)v[c] >> 31);
        for (; c > 0 && v[c] == t; c--)
        {
        }
        return c * 32 + 32 - xFD.t((int)(v[c] ^ t));
    }
    /// <summary>
    /// Unsigned counterpart of n: skips zero limbs from the top, stopping at limb 0, and uses the
    /// index and xFD.t of the first nonzero limb.
    /// </summary>
    internal static int B(int d, uint[] v)
    {
        int c = d;
        for (; c > 0 && v[c] == 0; c--)
        {
        }
        return c * 32 + 32 - xFD.t((int)v[c]);
    }
    /// <summary>
    /// Returns true only when v is strictly less than c as unsigned numbers over limbs 0..d,
    /// comparing from the top limb down; equal values return false. Example: d = 1, v = {5, 1}, c =
    /// {0, 2} returns true at limb 1 without reading limb 0.
    /// </summary>
    internal static bool b(int d, uint[] v, uint[] c)
    {
        int t = d;
        int n;
        do
        {
            if (v[t] < c[t])
            {
                return true;
            }
            if (v[t] > c[t])
            {
                return false;
            }
            n = t - 1;
            t = n;
        }
        while (n >= 0);
        return false;
    }
    /// <summary>
    /// Subtracting counterpart of d: c -= (n &lt;&lt; v) + ((n - (t &lt;&lt; v)) &lt;&lt; v) and n
    /// -= t &lt;&lt; v, modulo 2^(32*(d+1)), again using B as scratch for the old n when v is 32 or
    /// more. Example with d = 0, v = 0, c = 10, n = 3, t = 1: n becomes 2 and c becomes 10 - 3 - 2
    /// = 5.
    /// </summary>
    internal static void c(int d, int v, uint[] c, uint[] t, uint[] n, uint[] B)
    {
        // Signed accumulators let a limb go negative, so the arithmetic >>= 32 yields 0 or a
        // negative borrow that is added into the next limb.
        long br;
        long cr = 0L;
        br = 0L;
        int dr;
        int er;
        int fr;
        int gr;
        int jr;
        uint mr;
        int pr;
        uint qi;
        if (v == 0)
        {
            for (fr = 0; fr <= d; fr++)
            {
                qi = n[fr];
                br += (long)((ulong)c[fr]);
                br -= (long)((ulong)qi);
                cr += (long)((ulong)qi);
                cr -= (long)((ulong)t[fr]);
                qi = (uint)cr;
                cr >>= 32;
                n[fr] = qi;
                br -= (long)((ulong)qi);
                c[fr] = (uint)br;
                br >>= 32;
            }
        }
        else
        {
            uint rr;
            uint sr;
            uint tr;
            uint yr;
            uint zr;
            uint add;
            if (v < 32)
            {
                rr = 0u;
                sr = 0u;
                tr = 0u;
                for (gr = 0; gr <= d; gr++)
                {
                    mr = n[gr];
                    uint @and = mr << v | rr >> -v;
                    rr = mr;
                    br += (long)((ulong)c[gr]);
                    br -= (long)((ulong)@and);
                    uint eso = t[gr];
                    uint doc = eso << v | tr >> -v;
                    tr = eso;
                    cr += (long)((ulong)mr);
                    cr -= (long)((ulong)doc);
                    mr = (uint)cr;
                    cr >>= 32;
                    n[gr] = mr;
                    uint dpi = mr << v | sr >> -v;
                    sr = mr;
                    br -= (long)((ulong)dpi);
                    c[gr] = (uint)br;
                    br >>= 32;
                }
            }
            else
            {
                // As in d, the old n is saved because the loop overwrites n limbs that later
                // iterations still read as subtrahends.
                Array.Copy(n, 0, B, 0, d);
                jr = v >> 5;
                pr = v & 31;
                if (pr == 0)
                {
                    for (dr = jr; dr <= d; dr++)
                    {
                        br += (long)((ulong)c[dr]);
                        br -= (long)((ulong)B[dr - jr]);
                        cr += (long)((ulong)n[dr]);
                        cr -= (long)((ulong)t[dr - jr]);
                        n[dr] = (uint)cr;
                        cr >>= 32;
                        br -= (long)((ulong)n[dr - jr]);
                        c[dr] = (uint)br;
                        br >>= 32;
                    }
                }
                else
                {
                    yr = 0u;
                    zr = 0u;
                    add = 0u;
                    for (er = jr; er <= d; er++)
                    {
                        uint esp = B[er - jr];
                        uint esl = esp << pr | yr >> -pr;
                        yr = esp;
                        br += (long)((ulong)c[er]);
                        br -= (long)((ulong)esl);
                        uint esq = t[er - jr];
                        uint esm = esq << pr | add >> -pr;
                        add = esq;
                        cr += (long)((ulong)n[er]);
                        cr -= (long)((ulong)esm);
                        n[er] = (uint)cr;
                        cr >>= 32;
                        uint esr = n[er - jr];
                        uint esn = esr << pr | zr >> -pr;
                        zr = esr;
                        br -= (long)((ulong)esn);
                        c[er] = (uint)br;
                        br >>= 32;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Subtracts n &lt;&lt; v from c and B &lt;&lt; v from t limb by limb with separate signed
    /// borrows, modulo 2^(32*(d+1)); limbs below the limb offset are untouched.
    /// </summary>
    internal static void t(
        int d,
        int v,
        uint[] c,
        uint[] t,
        uint[] n,
        uint[] B)
    {
        long br;
        long cr;
        int dr;
        int er;
        int fr = v & 31;
        v >>= 5;
        br = 0L;
        cr = 0L;
        if (fr == 0)
        {
            for (dr = v; dr <= d; dr++)
            {
                br += (long)((ulong)c[dr]);
                cr += (long)((ulong)t[dr]);
                br -= (long)((ulong)n[dr - v]);
                cr -= (long)((ulong)B[dr - v]);
                c[dr] = (uint)br;
                br >>= 32;
                t[dr] = (uint)cr;
                cr >>= 32;
            }
        }
        else
        {
            uint jr = 0u;
            uint mr = 0u;
            for (er = v; er <= d; er++)
            {
                uint sr = n[er - v];
                uint pr = B[er - v];
                uint qi = sr << fr | jr >> -fr;
                uint rr = pr << fr | mr >> -fr;
                jr = sr;
                mr = pr;
                br += (long)((ulong)c[er]);
                cr += (long)((ulong)t[er]);
                br -= (long)((ulong)qi);
                cr -= (long)((ulong)rr);
                c[er] = (uint)br;
                br >>= 32;
                t[er] = (uint)cr;
                cr >>= 32;
            }
        }
    }
    /// <summary>
    /// Swaps the two caller-held array references; no elements are copied.
    /// </summary>
    internal static void m(
        ref uint[] d,
        ref uint[] v)
    {
        uint[] c = d;
        d = v;
        v = c;
    }
}
