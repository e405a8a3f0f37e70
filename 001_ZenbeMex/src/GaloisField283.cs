/*
 * Does arithmetic on binary polynomials modulo x^283 + x^12 + x^7 + x^5 + 1. Each element is held
 * in five 64-bit words, lowest bits first, with the top word kept to 27 bits. Products and squares
 * are first formed unreduced in a wide array of nine or ten words and then folded back by Reduce.
 * Multiply and the squaring helpers either reduce at once or XOR the unreduced result into a wide
 * accumulator. Invert builds on Multiply and repeated squaring, and MultiplyWide builds on
 * Split57, MultiplyWords and CompactWide.
 */
using System;
using System.Runtime.CompilerServices;

internal static class GaloisField283
{
    /// <summary>
    /// Addition in this field is XOR. All five words are read before any is written, so result may
    /// be the same array as either input.
    /// </summary>
    public static void Xor(ulong[] left, ulong[] right, ulong[] result)
    {
        ulong num = left[0] ^ right[0];
        ulong num2 = left[1] ^ right[1];
        ulong num3 = left[2] ^ right[2];
        ulong num4 = left[3] ^ right[3];
        ulong num5 = left[4] ^ right[4];
        result[0] = num;
        result[1] = num2;
        result[2] = num3;
        result[3] = num4;
        result[4] = num5;
    }

    /// <summary>
    /// Adds both inputs to result, so result ends as result + left + right.
    /// </summary>
    public static void XorInto(ulong[] left, ulong[] right, ulong[] result)
    {
        result[0] ^= (left[0] ^ right[0]);
        result[1] ^= (left[1] ^ right[1]);
        result[2] ^= (left[2] ^ right[2]);
        result[3] ^= (left[3] ^ right[3]);
        result[4] ^= (left[4] ^ right[4]);
    }

    /// <summary>
    /// Does the same addition over the nine-word unreduced form.
    /// </summary>
    public static void XorWide(ulong[] left, ulong[] right, ulong[] result)
    {
        ulong num = left[0] ^ right[0];
        ulong num2 = left[1] ^ right[1];
        ulong num3 = left[2] ^ right[2];
        ulong num4 = left[3] ^ right[3];
        ulong num5 = left[4] ^ right[4];
        ulong num6 = left[5] ^ right[5];
        ulong num7 = left[6] ^ right[6];
        ulong num8 = left[7] ^ right[7];
        ulong num9 = left[8] ^ right[8];
        result[0] = num;
        result[1] = num2;
        result[2] = num3;
        result[3] = num4;
        result[4] = num5;
        result[5] = num6;
        result[6] = num7;
        result[7] = num8;
        result[8] = num9;
    }

    public static void AddOne(ulong[] value, ulong[] result)
    {
        // Adding one flips only the constant-term bit.
        result[0] = value[0] ^ 1UL;
        result[1] = value[1];
        result[2] = value[2];
        result[3] = value[3];
        result[4] = value[4];
    }

    public static void AccumulateInto(ulong[] value, ulong[] result)
    {
        result[0] = (result[0] ^ value[0]);
        result[1] = (result[1] ^ value[1]);
        result[2] = (result[2] ^ value[2]);
        result[3] = (result[3] ^ value[3]);
        result[4] = (result[4] ^ value[4]);
    }

    public static ulong[] NewElement(BigNumber value)
    {
        return ArrayFactory.Create(283, value);
    }

    /// <summary>
    /// Rather than a single square, this starts from value and repeats result = result^4 + value
    /// 141 times (i = 1, 3, ..., 281), so result is the sum of value^(4^k) for k = 0 to 141. value
    /// must not be the same array as result, because value is re-added after result is overwritten.
    /// </summary>
    public static void Square(ulong[] value, ulong[] result)
    {
        ulong[] array = ArrayFactory.Create(9);
        ArrayCopier.Copy(value, result);
        for (int i = 1; i < 283; i += 2)
        {
            GaloisField283.Interleave(result, array);
            GaloisField283.Reduce(array, result);
            GaloisField283.Interleave(result, array);
            GaloisField283.Reduce(array, result);
            GaloisField283.AccumulateInto(value, result);
        }
    }

    public static void Invert(ulong[] value, ulong[] result)
    {
        // Zero has no inverse, so it is rejected before the chain.
        if (ArrayCopier.IsZero(value))
        {
            throw new InvalidOperationException();
        }
        ulong[] x = ArrayCopier.Create();
        ulong[] y = ArrayCopier.Create();
        // Computes value^(2^283 - 2), the inverse, since the nonzero elements form a group of
        // 2^283 - 1. Writing a_k for value^(2^k - 1), each step forms a_(j+k) = a_j^(2^k) · a_k or
        // a_(k+1) = a_k^2 · value. The exponents climb 2, 4, 8, 16, 17, 34, 35, 70, 140, 141, 282,
        // and the last line squares a_282.
        GaloisField283.SquareReduce(value, x);
        GaloisField283.Multiply(x, value, x);
        GaloisField283.SquareRepeat(x, 2, y);
        GaloisField283.Multiply(y, x, y);
        GaloisField283.SquareRepeat(y, 4, x);
        GaloisField283.Multiply(x, y, x);
        GaloisField283.SquareRepeat(x, 8, y);
        GaloisField283.Multiply(y, x, y);
        GaloisField283.SquareReduce(y, y);
        GaloisField283.Multiply(y, value, y);
        GaloisField283.SquareRepeat(y, 17, x);
        GaloisField283.Multiply(x, y, x);
        GaloisField283.SquareReduce(x, x);
        GaloisField283.Multiply(x, value, x);
        GaloisField283.SquareRepeat(x, 35, y);
        GaloisField283.Multiply(y, x, y);
        GaloisField283.SquareRepeat(y, 70, x);
        GaloisField283.Multiply(x, y, x);
        GaloisField283.SquareReduce(x, x);
        GaloisField283.Multiply(x, value, x);
        GaloisField283.SquareRepeat(x, 141, y);
        GaloisField283.Multiply(y, x, y);
        GaloisField283.SquareReduce(y, result);
    }

    public static void Multiply(ulong[] left, ulong[] right, ulong[] result)
    {
        // The full product spans up to 565 bits, within nine words before Reduce; MultiplyWide
        // also writes a tenth word.
        ulong[] array = ArrayCopier.CreateWide();
        GaloisField283.MultiplyWide(left, right, array);
        GaloisField283.Reduce(array, result);
    }

    public static void MultiplyAccumulate(ulong[] left, ulong[] right, ulong[] result)
    {
        ulong[] array = ArrayCopier.CreateWide();
        GaloisField283.MultiplyWide(left, right, array);
        // The product is left unreduced and XORed into a nine-word accumulator; a later Reduce
        // turns the sum into an element.
        GaloisField283.XorWide(result, array, result);
    }

    public static void MultiplyInto(ulong[] left, ulong[] right, ulong[] wide)
    {
        // MultiplyWide reads wide[0] as the zero table entry before writing it, so the first ten
        // words are cleared here.
        Array.Clear(wide, 0, 10);
        GaloisField283.MultiplyWide(left, right, wide);
    }

    public static void Reduce(ulong[] wide, ulong[] result)
    {
        ulong num = wide[0];
        ulong num2 = wide[1];
        ulong num3 = wide[2];
        ulong num4 = wide[3];
        ulong num5 = wide[4];
        ulong num6 = wide[5];
        ulong num7 = wide[6];
        ulong num8 = wide[7];
        ulong num9 = wide[8];
        // A bit at position 283 + n is replaced by bits n, n + 5, n + 7 and n + 12. Word 8 starts
        // at bit 512, which is 229 bits above 283, so it lands at bit 37 of word 3 with shifts 37,
        // 42, 44, 49, and its remainder spills into word 4. Words 5 to 7 fold the same way into
        // lower words.
        num4 ^= (num9 << 37 ^ num9 << 42 ^ num9 << 44 ^ num9 << 49);
        num5 ^= (num9 >> 27 ^ num9 >> 22 ^ num9 >> 20 ^ num9 >> 15);
        num3 ^= (num8 << 37 ^ num8 << 42 ^ num8 << 44 ^ num8 << 49);
        num4 ^= (num8 >> 27 ^ num8 >> 22 ^ num8 >> 20 ^ num8 >> 15);
        num2 ^= (num7 << 37 ^ num7 << 42 ^ num7 << 44 ^ num7 << 49);
        num3 ^= (num7 >> 27 ^ num7 >> 22 ^ num7 >> 20 ^ num7 >> 15);
        num ^= (num6 << 37 ^ num6 << 42 ^ num6 << 44 ^ num6 << 49);
        num2 ^= (num6 >> 27 ^ num6 >> 22 ^ num6 >> 20 ^ num6 >> 15);
        // Bits 283 and up still in word 4, including the spill from word 8, are folded last into
        // word 0 with the same 0, 5, 7, 12 pattern. Word 4 is then masked to 27 bits (2^27 - 1).
        ulong num10 = num5 >> 27;
        result[0] = (num ^ num10 ^ num10 << 5 ^ num10 << 7 ^ num10 << 12);
        result[1] = num2;
        result[2] = num3;
        result[3] = num4;
        result[4] = (num5 & 134217727UL);
    }

    public static void ReduceWord(ulong[] value, int offset)
    {
        // Applies only that final fold, to one element stored at value[offset..offset+4] whose top
        // word has grown past 27 bits.
        ulong num = value[offset + 4];
        ulong num2 = num >> 27;
        value[offset] ^= (num2 ^ num2 << 5 ^ num2 << 7 ^ num2 << 12);
        value[offset + 4] = (num & 134217727UL);
    }

    public static void Unpack(ulong[] value, ulong[] result)
    {
        ulong[] array = ArrayCopier.Create();
        ulong num;
        // Splits the words into two parts each through BitInterleaver. The parts in array are
        // multiplied by SqrtFactor, and the parts returned through the out values are XORed into
        // that product.
        array[0] = BitInterleaver.InterleavePair64(value[0], value[1], out num);
        ulong num3;
        array[1] = BitInterleaver.InterleavePair64(value[2], value[3], out num3);
        ulong num5;
        array[2] = BitInterleaver.SplitHalves(value[4], out num5);
        GaloisField283.Multiply(array, GaloisField283.SqrtFactor, result);
        result[0] ^= num;
        result[1] ^= num3;
        result[2] ^= num5;
    }

    public static void SquareReduce(ulong[] value, ulong[] result)
    {
        ulong[] array = ArrayFactory.Create(9);
        // Squaring a binary polynomial only spreads its bits to even positions, so a square is
        // Interleave followed by Reduce.
        GaloisField283.Interleave(value, array);
        GaloisField283.Reduce(array, result);
    }

    public static void SquareAccumulate(ulong[] value, ulong[] result)
    {
        ulong[] array = ArrayFactory.Create(9);
        GaloisField283.Interleave(value, array);
        // XORs the unreduced square into a nine-word accumulator.
        GaloisField283.XorWide(result, array, result);
    }

    public static void Spread(ulong[] value, ulong[] wide)
    {
        GaloisField283.Interleave(value, wide);
    }

    public static void SquareRepeat(ulong[] value, int count, ulong[] result)
    {
        ulong[] array = ArrayFactory.Create(9);
        GaloisField283.Interleave(value, array);
        GaloisField283.Reduce(array, result);
        // This squares once before the loop, so count = 1 gives value^2 and count = 17 gives
        // value^(2^17); counts below one still square once.
        while (--count > 0)
        {
            GaloisField283.Interleave(result, array);
            GaloisField283.Reduce(array, result);
        }
    }

    public static uint GetTraceBit(ulong[] value)
    {
        // Returns the XOR of coefficient bits 0 and 271. Word 4 starts at bit 256, so shifting it
        // right by 15 brings bit 271 to the bottom.
        return (uint)((ulong)((uint)(value[0] ^ value[4] >> 15)) & 1UL);
    }

    private static void CompactWide(ulong[] wide)
    {
        ulong num = wide[0];
        ulong num2 = wide[1];
        ulong num3 = wide[2];
        ulong num4 = wide[3];
        ulong num5 = wide[4];
        ulong num6 = wide[5];
        ulong num7 = wide[6];
        ulong num8 = wide[7];
        ulong num9 = wide[8];
        ulong num10 = wide[9];
        // MultiplyWide leaves ten 57-bit limbs, with limb k starting at bit 57k, and this repacks
        // them into 64-bit words. For example, word 1 takes limb 1 above its low 7 bits and puts
        // limb 2's low bits at bit 50.
        wide[0] = (num ^ num2 << 57);
        wide[1] = (num2 >> 7 ^ num3 << 50);
        wide[2] = (num3 >> 14 ^ num4 << 43);
        wide[3] = (num4 >> 21 ^ num5 << 36);
        wide[4] = (num5 >> 28 ^ num6 << 29);
        wide[5] = (num6 >> 35 ^ num7 << 22);
        wide[6] = (num7 >> 42 ^ num8 << 15);
        wide[7] = (num8 >> 49 ^ num9 << 8);
        wide[8] = (num9 >> 56 ^ num10 << 1);
        wide[9] = num10 >> 63;
    }

    private static void Split57(ulong[] value, ulong[] parts)
    {
        ulong num = value[0];
        ulong num2 = value[1];
        ulong num3 = value[2];
        ulong num4 = value[3];
        ulong num5 = value[4];
        // Cuts the element into 57-bit limbs (mask 2^57 - 1). The last limb takes bits 228 to 282,
        // 55 bits, and needs no mask.
        parts[0] = (num & 144115188075855871UL);
        parts[1] = ((num >> 57 ^ num2 << 7) & 144115188075855871UL);
        parts[2] = ((num2 >> 50 ^ num3 << 14) & 144115188075855871UL);
        parts[3] = ((num3 >> 43 ^ num4 << 21) & 144115188075855871UL);
        parts[4] = (num4 >> 36 ^ num5 << 28);
    }

    private static void MultiplyWide(ulong[] left, ulong[] right, ulong[] wide)
    {
        ulong[] array = new ulong[5];
        ulong[] array2 = new ulong[5];
        GaloisField283.Split57(left, array);
        GaloisField283.Split57(right, array2);
        // wide doubles as the scratch table for MultiplyWords, so wide[0] must be zero on entry.
        // It is overwritten only after all thirteen limb products are in v.
        ulong[] top = wide;
        ulong[] v = new ulong[26];
        // The five diagonal products land in v[0..9], two 57-bit limbs each.
        GaloisField283.MultiplyWords(top, array[0], array2[0], v, 0);
        GaloisField283.MultiplyWords(top, array[1], array2[1], v, 2);
        GaloisField283.MultiplyWords(top, array[2], array2[2], v, 4);
        GaloisField283.MultiplyWords(top, array[3], array2[3], v, 6);
        GaloisField283.MultiplyWords(top, array[4], array2[4], v, 8);
        // The other eight products multiply XOR sums of limbs. Combined with the diagonals below,
        // they give each cross-term sum without computing all 25 limb pairs.
        ulong num = array[0] ^ array[1];
        ulong num2 = array2[0] ^ array2[1];
        ulong num3 = array[0] ^ array[2];
        ulong num4 = array2[0] ^ array2[2];
        ulong num5 = array[2] ^ array[4];
        ulong num6 = array2[2] ^ array2[4];
        ulong num7 = array[3] ^ array[4];
        ulong num8 = array2[3] ^ array2[4];
        GaloisField283.MultiplyWords(top, num3 ^ array[3], num4 ^ array2[3], v, 18);
        GaloisField283.MultiplyWords(top, num5 ^ array[1], num6 ^ array2[1], v, 20);
        ulong num9 = num ^ num7;
        ulong num10 = num2 ^ num8;
        ulong num11 = num9 ^ array[2];
        ulong num12 = num10 ^ array2[2];
        GaloisField283.MultiplyWords(top, num9, num10, v, 22);
        GaloisField283.MultiplyWords(top, num11, num12, v, 24);
        GaloisField283.MultiplyWords(top, num, num2, v, 10);
        GaloisField283.MultiplyWords(top, num3, num4, v, 12);
        GaloisField283.MultiplyWords(top, num5, num6, v, 14);
        GaloisField283.MultiplyWords(top, num7, num8, v, 16);
        // Each wide[k] is assembled from shared partial XORs as the limb at bit 57k of the
        // product, before CompactWide repacks it.
        wide[0] = v[0];
        wide[9] = v[9];
        ulong num13 = v[0] ^ v[1];
        ulong num14 = num13 ^ v[2];
        ulong num15 = num14 ^ v[10];
        wide[1] = num15;
        ulong num16 = v[3] ^ v[4];
        ulong num17 = v[11] ^ v[12];
        ulong num18 = num16 ^ num17;
        ulong num19 = num14 ^ num18;
        wide[2] = num19;
        ulong num20 = num13 ^ num16;
        ulong num21 = v[5] ^ v[6];
        ulong num22 = num20 ^ num21 ^ v[8];
        ulong num23 = v[13] ^ v[14];
        ulong num24 = num22 ^ num23;
        ulong num25 = (v[18] ^ v[22]) ^ v[24];
        ulong num26 = num24 ^ num25;
        wide[3] = num26;
        ulong num27 = v[7] ^ v[8] ^ v[9];
        ulong num28 = num27 ^ v[17];
        wide[8] = num28;
        ulong num29 = num27 ^ num21;
        ulong num30 = v[15] ^ v[16];
        ulong num31 = num29 ^ num30;
        wide[7] = num31;
        ulong num32 = num31 ^ num15;
        ulong num33 = v[19] ^ v[20];
        ulong num34 = v[25] ^ v[24];
        ulong num35 = v[18] ^ v[23];
        ulong num36 = num33 ^ num34;
        ulong num37 = num36 ^ num35 ^ num32;
        wide[4] = num37;
        ulong num38 = num19 ^ num28;
        ulong num39 = num36 ^ num38;
        ulong num40 = v[21] ^ v[22];
        ulong num41 = num39 ^ num40;
        wide[5] = num41;
        ulong num42 = num22 ^ v[0] ^ v[9] ^ num23 ^ v[21] ^ v[23] ^ v[25];
        wide[6] = num42;
        GaloisField283.CompactWide(wide);
    }

    private static void MultiplyWords(ulong[] table, ulong left, ulong right, ulong[] result, int offset)
    {
        // table[k] holds the carry-less product k · right for k from 1 to 7, built by shifting and
        // XORing.
        table[1] = right;
        table[2] = table[1] << 1;
        table[3] = (table[2] ^ right);
        table[4] = table[2] << 1;
        table[5] = (table[4] ^ right);
        table[6] = table[3] << 1;
        table[7] = (table[6] ^ right);
        uint num = (uint)left;
        ulong num2 = 0UL;
        // left is consumed three bits at a time: bits 0 to 2 here, then nine-bit chunks at shifts
        // 48, 39, ..., 3, each combining three table lookups. Bits pushed past bit 63 are gathered
        // in num2.
        ulong hi = table[num & 7U];
        int num3 = 48;
        int num4;
        do
        {
            num = (uint)(left >> num3);
            ulong num5 = table[num & 7U] ^ (table[num >> 3 & 7U] << 3 ^ table[num >> 6 & 7U] << 6);
            hi ^= num5 << num3;
            // For ulong, C# masks the shift count to six bits, so >> -num3 shifts right by 64 -
            // num3.
            num2 ^= num5 >> -num3;
            num4 = num3 - 9;
            num3 = num4;
        }
        while (num4 > 0);
        // When bit 56 of right is set, the arithmetic shift turns it into an all-ones mask. The
        // masked bits of left, shifted down by 8, are then XORed into the high part.
        num2 ^= ((left & 72198606942111744UL & (ulong)((long)(right << 7) >> 63)) >> 8);
        // The product of up to 114 bits is stored as a low 57-bit limb and the next limb.
        result[offset] = (hi & 144115188075855871UL);
        result[offset + 1] = (hi >> 57 ^ num2 << 7);
    }

    private static void Interleave(ulong[] value, ulong[] wide)
    {
        // The 27-bit top word spreads into wide[8], and words 0 to 3 fill wide[0..7].
        wide[8] = BitInterleaver.Spread32((uint)value[4]);
        BitInterleaver.SpreadArray(value, 0, 4, wide, 0);
    }

    /// <summary>
    /// Constant multiplier used by Unpack.
    /// </summary>
    private static readonly ulong[] SqrtFactor = new ulong[]
    {
        878416384462358536UL,
        3513665537849438403UL,
        9369774767598502668UL,
        585610922974906400UL,
        34087042UL
    };
}
