/*
 * Computes quantiles of the standard normal distribution. Probabilities within 0.425 of one half
 * go to bmgl. Otherwise tail = √(−ln(min(p, 1−p))) is handed to bmgm when tail ≤ 5 and to bmgn
 * beyond that, and the sign is then set from which side of one half p lies on.
 */
using System;

internal abstract partial class NormalDistribution2
{
    /// <summary>
    /// Evaluates both polynomials by Horner's rule, with coefficients ordered from the constant
    /// term upward, and returns their ratio. For numerator {1, 2} with count 2 and x = 3, the top
    /// is 2·3 + 1 = 7.
    /// </summary>
    private static double EvaluateRational(double[] numerator, int numeratorCount, double[] denominator, int denominatorCount,
                               double x)
    {
        double top = numerator[numeratorCount - 1];
        for (int i = numeratorCount - 1; i > 0; i--)
        {
            top = x * top + numerator[i - 1];
        }

        double bottom = denominator[denominatorCount - 1];
        for (int j = denominatorCount - 1; j > 0; j--)
        {
            bottom = x * bottom + denominator[j - 1];
        }

        return top / bottom;
    }

    /// <summary>
    /// True only for whole numbers below zero such as −2.0. It is false for −0.5 and for 0.
    /// </summary>
    private static bool IsNegativeInteger(double value)
    {
        if (value < 0.0 && value == Math.Floor(value))
        {
            return true;
        }

        return false;
    }

    public static double NormalQuantile(double probability)
    {
        // Exact 0 and 1 would make the logarithm infinite, so they are clamped to ±100000 instead.
        if (probability == 1.0)
        {
            return 100000.0;
        }

        if (probability == 0.0)
        {
            return -100000.0;
        }

        double deviation = probability - 0.5;
        if (Math.Abs(deviation) <= 0.425)
        {
            return bmgl(deviation);
        }

        // For p = 0.975, deviation 0.475 is outside the central band. The tail is √(−ln 0.025) ≈
        // 1.92, so bmgm is used and the positive result is kept.
        double tail =
            Math.Sqrt(-Math.Log((probability < 0.5) ? probability : (1.0 - probability)));
        double result;
        if (tail <= 5.0)
        {
            result = bmgm(tail);
        }
        else
        {
            result = bmgn(tail);
        }

        if (probability < 0.5)
        {
            return -result;
        }

        return result;
    }

    /// <summary>
    /// For p strictly between 0 and 1 every branch returns the negation of NormalQuantile. At
    /// exactly 0 and 1 it returns the same clamps as NormalQuantile.
    /// </summary>
    public static double NormalQuantileUpper(double probability)
    {
        if (probability == 1.0)
        {
            return 100000.0;
        }

        if (probability == 0.0)
        {
            return -100000.0;
        }

        double deviation = probability - 0.5;
        if (Math.Abs(deviation) <= 0.425)
        {
            return -bmgl(deviation);
        }

        double tail =
            Math.Sqrt(-Math.Log((probability < 0.5) ? probability : (1.0 - probability)));
        double result;
        if (tail <= 5.0)
        {
            result = bmgm(tail);
        }
        else
        {
            result = bmgn(tail);
        }

        if (probability < 0.5)
        {
            return result;
        }

        return -result;
    }
}
