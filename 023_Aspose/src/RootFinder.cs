/*
 * Finds x in [lower, upper] where function(x) equals target. It keeps a sign-changing bracket and
 * takes secant or inverse quadratic interpolation steps, falling back to bisection when a step is
 * unsafe or too slow. The shorter overloads fill in target 0 and tolerance 1e-6, and a nonzero
 * target goes through FunctionOffset, which subtracts it from each value. The result is NaN when
 * the end values share a sign. Otherwise it is the current point once the bracket half-width is
 * within tolerance or the value is exactly zero, or the unevaluated next point after 50
 * iterations.
 */
using System;

internal static class RootFinder
{
    public static double FindRoot(RootFinder.RealFunction function, double lower, double upper)
    {
        return RootFinder.FindRoot(function, lower, upper, 0.0);
    }

    public static double FindRoot(RootFinder.RealFunction function, double lower, double upper, double target)
    {
        return RootFinder.FindRoot(function, lower, upper, target, 1e-06);
    }

    public static double FindRoot(RootFinder.RealFunction function, double lower, double upper, double target, double tolerance)
    {
        double current;
        double currentValue;
        double denominator;
        double half;
        double contraValue;
        double previous;
        double previousValue;
        double step;
        double previousStep;
        double numerator;
        double ratio;
        RootFinder.FunctionOffset offset = new RootFinder.FunctionOffset();
        offset.Function = function;
        offset.Offset = target;

        if (tolerance <= 0.0)
        {
            throw new ArgumentOutOfRangeException(string.Format(ResourceStrings.GetString(-1405841492), tolerance));
        }

        double contra;
        RootFinder.RealFunction evaluate;

        if (offset.Offset == 0.0)
        {
            evaluate = offset.Function;
        }
        else
        {
            evaluate = new RootFinder.RealFunction(offset.Evaluate);
        }

        contra = 0.0;
        step = 0.0;
        previousStep = 0.0;
        contraValue = 0.0;
        previous = lower;
        current = upper;
        int iterations = 0;
        previousValue = evaluate(previous);
        currentValue = evaluate(current);

        // A zero at either end gives a product of 0 and passes; equal signs return NaN without
        // iterating.
        if (previousValue * currentValue > 0.0)
        {
            return double.NaN;
        }

        double contraRatio;
        bool reset = true;

        while (true)
        {
            // When the new value has the same sign as contra, contra is reset to the previous
            // point so current and contra bracket the root again; the first pass uses this to set
            // contra to lower.
            if (reset)
            {
                contra = previous;
                contraValue = previousValue;
                previousStep = current - previous;
                step = previousStep;
            }

            // Swaps so current holds the smaller absolute value, while contra stays on the
            // opposite side of the root.
            if (Math.Abs(contraValue) < Math.Abs(currentValue))
            {
                previous = current;
                current = contra;
                contra = previous;
                previousValue = currentValue;
                currentValue = contraValue;
                contraValue = previousValue;
            }

            iterations++;
            half = 0.5 * (contra - current);

            // Written as !(a > b), so a NaN half-width also ends the loop.
            if (!(Math.Abs(half) > tolerance) || currentValue == 0.0)
            {
                break;
            }

            // Bisects when the step before was tiny or the value did not shrink: current 1 and
            // contra 3 give half 1 and next point 2.
            if (Math.Abs(previousStep) < tolerance || Math.Abs(previousValue) <= Math.Abs(currentValue))
            {
                previousStep = half;
                step = half;
            }
            else
            {
                ratio = currentValue / previousValue;

                if (previous == contra)
                {
                    numerator = 2.0 * half * ratio;
                    denominator = 1.0 - ratio;
                }
                else
                {
                    denominator = previousValue / contraValue;
                    contraRatio = currentValue / contraValue;
                    numerator = ratio * (2.0 * half * denominator * (denominator - contraRatio) - (current - previous) * (contraRatio - 1.0));
                    denominator = (denominator - 1.0) * (contraRatio - 1.0) * (ratio - 1.0);
                }

                if (numerator > 0.0)
                {
                    denominator = -denominator;
                }
                else
                {
                    numerator = -numerator;
                }

                ratio = previousStep;
                previousStep = step;

                // The interpolated step is kept only if it lands well inside the bracket and is
                // under half the step before last, which forces progress.
                if (2.0 * numerator < 3.0 * half * denominator - Math.Abs(tolerance * denominator) && numerator < Math.Abs(0.5 * ratio * denominator))
                {
                    step = numerator / denominator;
                }
                else
                {
                    previousStep = half;
                    step = half;
                }
            }

            previous = current;
            previousValue = currentValue;

            // Steps never shrink below tolerance and move toward contra.
            if (Math.Abs(step) > tolerance)
            {
                current += step;
            }
            else if (half > 0.0)
            {
                current += tolerance;
            }
            else
            {
                current -= tolerance;
            }

            if (iterations == 50)
            {
                return current;
            }

            currentValue = evaluate(current);
            reset = currentValue > 0.0 && contraValue > 0.0 || currentValue <= 0.0 && contraValue <= 0.0;
        }

        return current;
    }

    private sealed class FunctionOffset
    {
        public RootFinder.RealFunction Function;
        public double Offset;

        internal double Evaluate(double value)
        {
            return Function(value) - this.Offset;
        }
    }

    public delegate double RealFunction(double value);
}
