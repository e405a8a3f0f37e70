/// <summary>
/// Integer power-of-two helpers. CeilingLog2 finds the smallest exponent whose power is at least
/// the value. PowerOfTwo turns an exponent back into a value. RoundUpToPowerOfTwo combines the two
/// and leaves exact powers unchanged.
/// </summary>
internal sealed class PowerOfTwoHelper
{
    public static bool IsPowerOfTwo(int value)
    {
        // Subtracting one flips the lowest set bit and every bit below it, so the AND is zero only
        // when exactly one bit is set. For example, 8 & 7 is 0, while 12 & 11 is 8. Zero and
        // negative values are excluded by the first test.
        return value > 0 && (value & value - 1) == 0;
    }
    /// <summary>
    /// Nested thresholds form a binary search over the powers of two, returning the smallest n with
    /// value ≤ 2^n. For example, 5 gives 3 because 4 &lt; 5 ≤ 8, and 65536 gives 16. Values of 1 or
    /// less, including zero and negatives, give 0, and anything above 2^30 gives 31.
    /// </summary>
    public static int CeilingLog2(int value)
    {
        if (value <= 65536)
        {
            if (value <= 256)
            {
                if (value <= 16)
                {
                    if (value <= 4)
                    {
                        if (value <= 2)
                        {
                            if (value <= 1)
                            {
                                return 0;
                            }
                            return 1;
                        }
                        return 2;
                    }
                    if (value <= 8)
                    {
                        return 3;
                    }
                    return 4;
                }
                if (value <= 64)
                {
                    if (value <= 32)
                    {
                        return 5;
                    }
                    return 6;
                }
                if (value <= 128)
                {
                    return 7;
                }
                return 8;
            }
            if (value <= 4096)
            {
                if (value <= 1024)
                {
                    if (value <= 512)
                    {
                        return 9;
                    }
                    return 10;
                }
                if (value <= 2048)
                {
                    return 11;
                }
                return 12;
            }
            if (value <= 16384)
            {
                if (value <= 8192)
                {
                    return 13;
                }
                return 14;
            }
            if (value <= 32768)
            {
                return 15;
            }
            return 16;
        }
        if (value <= 16777216)
        {
            if (value <= 1048576)
            {
                if (value <= 262144)
                {
                    if (value <= 131072)
                    {
                        return 17;
                    }
                    return 18;
                }
                if (value <= 524288)
                {
                    return 19;
                }
                return 20;
            }
            if (value <= 4194304)
            {
                if (value <= 2097152)
                {
                    return 21;
                }
                return 22;
            }
            if (value <= 8388608)
            {
                return 23;
            }
            return 24;
        }
        if (value <= 268435456)
        {
            if (value <= 67108864)
            {
                if (value <= 33554432)
                {
                    return 25;
                }
                return 26;
            }
            if (value <= 134217728)
            {
                return 27;
            }
            return 28;
        }
        if (value <= 1073741824)
        {
            if (value <= 536870912)
            {
                return 29;
            }
            return 30;
        }
        return 31;
    }
    public static int PowerOfTwo(int exponent)
    {
        // 1 << 31 would overflow into a negative int, so only exponents 0 to 30 produce a value
        // and all others return 0.
        if (exponent >= 0 && exponent <= 30)
        {
            return 1 << exponent;
        }
        return 0;
    }
    public static int RoundUpToPowerOfTwo(int value)
    {
        // For example, 100 gives CeilingLog2 7 and then 128. A value of 0 or less gives 1. A value
        // above 2^30 gets exponent 31 and so returns 0.
        if (!PowerOfTwoHelper.IsPowerOfTwo(value))
        {
            return PowerOfTwoHelper.PowerOfTwo(PowerOfTwoHelper.CeilingLog2(value));
        }
        return value;
    }
}
