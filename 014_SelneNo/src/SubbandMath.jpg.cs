/// <summary>
/// Integer helpers that turn a size and a log2 subsampling code into rounded-up block counts and
/// shift amounts. ComputeQuantOffset and ComputeRoundedOffset each add 2^shift - 1, subtract a mask
/// value and shift right. The first takes its shift and mask from ComputeLevelShift and
/// ComputeBitMask, the second from ComputeExponentBits and ComputeInvertedBitMask.
/// ComputeMaxSubbandGain returns the largest product of the two, times xo, over codes 0 to 6.
/// </summary>
internal static class SubbandMath
{
    public static readonly byte[] App0Marker;

    public static readonly byte[] App1Marker;

    public static readonly byte[] App2Marker;

    public static readonly byte[] App13Marker;

    public static int ComputeMaxSubbandGain(int length, int ssize, int xo)
    {
        int s0 = 0;

        // Returns 0 when no product is positive.
        for (int s2 = 0; s2 < 7; s2++)
        {
            int s1 = ComputeRoundedOffset(ssize, s2);
            if (ComputeQuantOffset(length, s2) * s1 * xo > s0)
            {
                s0 = ComputeQuantOffset(length, s2) * s1 * xo;
            }
        }

        return s0;
    }

    public static int ComputeLevelShift(int length)
    {
        if (length <= 1)
        {
            return 3;
        }

        // Codes 2 to 6 give 2, 2, 1, 1 and 0.
        return (7 - length) >> 1;
    }

    public static int ComputeQuantOffset(int length, int log2Subsampling)
    {
        // Code 0 shifts by 3 with mask 0, so a length of 20 gives (20 + 7) >> 3 = 3.
        return
            (int)(
                ((length + ((1 << (ComputeLevelShift(log2Subsampling))) - 1)) - (ComputeBitMask(log2Subsampling)))
                >>
                (ComputeLevelShift(log2Subsampling))
                );
    }

    public static int ComputeExponentBits(int log2SSqrt)
    {
        if (log2SSqrt <= 2)
        {
            return 3;
        }

        return (8 - log2SSqrt) >> 1;
    }

    public static int ComputeRoundedOffset(int size, int log2SSqrt)
    {
        return (int)(
         ((size + ((1 << (ComputeExponentBits(log2SSqrt))) - 1)) - (ComputeInvertedBitMask(log2SSqrt)))
         >>
         (ComputeExponentBits(log2SSqrt))
        );
    }

    /// <summary>
    /// Take only odd least significant bits of log2Subsampling
    /// index, shift them to form a number usable for index channel with.
    /// </summary>
    public static int ComputeBitMask(int log2Subsampling)
    {
        // Code 1 gives 4, code 3 gives 2, code 5 gives 1, and even codes give 0.
        return ((log2Subsampling & 1) << (3 - ((log2Subsampling + 1) >> 1))) & 7;
    }

    /// <summary>
    /// Take only even least significant bits of log2Subsampling
    /// and form a index channel height value
    /// </summary>
    public static int ComputeInvertedBitMask(int log2Subsampling)
    {
        // Code 2 gives 4 and code 4 gives 2. Code 0 gives 8, which is masked to 0, and odd codes
        // give 0.
        return ((1 & ~log2Subsampling) << (3 - (log2Subsampling >> 1))) & 7;
    }

    public static int ComputePowerOfTwo(int log2Subsampling)
    {
        return (1 << ((7 - log2Subsampling) >> 1));
    }

    public static int ComputeDivisor(int log2SSqrt)
    {
        if (log2SSqrt <= 2)
        {
            return 0x8;
        }

        // Codes 3 and 4 give 4, and code 5 gives 2.
        return 8 >> ((log2SSqrt - 1) >> 1);
    }
}
