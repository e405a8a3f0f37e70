/// <summary>
/// Fixed-size word-array arithmetic. Multiply and Square take inputs as two 8-word halves at
/// offsets 0 and 8. ArrayUtil calls write into result at offsets 0 and 16 and fold them with a
/// running carry. A product formed from the diff arrays is applied at offset 8 through BitOps.cefs,
/// or in Multiply through cefj when the two aqbn results differ, and the carry goes in at word 24.
/// Each Xor helper handles exactly 16 uint or 8 ulong words, four per step. At variants add
/// offsets, Accumulate XORs both inputs into result, and InPlace XORs source into target.
/// </summary>
internal static class WordArrayOps
{
    public static void Multiply(uint[] a, uint[] b, uint[] result)
    {
        ArrayUtil.aqbn(a, b, result);
        ArrayUtil.aqbo(a, 8, b, 8, result, 16);
        uint carry = ArrayUtil.aqbk(result, 8, result, 16);
        uint middle = carry + ArrayUtil.aqbk(result, 0, result, 8, 0u);
        carry += ArrayUtil.aqbk(result, 24, result, 16, middle);
        uint[] diffA = ArrayUtil.aqbk();
        uint[] diffB = ArrayUtil.aqbk();
        bool negate = ArrayUtil.aqbn(a, 8, a, 0, diffA, 0) != ArrayUtil.aqbn(b, 8, b, 0, diffB, 0);
        uint[] product = ArrayUtil.aqbl();
        ArrayUtil.aqbn(diffA, diffB, product);
        carry += (uint)(negate ? (int)BitOps.cefj(16, product, 0, result, 8) : BitOps.cefs(16, product, 0, result, 8));
        BitOps.cefl(32, carry, result, 24);
    }

    public static void Square(uint[] a, uint[] result)
    {
        ArrayUtil.aqbl(a, result);
        ArrayUtil.aqbm(a, 8, result, 16);
        uint carry = ArrayUtil.aqbk(result, 8, result, 16);
        uint middle = carry + ArrayUtil.aqbk(result, 0, result, 8, 0u);
        carry += ArrayUtil.aqbk(result, 24, result, 16, middle);
        uint[] diff = ArrayUtil.aqbk();
        ArrayUtil.aqbn(a, 8, a, 0, diff, 0);
        uint[] product = ArrayUtil.aqbl();
        ArrayUtil.aqbl(diff, product);
        carry += (uint)BitOps.cefs(16, product, 0, result, 8);
        BitOps.cefl(32, carry, result, 24);
    }

    public static void Xor(uint[] a, uint[] b, uint[] result)
    {
        for (int i = 0; i < 16; i += 4)
        {
            result[i] = a[i] ^ b[i];
            result[i + 1] = a[i + 1] ^ b[i + 1];
            result[i + 2] = a[i + 2] ^ b[i + 2];
            result[i + 3] = a[i + 3] ^ b[i + 3];
        }
    }

    public static void XorAt(uint[] a, int aOffset, uint[] b, int bOffset, uint[] result, int resultOffset)
    {
        for (int i = 0; i < 16; i += 4)
        {
            result[resultOffset + i] = a[aOffset + i] ^ b[bOffset + i];
            result[resultOffset + i + 1] = a[aOffset + i + 1] ^ b[bOffset + i + 1];
            result[resultOffset + i + 2] = a[aOffset + i + 2] ^ b[bOffset + i + 2];
            result[resultOffset + i + 3] = a[aOffset + i + 3] ^ b[bOffset + i + 3];
        }
    }

    public static void Xor(ulong[] a, ulong[] b, ulong[] result)
    {
        for (int i = 0; i < 8; i += 4)
        {
            result[i] = a[i] ^ b[i];
            result[i + 1] = a[i + 1] ^ b[i + 1];
            result[i + 2] = a[i + 2] ^ b[i + 2];
            result[i + 3] = a[i + 3] ^ b[i + 3];
        }
    }

    public static void XorAt(ulong[] a, int aOffset, ulong[] b, int bOffset, ulong[] result, int resultOffset)
    {
        for (int i = 0; i < 8; i += 4)
        {
            result[resultOffset + i] = a[aOffset + i] ^ b[bOffset + i];
            result[resultOffset + i + 1] = a[aOffset + i + 1] ^ b[bOffset + i + 1];
            result[resultOffset + i + 2] = a[aOffset + i + 2] ^ b[bOffset + i + 2];
            result[resultOffset + i + 3] = a[aOffset + i + 3] ^ b[bOffset + i + 3];
        }
    }

    public static void XorAccumulate(uint[] a, uint[] b, uint[] result)
    {
        for (int i = 0; i < 16; i += 4)
        {
            result[i] ^= a[i] ^ b[i];
            result[i + 1] ^= a[i + 1] ^ b[i + 1];
            result[i + 2] ^= a[i + 2] ^ b[i + 2];
            result[i + 3] ^= a[i + 3] ^ b[i + 3];
        }
    }

    public static void XorAccumulateAt(uint[] a, int aOffset, uint[] b, int bOffset, uint[] result, int resultOffset)
    {
        for (int i = 0; i < 16; i += 4)
        {
            result[resultOffset + i] ^= a[aOffset + i] ^ b[bOffset + i];
            result[resultOffset + i + 1] ^= a[aOffset + i + 1] ^ b[bOffset + i + 1];
            result[resultOffset + i + 2] ^= a[aOffset + i + 2] ^ b[bOffset + i + 2];
            result[resultOffset + i + 3] ^= a[aOffset + i + 3] ^ b[bOffset + i + 3];
        }
    }

    public static void XorAccumulate(ulong[] a, ulong[] b, ulong[] result)
    {
        for (int i = 0; i < 8; i += 4)
        {
            result[i] ^= a[i] ^ b[i];
            result[i + 1] ^= a[i + 1] ^ b[i + 1];
            result[i + 2] ^= a[i + 2] ^ b[i + 2];
            result[i + 3] ^= a[i + 3] ^ b[i + 3];
        }
    }

    public static void XorAccumulateAt(ulong[] a, int aOffset, ulong[] b, int bOffset, ulong[] result, int resultOffset)
    {
        for (int i = 0; i < 8; i += 4)
        {
            result[resultOffset + i] ^= a[aOffset + i] ^ b[bOffset + i];
            result[resultOffset + i + 1] ^= a[aOffset + i + 1] ^ b[bOffset + i + 1];
            result[resultOffset + i + 2] ^= a[aOffset + i + 2] ^ b[bOffset + i + 2];
            result[resultOffset + i + 3] ^= a[aOffset + i + 3] ^ b[bOffset + i + 3];
        }
    }

    public static void XorInPlace(uint[] source, uint[] target)
    {
        for (int i = 0; i < 16; i += 4)
        {
            target[i] ^= source[i];
            target[i + 1] ^= source[i + 1];
            target[i + 2] ^= source[i + 2];
            target[i + 3] ^= source[i + 3];
        }
    }

    public static void XorInPlaceAt(uint[] source, int sourceOffset, uint[] target, int targetOffset)
    {
        for (int i = 0; i < 16; i += 4)
        {
            target[targetOffset + i] ^= source[sourceOffset + i];
            target[targetOffset + i + 1] ^= source[sourceOffset + i + 1];
            target[targetOffset + i + 2] ^= source[sourceOffset + i + 2];
            target[targetOffset + i + 3] ^= source[sourceOffset + i + 3];
        }
    }

    public static void XorInPlace(ulong[] source, ulong[] target)
    {
        for (int i = 0; i < 8; i += 4)
        {
            target[i] ^= source[i];
            target[i + 1] ^= source[i + 1];
            target[i + 2] ^= source[i + 2];
            target[i + 3] ^= source[i + 3];
        }
    }

    public static void XorInPlaceAt(ulong[] source, int sourceOffset, ulong[] target, int targetOffset)
    {
        for (int i = 0; i < 8; i += 4)
        {
            target[targetOffset + i] ^= source[sourceOffset + i];
            target[targetOffset + i + 1] ^= source[sourceOffset + i + 1];
            target[targetOffset + i + 2] ^= source[sourceOffset + i + 2];
            target[targetOffset + i + 3] ^= source[sourceOffset + i + 3];
        }
    }
}
