/*
 * Stateless numeric helpers: angle conversion constants and functions, rounding up to a power of
 * two, factorials and combinations, an approximate inverse square root, and swaps.
 */
using System;
internal static class MathUtil2
{
    /// <summary>
    /// Static initialisers run in textual order, so each Pi field must stay above the factors
    /// computed from it.
    /// </summary>
    public static readonly float SinglePi = (float)Math.PI;
    public static readonly float DegreesPerRadianF = 180f / SinglePi;
    public static readonly float RadiansPerDegreeF = SinglePi / 180f;

    public static readonly double PiDouble = Math.PI;
    public static readonly double DegreesPerRadian = 180.0 / PiDouble;
    public static readonly double RadiansPerDegree = PiDouble / 180.0;

    public static long NextPowerOfTwo(long value)
    {
        if (value < 0L)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247507521), StringTable.cgza(1247507518));
        }

        // Rounds up through the base-2 logarithm: 5 gives 2.32, ceiling 3, so 8. An input of 0
        // gives 0, since Log(0) is negative infinity and 2 to that power is 0.
        return (long)Math.Pow(2.0, Math.Ceiling(Math.Log(value, 2.0)));
    }

    public static int NextPowerOfTwo(int value)
    {
        if (value < 0)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247507494), StringTable.cgza(1247507518));
        }

        return (int)Math.Pow(2.0, Math.Ceiling(Math.Log(value, 2.0)));
    }

    public static float NextPowerOfTwo(float value)
    {
        if (value < 0f)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247507475), StringTable.cgza(1247507518));
        }

        return (float)Math.Pow(2.0, Math.Ceiling(Math.Log(value, 2.0)));
    }

    public static double NextPowerOfTwo(double value)
    {
        if (value < 0.0)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247507464), StringTable.cgza(1247507518));
        }

        return Math.Pow(2.0, Math.Ceiling(Math.Log(value, 2.0)));
    }

    public static long Factorial(int value)
    {
        long result = 1L;
        while (value > 1)
        {
            result *= (long)value;
            value--;
        }

        return result;
    }

    public static long Combinations(int n, int k)
    {
        // Example: n = 5, k = 2 gives 120 / (2 * 6) = 10. Because 20! is the largest factorial a
        // long can hold, results are exact only up to n = 20.
        return Factorial(n)/(Factorial(k) * Factorial(n - k));
    }

    public unsafe static float FastInverseSqrt(float value)
    {
        float half = 0.5f * value;
        int bits = *(int*)(&value);
        // Reads the float's bits as an int, halves them and subtracts the result from a constant
        // to get a first estimate, which the next line refines with one Newton step.
        bits = 1597463174 - (bits >> 1);
        value = *(float*)(&bits);
        value *= 1.5f - half * value * value;
        return value;
    }

    public static double FastInverseSqrt(double value)
    {
        // Converts to float first, so the result has only float precision.
        return FastInverseSqrt((float)value);
    }

    public static float DegreesToRadians(float degrees)
    {
        return degrees * 0.017453292f;
    }

    public static float RadiansToDegrees(float radians)
    {
        return radians * 57.295776f;
    }

    public static void Swap(ref double first, ref double second)
    {
        double temp = first;
        first = second;
        second = temp;
    }

    public static void Swap(ref float first, ref float second)
    {
        float temp = first;
        first = second;
        second = temp;
    }
}
