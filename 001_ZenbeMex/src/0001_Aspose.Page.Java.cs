/// <summary>
/// Arithmetic in the binary field modulo x^113 + x^9 + 1, each element held as two 64-bit
/// coefficient words with only 49 bits used in the upper word. Addition is XOR. Multiplication and
/// squaring build an unreduced wide result that Reduce folds back to two words. Invert,
/// SquareRepeated and Power chain those steps, and results go into caller-supplied arrays.
/// </summary>
internal static class BinaryFieldOps
{
    public static void Add(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] = x[0] ^ y[0];
        z[1] = x[1] ^ y[1];
    }

    public static void AddInPlace(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] ^= x[0] ^ y[0];
        z[1] ^= x[1] ^ y[1];
    }

    public static void AddWide(ulong[] left, ulong[] right, ulong[] result)
    {
        result[0] = left[0] ^ right[0];
        result[1] = left[1] ^ right[1];
        result[2] = left[2] ^ right[2];
        result[3] = left[3] ^ right[3];
    }

    public static void AddOne(ulong[] x, ulong[] z)
    {
        z[0] = x[0] ^ 1ul;
        z[1] = x[1];
    }

    public static void AddIntoTarget(ulong[] x, ulong[] z)
    {
        z[0] ^= x[0];
        z[1] ^= x[1];
    }

    public static ulong[] FromEncoded(BigNumber2 x)
    {
        return ArrayOps.FromBigInteger(113, x);
    }

    /// <summary>
    /// Starting from z = x, each of the 56 passes computes z = z^4 + x, so the result is x + x^4 +
    /// x^16 + ... + x^(4^56).
    /// </summary>
    public static void Power(ulong[] x, ulong[] z)
    {
        ulong[] wide = FieldElementFactory.CreateExt();
        FieldElementFactory.Copy(x, z);
        for (int i = 1; i < 113; i += 2)
        {
            ImplSquare(z, wide);
            Reduce(wide, z);
            ImplSquare(z, wide);
            Reduce(wide, z);
            AddIntoTarget(x, z);
        }
    }

    public static void Invert(ulong[] x, ulong[] z)
    {
        if (FieldElementFactory.IsZero(x))
        {
            throw new System.InvalidOperationException();
        }

        // Itoh - Tsujii inversion
        ulong[] t0 = FieldElementFactory.Create();
        ulong[] t1 = FieldElementFactory.Create();

        // Exponents of x along the chain are 3, 7, 63, 127, 2^14 − 1, 2^28 − 1, 2^56 − 1 and 2^112
        // − 1. The final square gives 2^113 − 2, the inverse, since any nonzero element to the
        // power 2^113 − 1 is one.
        Square(x, t0);
        Multiply(t0, x, t0);
        Square(t0, t0);
        Multiply(t0, x, t0);
        SquareRepeated(t0, 3, t1);
        Multiply(t1, t0, t1);
        Square(t1, t1);
        Multiply(t1, x, t1);
        SquareRepeated(t1, 7, t0);
        Multiply(t0, t1, t0);
        SquareRepeated(t0, 14, t1);
        Multiply(t1, t0, t1);
        SquareRepeated(t1, 28, t0);
        Multiply(t0, t1, t0);
        SquareRepeated(t0, 56, t1);
        Multiply(t1, t0, t1);
        Square(t1, z);
    }

    public static void Multiply(ulong[] x, ulong[] y, ulong[] z)
    {
        // ImplMultiply uses its output as an eight-entry lookup table whose slot 0 must be zero,
        // hence a fresh eight-word buffer.
        ulong[] wide = new ulong[8];
        ImplMultiply(x, y, wide);
        Reduce(wide, z);
    }

    public static void MultiplyAccumulate(ulong[] x, ulong[] y, ulong[] zz)
    {
        ulong[] wide = new ulong[8];
        ImplMultiply(x, y, wide);
        AddWide(zz, wide, zz);
    }

    /// <summary>
    /// zz doubles as ImplMultiply's lookup table, so it needs eight slots and zz[0] must be zero on
    /// entry.
    /// </summary>
    public static void MultiplyCopy(ulong[] x, ulong[] y, ulong[] zz)
    {
        ImplMultiply(x, y, zz);
    }

    /// <summary>
    /// Uses x^113 = x^9 + 1. Word 3 starts at bit 192 = 113 + 79, so it is added back at bits 79
    /// and 88, which are shifts 15 and 24 into word 1, spilling into word 2. Word 2 folds the same
    /// way, and the last step folds the 15 bits from 113 up.
    /// </summary>
    public static void Reduce(ulong[] xx, ulong[] z)
    {
        ulong x0 = xx[0];
        ulong x1 = xx[1];
        ulong x2 = xx[2];
        ulong x3 = xx[3];

        x1 ^= (x3 << 15) ^ (x3 << 24);
        x2 ^= (x3 >> 49) ^ (x3 >> 40);
        x0 ^= (x2 << 15) ^ (x2 << 24);
        x1 ^= (x2 >> 49) ^ (x2 >> 40);

        ulong top = x1 >> 49;
        z[0] = x0 ^ top ^ (top << 9);
        z[1] = x1 & 0x0001FFFFFFFFFFFFul;
    }

    public static void ReduceStep(ulong[] z, int offset)
    {
        ulong high = z[offset + 1];
        ulong top = high >> 49;
        z[offset] ^= top ^ (top << 9);
        z[offset + 1] = high & 0x0001FFFFFFFFFFFFul;
    }

    /// <summary>
    /// Adds the other output to the returned word multiplied by x^57 + x^5, whose square is x
    /// modulo the field polynomial. When the two words hold even- and odd-position coefficients,
    /// this gives a square root.
    /// </summary>
    public static void Reduce3(ulong[] x, ulong[] z)
    {
        ulong even;
        ulong odd = BitInterleave.JoinInterleaved(x[0], x[1], out even);
        z[0] = even ^ (odd << 57) ^ (odd << 5);
        z[1] = (odd >> 7) ^ (odd >> 59);
    }

    public static void Square(ulong[] x, ulong[] z)
    {
        ulong[] wide = FieldElementFactory.CreateExt();
        ImplSquare(x, wide);
        Reduce(wide, z);
    }

    public static void SquareAdd(ulong[] x, ulong[] zz)
    {
        ulong[] wide = FieldElementFactory.CreateExt();
        ImplSquare(x, wide);
        AddWide(zz, wide, zz);
    }

    public static void Copy(ulong[] x, ulong[] zz)
    {
        ImplSquare(x, zz);
    }

    public static void SquareRepeated(ulong[] x, int count, ulong[] z)
    {
        ulong[] wide = FieldElementFactory.CreateExt();
        ImplSquare(x, wide);
        Reduce(wide, z);
        while (--count > 0)
        {
            ImplSquare(z, wide);
            Reduce(wide, z);
        }
    }

    public static uint LowBit(ulong[] x)
    {
        return (uint)x[0] & 1u;
    }

    /// <summary>
    /// Karatsuba on 57-bit limbs: each operand splits into bits 0–56 and 57–112, and the middle
    /// product is the third product XOR the other two.
    /// </summary>
    private static void ImplMultiply(ulong[] x, ulong[] y, ulong[] zz)
    {
        ulong a0 = x[0];
        ulong a1 = x[1];
        a1 = ((a0 >> 57) ^ (a1 << 7)) & 0x01FFFFFFFFFFFFFFul;
        a0 &= 0x01FFFFFFFFFFFFFFul;

        ulong b0 = y[0];
        ulong b1 = y[1];
        b1 = ((b0 >> 57) ^ (b1 << 7)) & 0x01FFFFFFFFFFFFFFul;
        b0 &= 0x01FFFFFFFFFFFFFFul;

        ulong[] table = zz;
        ulong[] partial = new ulong[6];

        ImplMultiplyWord(table, a0, b0, partial, 0);
        ImplMultiplyWord(table, a1, b1, partial, 2);
        ImplMultiplyWord(table, a0 ^ a1, b0 ^ b1, partial, 4);

        ulong shared = partial[1] ^ partial[2];
        ulong z0 = partial[0];
        ulong z3 = partial[3];
        ulong z1 = partial[4] ^ z0 ^ shared;
        ulong z2 = partial[5] ^ z3 ^ shared;

        // z0 to z3 are base-2^57 digits repacked into 64-bit words; z3 starts at bit 171 = 128 +
        // 43.
        zz[0] = z0 ^ (z1 << 57);
        zz[1] = (z1 >> 7) ^ (z2 << 50);
        zz[2] = (z2 >> 14) ^ (z3 << 43);
        zz[3] = z3 >> 21;
    }

    /// <summary>
    /// Carry-less product of two 57-bit words. table[k] holds y times the 3-bit polynomial k. Bits
    /// 0–2 of x use the first lookup, and the rest go in 9-bit groups from bit 48 down to bit 3.
    /// </summary>
    private static void ImplMultiplyWord(ulong[] table, ulong x, ulong y, ulong[] z, int offset)
    {
        table[1] = y;
        table[2] = table[1] << 1;
        table[3] = table[2] ^ y;
        table[4] = table[2] << 1;
        table[5] = table[4] ^ y;
        table[6] = table[3] << 1;
        table[7] = table[6] ^ y;

        uint bits = (uint)x;
        ulong high = 0ul;
        ulong low = table[bits & 7];
        int shift = 48;
        do
        {
            bits = (uint)(x >> shift);
            ulong g = table[bits & 7] ^ (table[(bits >> 3) & 7] << 3) ^ (table[(bits >> 6) & 7] << 6);
            low ^= g << shift;
            // C# masks ulong shift counts to six bits, so -shift acts as 64 − shift and moves the
            // bits that overflowed g << shift into high.
            high ^= g >> -shift;
        }
        while ((shift -= 9) > 0);

        // Entries shifted left by 6 lose bit 64 when bit 56 of y is set. This adds those terms
        // back for x's bits 11, 20, 29, 38, 47 and 56, the top bit of each 9-bit group.
        high ^= (x & 0x0100804020100800ul & (ulong)((long)(y << 7) >> 63)) >> 8;

        z[offset] = low & 0x01FFFFFFFFFFFFFFul;
        z[offset + 1] = (low >> 57) ^ (high << 7);
    }

    private static void ImplSquare(ulong[] x, ulong[] zz)
    {
        BitInterleave.SpreadWordsInto(x, 0, 2, zz, 0);
    }
}
