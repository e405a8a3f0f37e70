/*
 * Finds a root of a real function inside the bracket [x1, x2] by Brent's method, which mixes
 * bisection with secant and inverse quadratic interpolation steps. The shorter overloads pass an
 * accuracy of zero and a tolerance of 1E-06 to the full overload. A nonzero accuracy is subtracted
 * from the function through the private OffsetFunction wrapper, so the solver looks for f(x) =
 * accuracy. The result is NaN when the endpoints show no sign change, and the latest estimate if
 * 50 iterations pass without convergence.
 */
using System;

/// <summary>
/// Provides methods for finding roots of single variable equations.
/// </summary>
internal static class BrentSolver
{
    public static double Solve(RealFunction f, double x1, double x2)
    {
        return Solve(f, x1, x2, 0d);
    }

    /// <summary>
    /// Use Brent's method to find a root of a function.
    /// </summary>
    public static double Solve(RealFunction f, double x1, double x2, double accuracy)
    {
        return Solve(f, x1, x2, accuracy, 1E-06);
    }

    /// <summary>
    /// Use Brent's method to find a root of a function.
    /// </summary>
    public static double Solve(RealFunction f, double x1, double x2, double accuracy, double tolerance)
    {
        OffsetFunction offsetFunction = new OffsetFunction();
        offsetFunction.Function = f;
        offsetFunction.Offset = accuracy;
        if (tolerance <= 0d)
        {
            throw new ArgumentOutOfRangeException(string.Format(ResourceStrings2.GetString(-923742582), tolerance));
        }
        RealFunction function;
        // A zero offset uses the caller's delegate directly, which saves one wrapper call on every
        // evaluation.
        if (offsetFunction.Offset == 0d)
        {
            function = offsetFunction.Function;
        }
        else
        {
            function = new RealFunction(offsetFunction.Evaluate);
        }
        double c = 0d;
        double d = 0d;
        double e = 0d;
        double fc = 0d;
        int iterations = 0;
        double fa = function(x1);
        double fb = function(x2);
        // Endpoint values with the same sign give no sign change to close in on, so NaN is
        // returned instead of an exception. A zero product, where an endpoint is already a root,
        // goes on.
        if (fa * fb > 0d)
        {
            return double.NaN;
        }
        bool bracketChanged = true;
        while (true)
        {
            // When the new point and c have values of the same sign, c is reset to the previous
            // point so that [x2, c] again brackets the sign change. Both step lengths then restart
            // at the full bracket width.
            if (bracketChanged)
            {
                c = x1;
                fc = fa;
                e = x2 - x1;
                d = e;
            }
            // Swaps the points so that x2 holds the one with the smaller |f|, which is the best
            // estimate so far.
            if (Math.Abs(fc) < Math.Abs(fb))
            {
                x1 = x2;
                x2 = c;
                c = x1;
                fa = fb;
                fb = fc;
                fc = fa;
            }
            iterations++;
            double middle = 0.5 * (c - x2);
            // Stops when half the bracket width is within tolerance or f is exactly zero. Because
            // the comparison is negated, a NaN middle also ends the loop.
            if (!(Math.Abs(middle) > tolerance) || fb == 0d)
            {
                break;
            }
            // Falls back to bisection when the step before last was below tolerance or |f| did not
            // shrink.
            if (Math.Abs(e) < tolerance || Math.Abs(fa) <= Math.Abs(fb))
            {
                e = middle;
                d = middle;
            }
            else
            {
                double s = fb / fa;
                double p;
                double q;
                // With only two distinct points a secant step is used; otherwise the step comes
                // from inverse quadratic interpolation through x1, x2 and c.
                if (x1 == c)
                {
                    p = 2d * middle * s;
                    q = 1d - s;
                }
                else
                {
                    q = fa / fc;
                    double r = fb / fc;
                    p = s * (2d * middle * q * (q - r) - (x2 - x1) * (r - 1d));
                    q = (q - 1d) * (r - 1d) * (s - 1d);
                }
                if (p > 0d)
                {
                    q = -q;
                }
                else
                {
                    p = -p;
                }
                s = e;
                e = d;
                // The interpolated step is kept only if it stays inside the bracket and is under
                // half the step before last; otherwise the code bisects.
                if (2d * p < 3d * middle * q - Math.Abs(tolerance * q) && p < Math.Abs(0.5 * s * q))
                {
                    d = p / q;
                }
                else
                {
                    e = middle;
                    d = middle;
                }
            }
            x1 = x2;
            fa = fb;
            // A step shorter than tolerance is widened to exactly tolerance toward c, so the next
            // point is still distinct from x2.
            if (Math.Abs(d) > tolerance)
            {
                x2 += d;
            }
            else if (middle > 0d)
            {
                x2 += tolerance;
            }
            else
            {
                x2 -= tolerance;
            }
            // On the 50th iteration the stepped estimate is returned without being evaluated.
            if (iterations == 50)
            {
                return x2;
            }
            fb = function(x2);
            bracketChanged = (fb > 0d && fc > 0d) || (fb <= 0d && fc <= 0d);
        }
        return x2;
    }

    private sealed class OffsetFunction
    {
        public RealFunction Function;

        public double Offset;

        /// <summary>
        /// Example: with Offset 2 and f(x) = x * x, the solver finds a root of x * x - 2, about
        /// 1.41421 in [0, 2].
        /// </summary>
        internal double Evaluate(double x)
        {
            return Function(x) - Offset;
        }
    }

    public delegate double RealFunction(double x);
}
