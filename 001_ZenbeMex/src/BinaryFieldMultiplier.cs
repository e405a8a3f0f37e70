/// <summary>
/// Finite field GF(2^n).
/// </summary>
internal sealed class BinaryFieldMultiplier
{
    /// <summary>
    /// Number of 64-bit words per element; the inputs and the output must hold at least this many.
    /// </summary>
    private readonly int wordCount;
    /// <summary>
    /// Reduce folds product bits from 64*(wordCount-1)+shift upward back down, starting at bit 0.
    /// </summary>
    private readonly int shift;
    private readonly long topWordMask;

    public BinaryFieldMultiplier(int m, int k, ulong tb)
        : base()
    {
        wordCount = m;
        shift = k;
        topWordMask = (long) tb;
    }

    /// <summary>
    /// Multiplies two field elements and reduces the product.
    /// </summary>
    internal void Multiply(long[] w, long[] z, long[] t)
    {
        // Scratch for the recursion: each level takes 4*lowLength words and passes the rest down.
        long[] tt = new long[wordCount << 3];

        // One word beyond 2*wordCount because Reduce reads product[2*wordCount] when i reaches
        // wordCount-1.
        long[] rr = new long[(wordCount << 1) + 1];
        MultiplyRecursive(rr, 0, z, 0, t, 0, wordCount, tt, 0);
        Reduce(w, rr);
    }

    /// <summary>
    /// Carry-less 64x64-bit product, with the low word at offset and the high word at offset+1. x
    /// is read one 4-bit digit at a time against a table of multiples of y's low 60 bits, and y's
    /// top four bits are added afterwards.
    /// </summary>
    private void MultiplyWords(long[] result, int offset, long x, long y)
    {
        long hi = 0L;
        long lo = 0L;

        long[] table = new long[16];
        long[] masks = new long[4];
        table[0] = 0L;
        // Clearing y's top four bits keeps table[15], three shifts up, within 63 bits. Example: y
        // = 3 gives table[5] = 12 ^ 3 = 15, the carry-less product of 0b11 and 0b101.
        table[1] = y & 0x0FFFFFFFFFFFFFFFL;
        table[2] = table[1] << 1;
        table[3] = table[2] ^ table[1];
        table[4] = table[2] << 1;
        table[5] = table[4] ^ table[1];
        table[6] = table[3] << 1;
        table[7] = table[6] ^ table[1];
        table[8] = table[4] << 1;
        table[9] = table[8] ^ table[1];
        table[10] = table[5] << 1;
        table[11] = table[10] ^ table[1];
        table[12] = table[6] << 1;
        table[13] = table[12] ^ table[1];
        table[14] = table[7] << 1;
        table[15] = table[14] ^ table[1];

        int k;
        long u;
        long jOffset;
        long mask;

        u = 0L;
        mask = x & 15L;
        for (k = 0; k < 16; k++)
        {
            jOffset = mask - k;
            // The selector is all ones only when k equals the digit d, because (d | -d) has its
            // sign bit set for any nonzero d; all 16 entries are read whatever x is.
            u ^= table[k] & -(1L - (long)((ulong)(jOffset | -jOffset) >> 63));
        }

        lo = u;
        hi = 0L;
        for (int j = 4; j < 64; j += 4)
        {
            u = 0L;
            mask = (x >> j) & 15L;
            for (k = 0; k < 16; k++)
            {
                jOffset = mask - k;
                u ^= table[k] & -(1L - (long)((ulong)(jOffset | -jOffset) >> 63));
            }

            lo ^= u << j;
            hi ^= (u >> (64 - j));
        }

        // Each mask is all ones when bit 60..63 of y is set, and the lines below then add x
        // shifted by that bit position, split across lo and hi.
        masks[0] = -((y >> 60) & 1L);
        masks[1] = -((y >> 61) & 1L);
        masks[2] = -((y >> 62) & 1L);
        masks[3] = -((y >> 63) & 1L);

        lo ^= (x << 60) & masks[0];
        hi ^= (long)((ulong)x >> 4) & masks[0];
        lo ^= (x << 61) & masks[1];
        hi ^= (long)((ulong)x >> 3) & masks[1];
        lo ^= (x << 62) & masks[2];
        hi ^= (long)((ulong)x >> 2) & masks[2];
        lo ^= (x << 63) & masks[3];
        hi ^= (long)((ulong)x >> 1) & masks[3];

        result[offset] = lo;
        result[1 + offset] = hi;
    }

    /// <summary>
    /// For odd lengths the low half is one word longer, so its last word is copied as if the high
    /// half held zero there.
    /// </summary>
    private void SplitSums(long[] aSum, int aSumOffset, long[] bSum, int bSumOffset, long[] a, int aOffset, long[] b, int bOffset, int lowLength, int highLength)
    {
        for (int i = 0; i < highLength; i++)
        {
            aSum[i + aSumOffset] = a[i + aOffset] ^ a[i + lowLength + aOffset];
            bSum[i + bSumOffset] = b[i + bOffset] ^ b[i + lowLength + bOffset];
        }

        if (highLength < lowLength)
        {
            aSum[highLength + aSumOffset] = a[highLength + aOffset];
            bSum[highLength + bSumOffset] = b[highLength + bOffset];
        }
    }

    /// <summary>
    /// On entry, result holds the low product and then the high product. XORing both into the
    /// middle product leaves the cross term, which is added lowLength words up.
    /// </summary>
    private void Combine(long[] result, int resultOffset, long[] middle, int middleOffset, long[] high, int highOffset, int lowLength, int highLength)
    {
        for (int i = 0; i < 2 * lowLength; i++)
        {
            middle[i + middleOffset] = middle[i + middleOffset] ^ result[i + resultOffset];
        }

        for (int i = 0; i < 2 * highLength; i++)
        {
            middle[i + middleOffset] = middle[i + middleOffset] ^ high[i + highOffset];
        }

        for (int i = 0; i < 2 * lowLength; i++)
        {
            result[i + lowLength + resultOffset] = result[i + lowLength + resultOffset] ^ middle[i + middleOffset];
        }
    }

    private void MultiplyRecursive(long[] result, int resultOffset, long[] a, int aOffset, long[] b, int bOffset, int length, long[] scratch, int scratchOffset)
    {
        if (length == 1)
        {
            MultiplyWords(result, resultOffset, a[aOffset], b[bOffset]);
            return;
        }

        int highLength = length / 2;
        int lowLength = (length + 1) / 2;
        int aSumOffset = scratchOffset;
        int bSumOffset = aSumOffset + lowLength;
        int middleOffset = bSumOffset + lowLength;
        int highResultOffset = resultOffset + lowLength * 2;

        // Deeper calls use only scratch above this offset, so they cannot overwrite the sums or
        // the middle product.
        scratchOffset += 4 * lowLength;

        int aHighOffset = aOffset + lowLength;
        int bHighOffset = bOffset + lowLength;
        MultiplyRecursive(result, resultOffset, a, aOffset, b, bOffset, lowLength, scratch, scratchOffset);
        MultiplyRecursive(result, highResultOffset, a, aHighOffset, b, bHighOffset, highLength, scratch, scratchOffset);

        SplitSums(scratch, aSumOffset, scratch, bSumOffset, a, aOffset, b, bOffset, lowLength, highLength);
        MultiplyRecursive(scratch, middleOffset, scratch, aSumOffset, scratch, bSumOffset, lowLength, scratch, scratchOffset);
        Combine(result, resultOffset, scratch, middleOffset, result, highResultOffset, lowLength, highLength);
    }

    private void Reduce(long[] result, long[] product)
    {
        for (int i = 0; i < wordCount; i++)
        {
            // Example with wordCount = 2 and shift = 3: result[0] = p0 ^ (p1 >>> 3) ^ (p2 << 61),
            // so product bit 67 lands on bit 0.
            long low = (long)((ulong)product[i + wordCount - 1] >> (shift & 63));
            long high = product[i + wordCount] << (int)(64L - (shift & 63));
            result[i] = product[i] ^ low ^ high;
        }

        result[wordCount - 1] &= topWordMask;
    }

    /// <summary>
    /// Loops over first.Length, so result and second must be at least that long.
    /// </summary>
    internal static void Xor(long[] result, long[] first, long[] second)
    {
        for (int i = 0; i < first.Length; i++)
        {
            result[i] = first[i] ^ second[i];
        }
    }
}
