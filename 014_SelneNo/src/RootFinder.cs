using System;
using System.Resources;

internal static class RootFinder
{
    /// <summary>
    /// Finds a root of the "<paramref name="f" />" function using brent algorithm.
    /// </summary>
    /// <param name="f">The target function.</param>
    /// <param name="ax">The lower bound.</param>
    /// <param name="bx">The upper bound.</param>
    /// <returns>
    /// The argument "x" making "<paramref name="f" />("x") = 0
    /// if function has a root at the interval specified, <see cref="double.NaN" /> otherwise.
    /// </returns>
    public static double FindRoot(RealFunction f, double ax, double bx) => FindRoot(f, ax, bx, 0.0);

    /// <summary>
    /// Finds a root of the "<paramref name="f" />" function using brent algorithm
    /// with specific root "<paramref name="targetValue" />".
    /// </summary>
    /// <param name="f">The target function.</param>
    /// <param name="ax">The lower bound.</param>
    /// <param name="bx">The upper bound.</param>
    /// <param name="targetValue">The target root.</param>
    /// <returns>
    /// The argument "x" making "<paramref name="f" />("x") = <paramref name="targetValue" />
    /// if function has a root at the interval specified, <see cref="double.NaN" /> otherwise.
    /// </returns>
    public static double FindRoot(
        RealFunction f,
        double ax,
        double bx,
        double targetValue)
    {
        // The default tolerance is 1e-6.
        return FindRoot(f, ax, bx, targetValue, 1E-06);
    }

    /// <summary>
    /// Searches a function root using Brent algorithm with specific root and epsilon.
    /// </summary>
    /// <param name="f">The target function.</param>
    /// <param name="targetValue">The target root.</param>
    /// <param name="ax">The lower bound.</param>
    /// <param name="bx">The upper bound.</param>
    /// <param name="epsilon">The epsilon.</param>
    /// <returns>
    /// The argument "x" making "<paramref name="f" />("x") = <paramref name="targetValue" />
    /// if function has a root at the interval specified, "<see cref="double.NaN " />"otherwise.
    /// </returns>
    /// <exception cref="System.ArgumentOutOfRangeException">
    /// <paramref name="epsilon" /> should be positive.
    /// </exception>
    public static double FindRoot(
        RealFunction f,
        double ax,
        double bx,
        double targetValue,
        double epsilon)
    {
        RootFinderContext context = new RootFinderContext();
        context.Function = f;
        context.TargetValue = targetValue;

        // Epsilon must be strictly positive: zero or negative throws before f is called.
        if (epsilon <= 0.0)

        {
            throw new ArgumentOutOfRangeException(string.Format(StringDecoder.DecodeString(312914863), epsilon));
        }

        RealFunction localF;

        // A nonzero target is handled by finding the zero of f(x) - targetValue.
        if (context.TargetValue == 0.0)
        {
            localF = context.Function;
        }
        else
        {
            localF = new RealFunction(context.EvaluateShifted);
        }

        double a = ax;
        double b = bx;
        double fa = 0;
        double fb = 0;
        double c = 0;
        double fc = 0;
        double d = 0;
        double e = 0;
        int iter = 0;

        fa = localF(a);
        fb = localF(b);


        // The endpoints must bracket a sign change; same-sign values give NaN. A zero at either
        // endpoint makes the product 0, so the search proceeds.
        if (fa * fb > 0)
        {
            return double.NaN;
        }

        bool c1 = true;

        do
        {
            // Whenever f(b) and f(c) share a sign, c is reset to a so b and c keep bracketing the
            // root.
            if (c1)
            {
                c = a;
                fc = fa;
                e = b - a;
                d = e;
            }

            // Swaps so b is always the estimate with the smallest |f|.
            if (Math.Abs(fc) < Math.Abs(fb))
            {
                a = b;
                b = c;
                c = a;
                fa = fb;
                fb = fc;
                fc = fa;
            }

            iter++;

            // m is half the bracket width. The search stops once it is within epsilon or f(b) is
            // exactly 0.
            double m = 0.5 * (c - b);

            if (!(Math.Abs(m) > epsilon) || fb == 0.0)
            {
                break;
            }

            // Interpolation is tried only if the previous step was at least epsilon and |f| is
            // decreasing; otherwise bisection is used.
            if (Math.Abs(d) >= epsilon && Math.Abs(fa) > Math.Abs(fb))
            {
                double s = fb / fa;
                double p;
                double q;

                // With only two distinct points a secant step is used, otherwise inverse quadratic
                // interpolation.
                if (a == c)
                {
                    p = 2.0 * m * s;
                    q = 1.0 - s;
                }
                else
                {
                    q = fa / fc;
                    double r = fb / fc;
                    p = s * (2.0 * m * q * (q - r) - (b - a) * (r - 1.0));
                    q = (q - 1.0) * (r - 1.0) * (s - 1.0);
                }

                if (p > 0.0)
                {
                    q = -q;
                }
                else
                {
                    p = -p;
                }

                double t = d;
                d = e;

                // The interpolated step is kept only if it stays inside the bracket and is under
                // half the step before last; otherwise it bisects.
                if (2.0 * p < 3.0 * m * q - Math.Abs(epsilon * q) && p < Math.Abs(0.5 * t * q))
                {
                    e = p / q;
                }
                else
                {
                    d = m;
                    e = m;
                }
            }
            else
            {
                d = m;
                e = m;
            }

            a = b;
            fa = fb;

            // Steps smaller than epsilon are replaced by a step of epsilon toward c, so b always
            // moves.
            if (Math.Abs(e) > epsilon)
            {
                b += e;
            }
            else if (m > 0.0)
            {
                b += epsilon;
            }
            else
            {
                b -= epsilon;
            }

            // After 50 iterations the current b is returned without evaluating f there again.
            if (iter == 50)
            {
                return b;
            }

            fb = localF(b);

            bool a1 = fb > 0.0;

            c1 = a1 && fc > 0.0 || !(a1) && fc <= 0.0;
        } while (true);

        return b;
    }

    private sealed class RootFinderContext
    {
        public RealFunction Function;
        public double TargetValue;

        internal double EvaluateShifted(double x)
        {
            return Function(x) - TargetValue;
        }
    }

    public delegate double RealFunction(double x);
}
