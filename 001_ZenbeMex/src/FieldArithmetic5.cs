/*
 * Arithmetic modulo PrimeModulus on values of six 32-bit words, with word 5 the most significant,
 * and on twelve-word arrays for double-width values. Results are written into arrays the caller
 * supplies. Multiply, Square and SquareRepeated build a twelve-word product and hand it to Reduce.
 * Most single-width methods end with the same step: if the raw result carried out, or its top word
 * is all ones and crqw with PrimeModulus holds, ahoh folds in the constant 4553.
 */
using System;

internal sealed class FieldArithmetic5
{
    /// <summary>
    /// Words 2 to 5 of the modulus are all ones, so any six-word value at or above it must have
    /// word 5 equal to uint.MaxValue. That is why the checks test word 5 before calling crqw.
    /// </summary>
    internal static readonly uint[] PrimeModulus = new uint[] { 4294962743u, 4294967294u, 4294967295u, 4294967295u, 4294967295u, 4294967295u };

    private static readonly uint[] ModulusSquared = new uint[] { 20729809u, 9106u, 1u, 0u, 0u, 0u, 4294958190u, 4294967293u, 4294967295u, 4294967295u, 4294967295u, 4294967295u };

    private static readonly uint[] ModulusSquaredComplement = new uint[] { 4274237487u, 4294958189u, 4294967294u, 4294967295u, 4294967295u, 4294967295u, 9105u, 2u };

    public static void Add(uint[] d, uint[] e, uint[] x)
    {
        if (ArrayUtil.crqs(d, e, x) != 0 || ((x[5] == uint.MaxValue) && ArrayUtil.crqw(x, PrimeModulus)))
        {
            ArrayFactory.ahoh(6, 4553u, x);
        }
    }

    public static void SubtractWide(uint[] d, uint[] e, uint[] x)
    {
        if (ArrayFactory.ahoh(12, d, e, x) != 0 || ((x[11] == uint.MaxValue) && ArrayFactory.ahop(12, x, ModulusSquared)))
        {
            // ModulusSquaredComplement is eight words long, so when adding it carries out, ahok
            // continues the carry from word 8 through the rest of the twelve.
            if (ArrayFactory.ahoh(ModulusSquaredComplement.Length, ModulusSquaredComplement, x) != 0)
            {
                ArrayFactory.ahok(12, x, ModulusSquaredComplement.Length);
            }
        }
    }

    public static void Subtract(uint[] d, uint[] e)
    {
        if (ArrayFactory.ahoj(6, d, e) != 0 || ((e[5] == uint.MaxValue) && ArrayUtil.crqw(e, PrimeModulus)))
        {
            ArrayFactory.ahoh(6, 4553u, e);
        }
    }

    public static uint[] Decode(BigNumber d)
    {
        uint[] array = ArrayFactory.ahoh(192, d);
        if ((array[5] == uint.MaxValue) && ArrayUtil.crqw(array, PrimeModulus))
        {
            ArrayUtil.crqx(PrimeModulus, array);
        }
        return array;
    }

    public static void Halve(uint[] d, uint[] e)
    {
        if ((d[0] & 1) == 0)
        {
            ArrayFactory.ahoh(6, d, 0u, e);
            return;
        }
        uint b = ArrayUtil.crqs(d, PrimeModulus, e);
        ArrayFactory.ahoi(6, e, b);
    }

    public static void Negate(uint[] d, uint[] e)
    {
        FieldHelper2.eyyt(PrimeModulus, d, e);
    }

    public static int IsZero(uint[] d)
    {
        uint b = 0u;
        for (int i = 0; i < 6; i++)
        {
            b |= d[i];
        }
        // OR-ing the six words leaves b at 0 only for a zero value. Folding bit 0 into the shifted
        // value keeps a nonzero b nonzero and also below 2^31. (int)b - 1 is then -1 for zero and
        // non-negative otherwise, and the arithmetic shift turns that into -1 or 0. For example,
        // all-zero input gives -1, and d[0] = 1 gives b = 1 and a result of 0.
        b = (b >> 1) | (b & 1);
        return ((int)b - 1) >> 31;
    }

    public static void Multiply(uint[] d, uint[] e, uint[] x)
    {
        uint[] array = ArrayUtil.crqt();
        ArrayUtil.crqv(d, e, array);
        Reduce(array, x);
    }

    public static void AddWide(uint[] d, uint[] e, uint[] x)
    {
        if (ArrayUtil.crqu(d, e, x) != 0 || ((x[11] == uint.MaxValue) && ArrayFactory.ahop(12, x, ModulusSquared)))
        {
            if (ArrayFactory.ahoh(ModulusSquaredComplement.Length, ModulusSquaredComplement, x) != 0)
            {
                ArrayFactory.ahok(12, x, ModulusSquaredComplement.Length);
            }
        }
    }

    public static void NegateIfZero(uint[] d, uint[] e)
    {
        if (IsZero(d) != 0)
        {
            ArrayUtil.crqw(PrimeModulus, PrimeModulus, e);
            return;
        }
        ArrayUtil.crqw(PrimeModulus, d, e);
    }

    public static void GenerateRandom(RandomSource3 d, uint[] e)
    {
        byte[] array = new byte[24];
        // Each attempt draws 24 fresh bytes and reads them as six little-endian words into e. The
        // loop repeats until ahoq(6, e, PrimeModulus) is nonzero, so e may be overwritten several
        // times.
        do
        {
            d.NextBytes(array);
            EndianBitConverter.ReadUInt32RangeLittleEndian(array, 0, e, 0, 6);
        }
        while (ArrayFactory.ahoq(6, e, PrimeModulus) == 0);
    }

    public static void GenerateNonZero(RandomSource3 d, uint[] e)
    {
        do
        {
            GenerateRandom(d, e);
        }
        while (IsZero(e) != 0);
    }

    public static void Reduce(uint[] d, uint[] e)
    {
        // d must hold twelve words. crqs takes the upper six (offset 6) and the lower six (offset
        // 0) with the constant 4553, writes six words to e and returns the rest as num. The second
        // crqs folds num into e before the final check.
        ulong num = ArrayUtil.crqs(4553u, d, 6, d, 0, e, 0);
        if ((ArrayUtil.crqs(4553u, num, e, 0) != 0 || ((e[5] == uint.MaxValue) && ArrayUtil.crqw(e, PrimeModulus))))
        {
            ArrayFactory.ahoh(6, 4553u, e);
        }
    }

    public static void SetSmall(uint d, uint[] e)
    {
        if ((d != 0 && ArrayUtil.crqs(4553u, d, e, 0) != 0) || ((e[5] == uint.MaxValue) && ArrayUtil.crqw(e, PrimeModulus)))
        {
            ArrayFactory.ahoh(6, 4553u, e);
        }
    }

    public static void Square(uint[] d, uint[] e)
    {
        uint[] array = ArrayUtil.crqt();
        ArrayUtil.crqu(d, array);
        Reduce(array, e);
    }

    public static void SquareRepeated(uint[] d, int e, uint[] x)
    {
        uint[] array = ArrayUtil.crqt();
        ArrayUtil.crqu(d, array);
        Reduce(array, x);
        // e counts squarings: one happens before the loop and --e > 0 adds e - 1 more. So e = 3
        // squares three times, while e = 0 or 1 squares once. array serves as scratch for every
        // product.
        while (--e > 0)
        {
            ArrayUtil.crqu(x, array);
            Reduce(array, x);
        }
    }

    public static void ReduceCarry(uint[] d, uint[] e, uint[] x)
    {
        if (ArrayUtil.crqw(d, e, x) != 0)
        {
            ArrayFactory.ahoj(6, 4553u, x);
        }
    }

    public static void MultiplyWide(uint[] d, uint[] e, uint[] x)
    {
        if (ArrayFactory.ahom(12, d, e, x) != 0 && ArrayFactory.ahos(ModulusSquaredComplement.Length, ModulusSquaredComplement, x) != 0)
        {
            ArrayFactory.ahoh(12, x, ModulusSquaredComplement.Length);
        }
    }

    public static void Double(uint[] d, uint[] e)
    {
        if (ArrayFactory.ahoi(6, d, 0u, e) != 0 || ((e[5] == uint.MaxValue) && ArrayUtil.crqw(e, PrimeModulus)))
        {
            ArrayFactory.ahoh(6, 4553u, e);
        }
    }
}
