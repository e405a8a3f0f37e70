/*
 * Approximates a double by a fraction with a bounded denominator. The sign is split off, and the
 * value is doubled until it becomes an integer over a power of two. Euclid's algorithm on that
 * pair then yields continued-fraction convergents until the next denominator would pass the bound,
 * at which point a semiconvergent or the previous convergent is taken.
 */
using System;

internal static class RationalApproximation
{
    public static bool IsEven(long value)
    {
        return (value & 1) == 0;
    }

    internal static Fraction ToFraction(double number)
    {
        long seedDenominator = 4096;
        var num = 1;

        if (number < 0)
        {
            num = -1;
            number = -number;
        }

        // Huge magnitudes saturate: the numerator is long.MaxValue and the denominator carries the
        // sign.
        if (number >= long.MaxValue)
            return new Fraction(long.MaxValue, num);
        // Values below 1/4096 would collapse to zero, so the bound is raised to int.MaxValue or
        // long.MaxValue; anything smaller still returns the sign over long.MaxValue.
        if (number * seedDenominator < 1)
        {
            if (number * int.MaxValue > 1)
                seedDenominator = int.MaxValue;
            else if (number * long.MaxValue > 1)
                seedDenominator = long.MaxValue;
            else
            {
                return new Fraction(num, long.MaxValue);
            }
        }

        // Slots 0 and 1 hold the two previous convergents, seeded as 0/1 and 1/0.
        var p0 = new long[] { 0, 1, 0 };
        var q0 = new long[] { 1, 0, 0 };
        var denominator = 1L;

        // Doubling until the value is whole, or the denominator reaches 2^62, makes
        // number/denominator exact or very close with a power-of-two denominator.
        // Example: 0.75 becomes 3/4, and the loop returns 3/4.
        while (number != System.Math.Floor(number) && denominator < (1L << 62))
        {
            number *= 2;
            denominator <<= 1;
        }

        var threshold = seedDenominator;
        var currentNumber = (long)number;

        for (var i = 0; i < 64; i++)
        {
            // A zero quotient after the first step means the remainder has run out and the
            // fraction is exact. For example, 3 over 4 gives quotients 0, 1 and 3, and convergents
            // 0/1, 1/1 and 3/4.
            var a = denominator != 0 ? currentNumber / denominator : 0;
            if (i != 0 && a == 0)
                break;

            var t = currentNumber;
            currentNumber = denominator;
            denominator = t % denominator;

            var x = a;

            // x is the largest quotient that keeps the denominator at or below the bound. If x is
            // under half of a, the previous convergent is kept; otherwise the semiconvergent is
            // used, and setting i to 65 ends the loop.
            if (q0[1] * a + q0[0] >= threshold)
            {
                x = (threshold - q0[0]) / q0[1];
                if (x * 2 < a && q0[1] < threshold)
                    break;

                i = 65;
            }
            p0[2] = x * p0[1] + p0[0];
            p0[0] = p0[1];
            p0[1] = p0[2];
            q0[2] = x * q0[1] + q0[0];
            q0[0] = q0[1];
            q0[1] = q0[2];
        }
        return new Fraction(num * p0[1], q0[1]);
    }

    internal struct Fraction
    {
        public Fraction(long numerator, long denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }

        public long Numerator { get; private set; }

        public long Denominator { get; private set; }

        public long GetNumerator() => Numerator;

        public long GetDenominator() => Denominator;
    }
}
