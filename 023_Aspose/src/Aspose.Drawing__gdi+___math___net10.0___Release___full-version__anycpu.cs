/// <summary>
/// Power-of-two helpers for ints; NextPowerOfTwo returns powers unchanged and otherwise rebuilds
/// the smallest reaching power from Log2Ceiling and Pow2.
/// </summary>
internal sealed class PowerOfTwoUtil {
    public static bool IsPowerOfTwo(int value) {
        if (value <= 0)
            return false;
        return (value & value - 1) == 0;
    }

    public static int Log2Ceiling(int value) {
        int exponent = 0;
        // For 5 the loop stops at exponent 3, since 8 is the first power not below 5.
        while (exponent < 31 && (1 << exponent) < value)
            exponent++;
        return exponent;
    }

    public static int Pow2(int exponent) {
        // Exponent 31 would land in the sign bit, so inputs above 2^30 make NextPowerOfTwo return
        // 0.
        if (exponent < 0 || exponent > 30)
            return 0;
        return 1 << exponent;
    }

    public static int NextPowerOfTwo(int value) {
        if (PowerOfTwoUtil.IsPowerOfTwo(value))
            return value;
        return PowerOfTwoUtil.Pow2(PowerOfTwoUtil.Log2Ceiling(value));
    }
}
