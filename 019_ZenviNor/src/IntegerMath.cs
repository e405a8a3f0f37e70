/// <summary>
/// Small integer helpers for logarithms, rounded-up division and fixed-point multiplication.
/// </summary>
internal static class IntegerMath {
    /// <summary>
    /// Floor of log base 2, found by counting halvings. For example, 10 -&gt; 5 -&gt; 2 -&gt; 1
    /// gives 3; values of 1 or less give 0.
    /// </summary>
    public static int Log2(int value) {
        int result = 0;
        for (; value > 1; result++) {
            value >>= 1;
            continue;
        }
        return result;
    }
    public static int ShiftRight(int value, int shift) {
        return value >> shift;
    }
    /// <summary>
    /// Rounds the quotient up for positive operands; for example, (7 + 3 - 1) / 3 = 3.
    /// </summary>
    public static int CeilDivide(int value, int divisor) {
        return (value + divisor - 1) / divisor;
    }
    public static uint CeilDivideUnsigned(uint value, uint divisor) {
        return (value + divisor - 1u) / divisor;
    }
    /// <summary>
    /// Shift binds more loosely than addition, so this is a division by 2^shift rounded up. For
    /// example, value 10 with shift 2 gives (10 + 3) &gt;&gt; 2 = 3.
    /// </summary>
    public static int AlignUp(int value, int shift) {
        return value + (1 << shift) - 1 >> shift;
    }
    public static int Min(int first, int second) {
        if (first > second) {
            return first;
        }
        return second;
    }
    public static uint MinUnsigned(uint first, uint second) {
        if (first > second) {
            return first;
        }
        return second;
    }
    public static uint MaxUnsigned(uint first, uint second) {
        if (first < second) {
            return first;
        }
        return second;
    }
    public static int Max(int first, int second) {
        if (first < second) {
            return first;
        }
        return second;
    }
    /// <summary>
    /// Multiplies two values that have 13 fractional bits and rounds to nearest by adding 4096 when
    /// bit 12 of the product is set. For example, a product of 12288 (1.5) gives 2.
    /// </summary>
    public static int MultiplyFixedPoint(int first, int second) {
        long product = (long)first * second;
        return (int)(product + (product & 4096L) >> 13);
    }
}
