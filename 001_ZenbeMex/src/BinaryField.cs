/*
 * Implements polynomial arithmetic over GF(2^m) on little-endian arrays of 64-bit words.
 * Multiplication builds a double-length carry-less product and reduces it. Squaring spreads bits
 * into a double-length array and reduces that. Invert chains these into a fixed run of repeated
 * squarings and multiplications. The constructor checks m, fixes the word counts every method
 * sizes its arrays by, and precomputes bit-permutation shifts for the long squaring runs Invert
 * will request, so SquareTimes can replace 64 or more squarings with one permutation.
 */
using System;
using System.Collections.Generic;

internal sealed class BinaryField
{
    private readonly int degree;

    private readonly int wordCount;

    private readonly int doubleWordCount;

    /// <summary>
    /// Maps a squaring count of 64 or more to the multiplier SquareByPermutation uses to pick
    /// source bits. It is only written in the constructor.
    /// </summary>
    private readonly Dictionary<int, int> squaringShifts = new Dictionary<int, int>();

    /// <summary>
    /// Arithmetic on polynomials over GF(2^m).
    /// </summary>
    /// <param name="fieldPolynomialDegree">the field polynomial degree (m)</param>
    internal BinaryField(int fieldPolynomialDegree)
    {
        // The mask keeps bit 0 and bits 16 to 31, so only odd degrees from 1 to 65535 give exactly
        // 1. Even, negative or larger values throw. For m = 163 the masked value is 1.
        if ((fieldPolynomialDegree & 0xFFFF0001L) != 1L)
        {
            throw new ArgumentException();
        }

        degree = fieldPolynomialDegree;

        // Count of 64-bit words needed to hold a polynomial of the field degree.
        wordCount = (fieldPolynomialDegree + 63) >> 6;
        // The squared polynomial needs twice as many words.
        doubleWordCount = wordCount * 2;
        uint inverse = FieldHelper2.InverseMod32((uint)(-fieldPolynomialDegree));

        // EnumerateSquaringCounts replays Invert's loop, so every count of 64 or more that Invert
        // passes to SquareTimes gets a shift here. For m = 163 (exponent 161) the counts are 1, 2,
        // 4, 8, 16, 1, 32, 64, 33, so only 64 is stored.
        foreach (int k in EnumerateSquaringCounts(fieldPolynomialDegree))
        {
            if (k >= 64 && !squaringShifts.ContainsKey(k))
            {
                squaringShifts[k] = ComputeShift((uint)fieldPolynomialDegree, inverse, k);
            }
        }
    }

    internal void Multiply(ulong[] x, ulong[] y, ulong[] z)
    {
        ArrayFactory.ahoh(WordCount(), x, y, z);
    }

    internal void Square(ulong[] x, ulong[] z)
    {
        ArrayFactory.ahoi(WordCount(), x, z);
    }

    internal void CopyWords(ulong[] x, ulong[] z)
    {
        // Copies only the first WordCount words, so any longer tail of z is left as it was.
        for (int i = 0; i < WordCount(); ++i)
        {
            z[i] = x[i];
        }
    }

    internal ulong[] CreateWords()
    {
        return new ulong[WordCount()];
    }

    internal ulong[] CreateDoubleWords()
    {
        return new ulong[DoubleWordCount()];
    }

    internal void FromBytes(byte[] bytes, ulong[] z)
    {
        // Reads WordCount − 1 full little-endian words, then a partial top word of just enough
        // bytes for the m & 63 remaining bits. That is never zero because m is odd. For m = 163:
        // 16 + 5 = 21 bytes.
        int lastLength = ((degree & 63) + 7) >> 3;
        EndianBitConverter.ReadUInt64RangeLittleEndian(bytes, 0, z, 0, WordCount() - 1);
        z[WordCount() - 1] = EndianBitConverter.ReadPartialUInt64LittleEndianRaw(bytes, (WordCount() - 1) << 3, lastLength);
    }

    internal byte[] ToBytes(ulong[] z)
    {
        // Produces one byte per coefficient (0 or 1), not packed bytes. Index 0 holds bit 0 and
        // index m − i holds bit i, so for m = 163 bit 1 lands at index 162 and bit 162 at index 1.
        byte[] bits = new byte[degree];
        bits[0] = (byte)(z[0] & 1UL);

        for (int i = 1; i < degree; i++)
        {
            bits[degree - i] = (byte)((z[i >> 6] >> (i & 63)) & 1UL);
        }

        return bits;
    }

    internal void WriteBytes(ulong[] z, byte[] bytes)
    {
        // Writes the same layout FromBytes reads: full words, then the same partial byte count for
        // the top word.
        int lastLength = ((degree & 63) + 7) >> 3;
        EndianBitConverter.WriteUInt64RangeLittleEndian(z, 0, WordCount() - 1, bytes, 0);
        EndianBitConverter.WritePartialUInt64LittleEndianRaw(z[WordCount() - 1], bytes, (WordCount() - 1) << 3, lastLength);
    }

    internal void Invert(ulong[] x, ulong[] z)
    {
        ulong[] power = CreateWords();
        ulong[] temp = CreateWords();
        ulong[] result = CreateWords();
        CopyWords(x, power);
        CopyWords(x, result);
        int exponent = degree - 2;
        int bitCount = 32 - BitOperations.LeadingZeroCount(exponent);

        // After step i, power holds x to the 2^(2^i) − 1: it is squared 2^(i−1) times and
        // multiplied by its old value. When bit i of exponent is set, power squared count times is
        // folded into result. For m = 5 (exponent 3), step 1 makes power x^3. Bit 1 is set with
        // count 1, so result becomes x·(x^3)^2 = x^7.
        for (int i = 1; i < bitCount; ++i)
        {
            SquareTimes(power, 1 << (i - 1), temp);
            MultiplyRaw(power, temp, power);

            if ((exponent & (1 << i)) != 0)
            {
                // count is never 0: m is odd, so exponent = m − 2 is odd and bit 0 is always among
                // these low bits.
                int count = exponent & ((1 << i) - 1);
                SquareTimes(power, count, temp);
                MultiplyRaw(result, temp, result);
            }
        }

        // Ends with one more spread-and-reduce step, the same step SquareTimes repeats for each
        // squaring.
        SquareRoot(result, z);
    }

    internal void MultiplyRaw(ulong[] x, ulong[] y, ulong[] z)
    {
        MultiplyAt(x, 0, y, 0, z);
    }

    internal void MultiplyAt(ulong[] x, int xOffset, ulong[] y, int yOffset, ulong[] z)
    {
        // A fresh array starts zeroed, which MultiplyUnreduced needs because it XORs partial
        // products into its output.
        ulong[] product = CreateDoubleWords();
        MultiplyUnreduced(x, xOffset, y, yOffset, product);
        Reduce(product, z);
    }

    internal void Reduce(ulong[] x, ulong[] z)
    {
        // With m = 163: excessBits 35, shift 29, and the mask keeps the low 35 bits. The final
        // line therefore clears every bit of the top word at or above position m.
        int excessBits = degree & 63;
        int shift = 64 - excessBits;
        ulong mask = ulong.MaxValue >> shift;

        ArrayFactory.ahoh(WordCount(), x, WordCount(), shift, x[WordCount() - 1], z, 0);
        Square(x, z);

        z[WordCount() - 1] &= mask;
    }

    /// <summary>
    /// The count of 64-bit words a polynomial needs.
    /// </summary>
    internal int WordCount()
    {
        return wordCount;
    }

    /// <summary>
    /// The count of 64-bit words a squared polynomial needs.
    /// </summary>
    internal int DoubleWordCount()
    {
        return doubleWordCount;
    }

    internal void SquareRoot(ulong[] x, ulong[] z)
    {
        ulong[] spread = CreateDoubleWords();
        SpreadBits(x, spread);
        Reduce(spread, z);
    }

    internal void SquareTimes(ulong[] x, int count, ulong[] z)
    {
        // Counts of 64 or more must be keys in squaringShifts, or the dictionary lookup throws
        // KeyNotFoundException. Smaller counts run count spread-and-reduce rounds, at least one,
        // reusing one scratch array.
        if (count >= 64)
        {
            SquareByPermutation(x, count, z);
            return;
        }

        ulong[] spread = CreateDoubleWords();
        SpreadBits(x, spread);
        Reduce(spread, z);

        while (--count > 0)
        {
            SpreadBits(z, spread);
            Reduce(spread, z);
        }
    }

    private static int AddModulo(int modulus, int a, int b)
    {
        // Expects a and b in [0, modulus). sum >> 31 is all ones only when the sum went negative,
        // which adds modulus back without a branch. With modulus 163: 100 + 80 gives 17, and 10 +
        // 20 gives 30.
        int sum = a + b - modulus;
        return sum + ((sum >> 31) & modulus);
    }

    private void MultiplyUnreduced(ulong[] x, int xOffset, ulong[] y, int yOffset, ulong[] z)
    {
        // Reading the last needed index of each array first makes a too-short array throw before
        // any word of z is changed.
        _ = x[xOffset + WordCount() - 1];
        _ = y[yOffset + WordCount() - 1];
        _ = z[DoubleWordCount() - 1];

        ulong[] table = new ulong[16];

        // Diagonal products x[i]·y[i] are XORed into z[2i] and z[2i + 1]. The shared 16-entry
        // table is rebuilt on each call.
        for (int i = 0; i < WordCount(); ++i)
        {
            AddWordProduct(table, x[xOffset + i], y[yOffset + i], z, i << 1);
        }

        ulong parities = z[0];
        ulong carries = z[1];

        for (int i = 1; i < WordCount(); i++)
        {
            // Compute parity and carry part of all sums.
            parities ^= z[i << 1];
            z[i] = parities ^ carries;
            carries ^= z[(i << 1) + 1];
        }

        ulong totalParityAndCarry = parities ^ carries;

        ArrayFactory.ahoi(WordCount(), z, 0, totalParityAndCarry, z, WordCount());

        // Add the remaining cross products.
        int last = WordCount() - 1;
        // Adds (x[i] ^ x[k])·(y[i] ^ y[k]) at word j for each pair i < k with i + k = j. For
        // WordCount 3 this visits (0,1) at j = 1, (0,2) at j = 2 and (1,2) at j = 3.
        for (int j = 1; j < last * 2; j++)
        {
            int k = Math.Min(last, j);
            for (int i = j - k; i < k; ++i, --k)
            {
                AddWordProduct(table, x[xOffset + i] ^ x[xOffset + k], y[yOffset + i] ^ y[yOffset + k], z, j);
            }
        }
    }

    private void SquareByPermutation(ulong[] x, int count, ulong[] z)
    {
        int modulus = degree;

        int shift1 = squaringShifts[count];
        int shift2 = AddModulo(modulus, shift1, shift1);
        int shift4 = AddModulo(modulus, shift2, shift2);
        int step = AddModulo(modulus, shift4, shift4);

        // Output bit j is copied from input bit j·shift1 mod m. p0..p7 start at 0..7·shift1 minus
        // one step, and each group of eight output bits advances them all by step = 8·shift1 mod
        // m. So output bit 9 (word 0, bit 8 + 1) reads source bit 9·shift1 mod m.
        int p0 = modulus - step;
        int p1 = AddModulo(modulus, p0, shift1);
        int p2 = AddModulo(modulus, p0, shift2);
        int p3 = AddModulo(modulus, p1, shift2);
        int p4 = AddModulo(modulus, p0, shift4);
        int p5 = AddModulo(modulus, p1, shift4);
        int p6 = AddModulo(modulus, p2, shift4);
        int p7 = AddModulo(modulus, p3, shift4);

        for (int word = 0; word < WordCount(); word++)
        {
            ulong value = 0UL;

            for (int bit = 0; bit < 64; bit += 8)
            {
                p0 = AddModulo(modulus, p0, step);
                p1 = AddModulo(modulus, p1, step);
                p2 = AddModulo(modulus, p2, step);
                p3 = AddModulo(modulus, p3, step);
                p4 = AddModulo(modulus, p4, step);
                p5 = AddModulo(modulus, p5, step);
                p6 = AddModulo(modulus, p6, step);
                p7 = AddModulo(modulus, p7, step);

                // A ulong shift uses only the low six bits of p, so this selects bit p & 63 of
                // word p >> 6.
                value |= ((x[p0 >> 6] >> p0) & 1UL) << bit;
                value |= ((x[p1 >> 6] >> p1) & 1UL) << (bit + 1);
                value |= ((x[p2 >> 6] >> p2) & 1UL) << (bit + 2);
                value |= ((x[p3 >> 6] >> p3) & 1UL) << (bit + 3);
                value |= ((x[p4 >> 6] >> p4) & 1UL) << (bit + 4);
                value |= ((x[p5 >> 6] >> p5) & 1UL) << (bit + 5);
                value |= ((x[p6 >> 6] >> p6) & 1UL) << (bit + 6);
                value |= ((x[p7 >> 6] >> p7) & 1UL) << (bit + 7);
            }

            z[word] = value;
        }

        // As a shift count, −modulus becomes 64 − (m & 63), keeping the low m & 63 bits. For m =
        // 163 it shifts by 29 and keeps 35 bits.
        z[WordCount() - 1] &= ulong.MaxValue >> -modulus;
    }

    /// <summary>
    /// Must yield the same counts in the same order as Invert's loop. If the two drift apart,
    /// SquareTimes can be asked for a count with no stored shift.
    /// </summary>
    private static IEnumerable<int> EnumerateSquaringCounts(int degree)
    {
        int exponent = degree - 2;
        int bitCount = 32 - BitOperations.LeadingZeroCount(exponent);
        for (int k = 1; k < bitCount; ++k)
        {
            yield return 1 << (k - 1);

            if ((exponent & (1 << k)) != 0)
            {
                yield return exponent & ((1 << k) - 1);
            }
        }
    }

    private static int ComputeShift(uint modulus, uint inverse, int exponent)
    {
        // Each round adds modulus times the low 32 bits of inverse·result, then drops 32 bits.
        // When inverse·(−modulus) ≡ 1 mod 2^32 the dropped bits are zero, so each round divides by
        // 2^32 modulo the degree.
        uint result = 1u;
        int remaining = exponent;
        while (remaining >= 32)
        {
            result = (uint)(((ulong)(inverse * result) * modulus + result) >> 32);
            remaining -= 32;
        }

        if (remaining > 0)
        {
            // uint.MaxValue >> −remaining keeps the low remaining bits. For example, remaining 5
            // shifts by 27 and gives 31.
            uint mask = uint.MaxValue >> -remaining;

            result = (uint)(((ulong)((inverse * result) & mask) * modulus + result) >> remaining);
        }

        return (int)result;
    }

    private static void AddWordProduct(ulong[] table, ulong a, ulong b, ulong[] z, int index)
    {
        // table[i] becomes the carry-less product of b and the 4-bit value i, and table[0] stays 0
        // from allocation. Bits shifted past 63 are lost here and restored by the final loop.
        table[1] = b;

        for (int i = 2; i < 16; i += 2)
        {
            table[i] = table[i >> 1] << 1;
            table[i + 1] = table[i] ^ b;
        }

        uint bits = (uint)a;
        ulong high = 0;
        ulong low = table[(int)bits & 15] ^ (table[(int)(bits >> 4) & 15] << 4);

        // Each higher byte of a is looked up as two nibbles and placed at its bit offset. >>
        // −shift means >> (64 − shift), so at shift 56 the top 8 bits of product go into high.
        int shift = 56;
        do
        {
            bits = (uint)(a >> shift);
            ulong product = table[(int)bits & 15] ^ (table[(int)(bits >> 4) & 15] << 4);
            low ^= product << shift;
            high ^= product >> -shift;
            shift -= 8;
        } while (shift > 0);

        // Seven rounds add back bits that shifting b by 1 to 7 pushed past bit 63. Round i
        // contributes only when bit 63 − i of b is set.
        for (int i = 0; i < 7; i++)
        {
            /* Mask is either all zeroes or all ones. */
            a = (a & 0xFEFEFEFEFEFEFEFEUL) >> 1;
            high ^= a & (ulong)((long)(b << i) >> 63);
        }

        z[index] ^= low;
        z[index + 1] ^= high;
    }

    private void SpreadBits(ulong[] x, ulong[] z)
    {
        BitInterleaver.SpreadArray(x, 0, WordCount(), z, 0);
    }
}
