/*
 * Finds a point in [lowerBound, upperBound] where function equals target, using Brent's method,
 * which mixes bisection, secant and inverse quadratic interpolation. The shorter overloads default
 * target to 0 and tolerance to 1E-06. SolverState holds the function and target so a nonzero
 * target can be subtracted inside a delegate. The result is NaN when the endpoints do not bracket
 * a sign change, and the current estimate after 50 iterations.
 */
using System;

internal static class BrentSolver
{
public delegate double RealFunction(double d);

private sealed class SolverState
{
public BrentSolver.RealFunction function;

public double offset;

internal double Evaluate(double d)
	{
		return function(d) - offset;
	}
}

public static double FindRoot(BrentSolver.RealFunction function, double lowerBound, double upperBound)
{
return BrentSolver.FindRoot(function, lowerBound, upperBound, 0.0);
}

public static double FindRoot(BrentSolver.RealFunction function, double lowerBound, double upperBound, double target)
{
return BrentSolver.FindRoot(function, lowerBound, upperBound, target, 1E-06);
}

public static double FindRoot(BrentSolver.RealFunction function, double lowerBound, double upperBound, double target, double tolerance)
{
SolverState state = new SolverState();
state.function = function;
state.offset = target;
if (tolerance <= 0.0)
{
throw new ArgumentOutOfRangeException(string.Format(ResourceCache.Lookup(596801859), (object)tolerance));
}
BrentSolver.RealFunction evaluate;
// A zero target needs no shift, so the caller's function is used directly.
if (state.offset == 0.0)
{
evaluate = state.function;
}
else
{
evaluate = new BrentSolver.RealFunction(state.Evaluate);
}
double contrapoint = 0.0;
double step = 0.0;
double previousStep = 0.0;
double contrapointValue = 0.0;
double previous = lowerBound;
double current = upperBound;
int iterations = 0;
double previousValue = evaluate(previous);
double currentValue = evaluate(current);
// For example, values 2 and 3 multiply to 6, giving NaN; an exact zero at either endpoint passes.
if (previousValue * currentValue > 0.0)
{
return double.NaN;
}
bool resetContrapoint = true;
while (true)
{
// The contrapoint keeps the opposite sign from current, so the root stays between them.
if (resetContrapoint)
{
contrapoint = previous;
contrapointValue = previousValue;
previousStep = current - previous;
step = previousStep;
}
// Swaps so current holds the smaller absolute value, the best estimate.
if (Math.Abs(contrapointValue) < Math.Abs(currentValue))
{
previous = current;
current = contrapoint;
contrapoint = previous;
previousValue = currentValue;
currentValue = contrapointValue;
contrapointValue = previousValue;
}
iterations++;
double halfInterval = 0.5 * (contrapoint - current);
// The negated comparison also stops when halfInterval is NaN.
if (!(Math.Abs(halfInterval) > tolerance) || currentValue == 0.0)
{
break;
}
// Bisects when the last step was tiny or did not shrink the absolute value.
if (Math.Abs(previousStep) < tolerance || Math.Abs(previousValue) <= Math.Abs(currentValue))
{
previousStep = halfInterval;
step = halfInterval;
}
else
{
double q;
double p;
double s = currentValue / previousValue;
// With two distinct points this is a secant step; with three it is inverse quadratic
// interpolation.
if (previous == contrapoint)
{
p = 2.0 * halfInterval * s;
q = 1.0 - s;
}
else
{
q = previousValue / contrapointValue;
double r = currentValue / contrapointValue;
p = s * (2.0 * halfInterval * q * (q - r) - (current - previous) * (r - 1.0));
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
s = previousStep;
previousStep = step;
// Interpolation is kept only inside three quarters of the bracket and below half the step before
// last.
if (2.0 * p < 3.0 * halfInterval * q - Math.Abs(tolerance * q) && p < Math.Abs(0.5 * s * q))
{
step = p / q;
}
else
{
previousStep = halfInterval;
step = halfInterval;
}
}
previous = current;
previousValue = currentValue;
// Steps at least tolerance toward the contrapoint so the loop always moves.
if (Math.Abs(step) > tolerance)
{
current += step;
}
else if (halfInterval > 0.0)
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
resetContrapoint = currentValue > 0.0 && contrapointValue > 0.0 || currentValue <= 0.0 && contrapointValue <= 0.0;
}
return current;
}
}
