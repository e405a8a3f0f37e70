/// <summary>
/// Integer helpers for powers of two. RoundUpToPowerOfTwo combines the bit test, a bucket search
/// that gives the exponent of the nearest power at or above the input, and a bounded shift.
/// </summary>
internal sealed class PowerOfTwo
{
    public static bool IsPowerOfTwo(int num)
    {
        if (num <= 0) return false;
        // A power of two has exactly one set bit, so clearing the lowest set bit with num & (num -
        // 1) leaves zero. For example, 8 & 7 = 0, but 6 & 5 = 4.
        return (num & (num - 1)) == 0;
    }

    public static int ComputeLog2Bucket(int val)
    {
        if (val <= 1) return 0;
        else if (val <= 2) return 1;
        else if (val <= 4) return 2;
        else if (val <= 8) return 3;
        else if (val <= 16) return 4;
        else if (val <= 32) return 5;
        else if (val <= 64) return 6;
        else if (val <= 128) return 7;
        else if (val <= 256) return 8;
        else if (val <= 512) return 9;
        else if (val <= 1024) return 10;
        else if (val <= 2048) return 11;
        else if (val <= 4096) return 12;
        else if (val <= 8192) return 13;
        else if (val <= 16384) return 14;
        else if (val <= 32768) return 15;
        else if (val <= 65536) return 16;
        else if (val <= 131072) return 17;
        else if (val <= 262144) return 18;
        else if (val <= 524288) return 19;
        else if (val <= 1048576) return 20;
        else if (val <= 2097152) return 21;
        else if (val <= 4194304) return 22;
        else if (val <= 8388608) return 23;
        else if (val <= 16777216) return 24;
        else if (val <= 33554432) return 25;
        else if (val <= 67108864) return 26;
        else if (val <= 134217728) return 27;
        else if (val <= 268435456) return 28;
        else if (val <= 536870912) return 29;
        else if (val <= 1073741824) return 30;
        else return 31;
    }

    public static int ToPowerOfTwo(int val)
    {
        // Exponents above 30 would shift into the sign bit of an int, so they yield 0, as negative
        // exponents do.
        if (val < 0 || val > 30) return 0;
        return 1 << val;
    }

    public static int RoundUpToPowerOfTwo(int val)
    {
        if (IsPowerOfTwo(val)) return val;
        // For 5 the bucket is 3, giving 8. Inputs of 0 or below give bucket 0 and thus 1, and
        // inputs above 2^30 give bucket 31 and thus 0.
        return ToPowerOfTwo(ComputeLog2Bucket(val));
    }
}
