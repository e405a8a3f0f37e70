/*
 * Small integer helpers for rounded right shifts, base-2 logarithms and clamping.
 */
using System;

internal sealed class IntMath2
{
    public IntMath2()
    {
    }

    public static int RoundShift(int val, int shift)
    {
        // Adds half of 2^shift before shifting, so halves round up: 5 with shift 1 gives (5 + 1)
        // >> 1 = 3.
        return shift == 0 ? val : (val + (1 << (shift - 1))) >> shift;
    }

    public static int RoundShiftSigned(int val, int shift)
    {
        // A negative input is rounded on its magnitude, so -5 gives -3 rather than -2.
        return val >= 0 ? IntMath2.RoundShift(val, shift) : -IntMath2.RoundShift(-val, shift);
    }

    public static int GetFloorLog2(int arg)
    {
        var result = 0;

        while (arg != 0)
        {
            arg = arg >> 1;
            ++result;
        }

        // Counts shifts until the value reaches zero and subtracts one: 8 takes four shifts and
        // yields 3, and 0 yields -1.
        return result - 1;
    }

    public static int GetCeilLog2(int val)
    {
        int result = 0;
        if (val < 2)
            return result;

        // Doubles i until it reaches val: for 5, i runs through 1, 2 and 4, giving 3.
        for (int i = 1; (i < val); i <<= 1)
        {
            result++;
        }

        return result;
    }

    public static int ClampToBitDepth(int v, int n)
    {
        return IntMath2.Clamp(0, (int) (Math.Pow(2, n) - 1.0), v);
    }

    public static int Clamp(int a, int b, int value)
    {
        return value < a ? a : value > b ? b : value;
    }

    public static int ClampRange(int value, int min, int max)
    {
        if (min > max) throw new ArgumentOutOfRangeException(StringTable.GetString(1523014035));
        return value < min ? min : value > max ? max : value;
    }
}
