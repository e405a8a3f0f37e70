/*
 * Finds the real roots of polynomials up to degree four. Coefficients are stored lowest power
 * first, so index i holds the coefficient of x^i. Solve trims near-zero leading coefficients to
 * learn the true degree, then dispatches to a closed-form solver. Roots come back unsorted and may
 * repeat, and non-real roots are not reported.
 */
using System;

internal sealed class PolynomialSolver
{
    /// <summary>
    /// Arguments are given highest power first (a for x²) and are reversed into the array.
    /// </summary>
    internal PolynomialSolver(double a, double b, double c)
    {
        this.coefficients = new double[3];
        this.coefficients[0] = c;
        this.coefficients[1] = b;
        this.coefficients[2] = a;
    }

    internal PolynomialSolver(double a, double b, double c, double d)
    {
        this.coefficients = new double[4];
        this.coefficients[0] = d;
        this.coefficients[1] = c;
        this.coefficients[2] = b;
        this.coefficients[3] = a;
    }

    internal PolynomialSolver(double a, double b, double c, double d, double e)
    {
        this.coefficients = new double[5];
        this.coefficients[0] = e;
        this.coefficients[1] = d;
        this.coefficients[2] = c;
        this.coefficients[3] = b;
        this.coefficients[4] = a;
    }

    internal double[] Solve()
    {
        switch (this.NormalizeDegree())
        {
            case 0:
                return new double[0];
            case 1:
                // Degree one solves c1·x + c0 = 0 directly.
                return new double[] { -1.0 * this.coefficients[0] / this.coefficients[1] };
            case 2:
                return this.SolveQuadratic();
            case 3:
                return this.SolveCubic();
            case 4:
                return this.SolveQuartic();
            default:
                throw new NotSupportedException(StringTable.cgza(1247105368));
        }
    }


    /// <summary>
    /// Walks down from the highest power, zeroing each coefficient whose magnitude is below 1e-6
    /// and returning the index of the first one that is not. A constant or all-zero polynomial
    /// returns 0, so Solve reports no roots. Because it changes coefficients in place, the solvers
    /// that follow see the trimmed values.
    /// </summary>
    internal int NormalizeDegree()
    {
        for (int i = this.coefficients.Length - 1; i > -1; i--)
        {
            if (Math.Abs(this.coefficients[i]) < 1e-06f)
                this.coefficients[i] = 0.0;
            else
                return i;
        }

        return 0;
    }

    private double[] SolveQuadratic()
    {
        double[] array = new double[0];
        double num = this.coefficients[2];
        double num2 = this.coefficients[1] / num;
        double num3 = this.coefficients[0] / num;
        // This is the discriminant of the monic form. For x² - 3x + 2 it is 9 - 8 = 1, giving
        // roots 2 and 1. A value within 1e-6 of 0 is snapped to 0 and yields the single double
        // root; a value below that returns no roots.
        double num4 = num2 * num2 - 4.0 * num3;
        if (Math.Abs(num4) <= 1e-06f)
            num4 = 0.0;
        if (num4 > 0.0)
        {
            double num5 = Math.Sqrt(num4);
            array = new double[]
            {
                0.5 * (-num2 + num5),
                0.5 * (-num2 - num5)
            };
        }
        else if (num4 == 0.0)
            array = new double[] { 0.5 * -num2 };

        return array;
    }

    /// <summary>
    /// Divides by the leading coefficient and shifts x = t - a/3 to the depressed form t³ + p·t +
    /// q, with p in num5, q in num6 and the discriminant q²/4 + p³/27 in num8. A positive
    /// discriminant gives one real root by Cardano's formula, a negative one gives three roots by
    /// the trigonometric form, and zero gives two roots, the second being double.
    /// </summary>
    private double[] SolveCubic()
    {
        double num = this.coefficients[3];
        double num2 = this.coefficients[2] / num;
        double num3 = this.coefficients[1] / num;
        double num4 = this.coefficients[0] / num;
        double num5 = (3.0 * num3 - num2 * num2) / 3.0;
        double num6 = (2.0 * num2 * num2 * num2 - 9.0 * num3 * num2 + 27.0 * num4) / 27.0;
        double num7 = num2 / 3.0;
        double num8 = num6 * num6 / 4.0 + num5 * num5 * num5 / 27.0;
        double num9 = num6 / 2.0;
        if (Math.Abs(num8) <= 1e-06f)
            num8 = 0.0;

        double[] result;
        double b;
        double num10;
        if (num8 > 0.0)
        {
            double d = Math.Sqrt(num8);
            double num11 = -num9 + d;
            // Math.Pow returns NaN for a negative base, so the real cube root of a negative value
            // is taken as the negated root of its magnitude.
            if (num11 >= 0.0)
                num10 = Math.Pow(num11, 1.0 / 3.0);
            else
                num10 = -Math.Pow(-num11, 1.0 / 3.0);

            num11 = -num9 - d;
            if (num11 >= 0.0)
                num10 += Math.Pow(num11, 1.0 / 3.0);
            else
                num10 -= Math.Pow(-num11, 1.0 / 3.0);

            result = new double[]
            {
                num10 - num7
            };
        }
        else if (num8 < 0.0)
        {
            // For x³ - 6x² + 11x - 6, p = -1, q = 0 and num8 = -1/27. The angle is π/6, and the
            // three entries below give 3, 1 and 2 after num7 = -2 is subtracted.
            double a = Math.Sqrt(-num5 / 3.0);
            double num12 = Math.Atan2(Math.Sqrt(-num8), -num9) / 3.0;
            double num13 = Math.Cos(num12);
            double num14 = Math.Sin(num12);
            double num15 = Math.Sqrt(3.0);
            result = new double[]
            {
                2.0 * a * num13 - num7,
                -a * (num13 + num15 * num14) - num7,
                -a * (num13 - num15 * num14) - num7
            };
        }
        else
        {
            if (num9 >= 0.0)
                b = -Math.Pow(num9, 1.0 / 3.0);
            else
                b = Math.Pow(-num9, 1.0 / 3.0);

            result = new double[]
            {
                2.0 * b - num7,
                -b - num7
            };
        }
        return result;
    }

    /// <summary>
    /// Uses Ferrari's method: the resolvent cubic is solved, and its first root y sets R² = a²/4 -
    /// b + y. A positive R² goes to the positive case, zero goes to the zero case, and a negative
    /// R² returns no roots. For x⁴ - 5x² + 4 the resolvent is y³ + 5y² - 16y - 80, SolveCubic
    /// returns 4 first, R² = 9, and the positive case yields 2, 1, -2 and -1.
    /// </summary>
    private double[] SolveQuartic()
    {
        double[] array = new double[0];
        double num = this.coefficients[4];
        double num2 = this.coefficients[3] / num;
        double num3 = this.coefficients[2] / num;
        double num4 = this.coefficients[1] / num;
        double num5 = this.coefficients[0] / num;
        PolynomialSolver quadratic = new PolynomialSolver(1.0, -1.0 * num3, num2 * num4 - 4.0 * num5, -1.0 * num2 * num2 * num5 + 4.0 * num3 * num5 - num4 * num4);
        // SolveCubic is called directly, without NormalizeDegree; this works because the
        // resolvent's leading coefficient is 1.
        double num6 = quadratic.SolveCubic()[0];
        double num7 = num2 * num2 / 4.0 - num3 + num6;
        if (Math.Abs(num7) <= 1e-06f)
            num7 = 0.0;

        if (num7 > 0.0)
            array = SolveQuarticPositiveCase(num2, num3, num4, num7);
        else if (!(num7 < 0.0))
            array = SolveQuarticZeroCase(num2, num3, num5, num6);
        return array;
    }

    /// <summary>
    /// Handles R = 0. Each pair of roots uses the radicand 3a²/4 - 2b ± 2·√(y² - 4d) and is
    /// produced only when that radicand is at least -1e-6. Small negatives are clamped to 0 before
    /// the square root, so 0, 2 or 4 roots come back, possibly repeated.
    /// </summary>
    private static double[] SolveQuarticZeroCase(double a, double b, double c, double z)
    {
        double[] array = new double[0];
        double num = z * z - 4.0 * c;
        if (num >= -1e-06f)
        {
            if (num < 0.0)
                num = 0.0;

            num = 2.0 * Math.Sqrt(num);
            double num2 = 3.0 * a * a / 4.0 - 2.0 * b;
            // The array is sized by the same tests that guard the fills below, so each slot is
            // written exactly once.
            array = new double[((num2 + num >= -1e-06f) ? 2 : 0) + ((num2 - num >= -1e-06f) ? 2 : 0)];
            int num3 = 0;
            if (num2 + num >= -1e-06f)
            {
                double num4 = Math.Sqrt(Math.Max(0.0, num2 + num));
                array[num3++] = -a / 4.0 + num4 / 2.0;
                array[num3++] = -a / 4.0 - num4 / 2.0;
            }

            if (num2 - num >= -1e-06f)
            {
                double num5 = Math.Sqrt(Math.Max(0.0, num2 - num));
                array[num3++] = -a / 4.0 + num5 / 2.0;
                array[num3++] = -a / 4.0 - num5 / 2.0;
            }
        }
        return array;
    }

    /// <summary>
    /// Handles R &gt; 0. Each radicand 3a²/4 - R² - 2b ± (4ab - 8c - a³)/(4R) contributes a pair of
    /// roots when it is non-negative, after values within 1e-6 of zero are snapped to 0.
    /// </summary>
    private static double[] SolveQuarticPositiveCase(double a, double b, double c, double r)
    {
        double num = Math.Sqrt(r);
        double num2 = 3.0 * a * a / 4.0 - num * num - 2.0 * b;
        double num3 = (4.0 * a * b - 8.0 * c - a * a * a) / (4.0 * num);
        double num4 = num2 + num3;
        double num5 = num2 - num3;
        if (Math.Abs(num4) <= 1e-06f)
            num4 = 0.0;

        if (Math.Abs(num5) <= 1e-06f)
            num5 = 0.0;

        double[] array = new double[((num4 >= 0.0) ? 2 : 0) + ((num5 >= 0.0) ? 2 : 0)];
        int num6 = 0;
        if (num4 >= 0.0)
        {
            double num7 = Math.Sqrt(num4);
            array[num6++] = -a / 4.0 + (num + num7) / 2.0;
            array[num6++] = -a / 4.0 + (num - num7) / 2.0;
        }

        if (num5 >= 0.0)
        {
            double num8 = Math.Sqrt(num5);
            array[num6++] = -a / 4.0 + (-num - num8) / 2.0;
            array[num6++] = -a / 4.0 + (num8 - num) / 2.0;
        }
        return array;
    }

    /// <summary>
    /// Indexed by power, lowest first; NormalizeDegree may zero entries in place.
    /// </summary>
    private readonly double[] coefficients;
}
