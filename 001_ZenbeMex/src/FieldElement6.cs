/// <summary>
/// Arithmetic modulo Modulus on values stored as 17 little-endian 32-bit limbs, the top limb
/// holding 9 bits, 521 in all. Adding, doubling and subtracting fix up the top-limb carry and
/// re-mask it to 0x1FF. Multiplying and squaring build a 33-limb product that ReduceWide folds back
/// below Modulus; the Scratch and Reduce variants reuse a caller's 33-limb buffer. Randomize draws
/// 68 bytes, masks the top limb and retries until the value is below Modulus, and RandomNonZero
/// also rejects zero. IsZero returns −1 for zero and 0 otherwise.
/// </summary>
internal sealed class FieldElement6
{
    public FieldElement6()
    {
    }

    internal static readonly uint[] Modulus = new uint[] { uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, 0x1FFu };

    public static void AddMod(uint[] x, uint[] y, uint[] z)
    {
        uint c = ArrayFactory.ahoh(16, x, y, z) + x[16] + y[16];
        if (c > 0x1FF || (c == 0x1FF && ArrayFactory.ahoo(16, z, Modulus)))
        {
            c += ArrayFactory.ahon(16, z);
            c &= 0x1FFu;
        }
        z[16] = c;
    }

    public static void AddModTo(uint[] x, uint[] z)
    {
        uint c = ArrayFactory.ahoj(16, x, z) + x[16];
        if (c > 0x1FF || (c == 0x1FF && ArrayFactory.ahoo(16, z, Modulus)))
        {
            c += ArrayFactory.ahon(16, z);
            c &= 0x1FFu;
        }
        z[16] = c;
    }

    public static uint[] ReadElement(BigNumber x)
    {
        uint[] z = ArrayFactory.ahoh(521, x);
        if (ArrayFactory.ahoo(17, z, Modulus))
        {
            ArrayFactory.ahol(17, z);
        }
        return z;
    }

    public static void HalveMod(uint[] x, uint[] z)
    {
        uint c = x[16];
        uint c2 = ArrayFactory.ahoh(16, x, c, z);
        z[16] = c >> 1 | c2 >> 23;
    }

    public static void Negate(uint[] x, uint[] z)
    {
        FieldHelper2.eyyt(Modulus, x, z);
    }

    public static int IsZero(uint[] x)
    {
        uint d = 0;
        for (int i = 0; i < 17; ++i)
        {
            d |= x[i];
        }
        d = d >> 1 | d & 1;
        return (int)d - 1 >> 31;
    }

    public static void MultiplyReduce(uint[] x, uint[] y, uint[] z)
    {
        uint[] tt = ArrayFactory.ahoh(33);
        MultiplyWide(x, y, tt);
        ReduceWide(tt, z);
    }

    public static void MultiplyReduceScratch(uint[] x, uint[] y, uint[] z, uint[] tt)
    {
        MultiplyWide(x, y, tt);
        ReduceWide(tt, z);
    }

    public static void NegateMod(uint[] x, uint[] z)
    {
        if (IsZero(x) != 0)
        {
            ArrayFactory.ahom(17, Modulus, Modulus, z);
            return;
        }

        ArrayFactory.ahom(17, Modulus, x, z);
    }

    public static void Randomize(RandomSource3 random, uint[] z)
    {
        byte[] bb = new byte[68];
        do
        {
            random.NextBytes(bb);
            EndianBitConverter.ReadUInt32RangeLittleEndian(bb, 0, z, 0, 17);
            z[16] &= 0x1FF;
        }
        while (ArrayFactory.ahoq(17, z, Modulus) == 0);
    }

    public static void RandomNonZero(RandomSource3 random, uint[] z)
    {
        do
        {
            Randomize(random, z);
        }
        while (IsZero(z) != 0);
    }

    public static void ReduceWide(uint[] xx, uint[] z)
    {
        uint xx32 = xx[32];
        uint c = ArrayFactory.ahoh(16, xx, 16, 9, xx32, z, 0) >> 23;
        c += xx32 >> 9;

        c += ArrayFactory.ahoh(16, xx, z);
        if (c > 0x1FF || ((c == 0x1FF) && ArrayFactory.ahoo(16, z, Modulus)))
        {
            c += ArrayFactory.ahon(16, z);
            c &= 0x1FF;
        }
        z[16] = c;
    }

    public static void DoubleInPlace(uint[] z)
    {
        uint z16 = z[16];
        uint c = ArrayFactory.ahoi(16, z16 >> 9, z) + (z16 & 0x1FF);
        if (c > 0x1FF || (c == 0x1FF && ArrayFactory.ahoo(16, z, Modulus)))
        {
            c += ArrayFactory.ahon(16, z);
            c &= 0x1FF;
        }
        z[16] = c;
    }

    public static void Square(uint[] x, uint[] z)
    {
        uint[] tt = ArrayFactory.ahoh(33);
        SquareWide(x, tt);
        ReduceWide(tt, z);
    }

    public static void SquareReduce(uint[] x, uint[] z, uint[] tt)
    {
        SquareWide(x, tt);
        ReduceWide(tt, z);
    }

    public static void SquareTimes(uint[] x, int n, uint[] z)
    {
        uint[] tt = ArrayFactory.ahoh(33);
        SquareWide(x, tt);
        ReduceWide(tt, z);

        while (--n > 0)
        {
            SquareWide(z, tt);
            ReduceWide(tt, z);
        }
    }

    public static void SquareTimesScratch(uint[] x, int n, uint[] z, uint[] tt)
    {
        SquareWide(x, tt);
        ReduceWide(tt, z);

        while (--n > 0)
        {
            SquareWide(z, tt);
            ReduceWide(tt, z);
        }
    }

    public static void SubtractMod(uint[] x, uint[] y, uint[] z)
    {
        int c = ArrayFactory.ahom(16, x, y, z) + (int)(x[16] - y[16]);
        if (c < 0)
        {
            c += ArrayFactory.ahoi(16, z);
            c &= 0x1FF;
        }
        z[16] = (uint)c;
    }

    public static void Twice(uint[] x, uint[] z)
    {
        uint x16 = x[16];
        uint c = ArrayFactory.ahoi(16, x, x16 << 23, z) | (x16 << 1);
        z[16] = c & 0x1FF;
    }

    protected static void MultiplyWide(uint[] x, uint[] y, uint[] zz)
    {
        BlockOps.ComputeMac(x, y, zz);

        uint x16 = x[16], y16 = y[16];
        zz[32] = ArrayFactory.ahoh(16, x16, y, y16, x, zz, 16) + x16 * y16;
    }

    protected static void SquareWide(uint[] x, uint[] zz)
    {
        BlockOps.ComputeMacPair(x, zz);

        uint x16 = x[16];
        zz[32] = ArrayFactory.ahoi(16, x16 << 1, x, 0, zz, 16) + (x16 * x16);
    }
}
