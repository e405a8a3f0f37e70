/*
 * Static integer helpers for rounding-up shifts and divisions, clamping, and a floor base-2
 * logarithm.
 */
using System;

internal sealed class IntMath {
    public IntMath()
    {
    }

    /// <summary>
    /// Adds 2^shift - 1 in 64-bit arithmetic before shifting, so the result rounds up without
    /// overflow. For example, value 5 with shift 2 gives (5 + 3) &gt;&gt; 2 = 2.
    /// </summary>
    public static int ShiftRoundUp(int value, int shift) => 
        (int) (((((long) value) + ((long) (1 << shift))) - 1L) >> shift);

    public static int Clamp(int value, int min, int max) => 
        ((value < min) ? min : ((value > max) ? max : value));

    public static int ShiftRight(int value, int shift) => 
        (value >> shift);

    /// <summary>
    /// Counts right shifts until the value is at most 1, so 0 and 1 both give 0 and 9 gives 3.
    /// </summary>
    public static uint Log2(uint value)
    {
        uint result = 0;
        while (value > 1)
        {
            value = value >> 1;
            result++;
        }
        return result;
    }

    public static int CeilDivide(int value, int divisor)
    {
        if (divisor == 0)
        {
            throw new Exception(StringTable.DecodeString(2109618699));
        }
        return (((value + divisor) - 1) / divisor);
    }
}
