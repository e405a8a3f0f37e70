/*
 * Finds roots of a function that subclasses supply by overriding Evaluate, or EvaluateDerivative
 * for Newton's method; the base hooks return zero or do nothing. FindRoots and FindAllRoots scan
 * an interval into a caller array, and RefineRoots polishes what FindAllRoots finds with
 * SecantRoot. IterateNewton, SolveBracketed, SolveSteffensen and SolveDividedDifference each seek
 * one root, store it in the root field read by GetRoot and return a flag.
 */
using System;

internal abstract class FunctionBase3
{
	protected double root;

	public double GetRoot()
	{
		return this.root;
	}

	protected virtual double Evaluate(double x)
	{
		return 0.0;
	}

	protected virtual double EvaluateVector(double[] x)
	{
		return 0.0;
	}

	protected virtual void EvaluateDerivative(double x, double[] values)
	{
	}

	protected virtual double EvaluateWith(double x, double parameter)
	{
		return 0.0;
	}

	protected virtual double EvaluateVectorWith(double[] x, double[] parameters)
	{
		return 0.0;
	}

	protected virtual void AdvanceStep(double[] x, double[] values)
	{
	}

	/// <summary>
	/// Steps from start by step, taking a point as a root when its value is under tolerance in
	/// magnitude and bisecting any sign change down to a bracket under tolerance wide; roots needs
	/// maxRoots slots. Example, f(x) = x - 2.5, start 0, step 1: f(2) = -0.5 and f(3) = 0.5 differ
	/// in sign, the midpoint 2.5 gives 0, so 2.5 is stored and scanning resumes at 3.0.
	/// </summary>
	public int FindRoots(int maxRoots, double[] roots, double start, double end, double step, double tolerance)
	{
		int count = 0;
		double x = start;
		double fx = Evaluate(x);
		while (x <= end + step / 2.0 && count != maxRoots)
		{
			if (Math.Abs(fx) < tolerance)
			{
				count++;
				roots[count - 1] = x;
				// Resuming half a step past a stored root stops the same zero being counted again.
				x += step / 2.0;
				fx = Evaluate(x);
			}
			else
			{
				double next = x + step;
				double fNext = Evaluate(next);
				if (Math.Abs(fNext) < tolerance)
				{
					count++;
					roots[count - 1] = next;
					x = next + step / 2.0;
					fx = Evaluate(x);
				}
				else if (fx * fNext > 0.0)
				{
					fx = fNext;
					x = next;
				}
				else
				{
					// Bisection keeps x and next on opposite signs, moving whichever end shares
					// the midpoint's sign.
					bool found = false;
					while (!found)
					{
						if (Math.Abs(next - x) < tolerance)
						{
							count++;
							roots[count - 1] = (next + x) / 2.0;
							x = next + step / 2.0;
							fx = Evaluate(x);
							found = true;
						}
						else
						{
							double mid = (next + x) / 2.0;
							double fMid = Evaluate(mid);
							if (Math.Abs(fMid) < tolerance)
							{
								roots[count] = mid;
								count++;
								found = true;
								x = mid + step / 2.0;
								fx = Evaluate(x);
							}
							else if (fx * fMid < 0.0)
							{
								next = mid;
								fNext = fMid;
							}
							else
							{
								x = mid;
								fx = fMid;
							}
						}
					}
				}
			}
		}
		return count;
	}

	/// <summary>
	/// EvaluateDerivative must put the value in values[0] and the derivative in values[1].
	/// Iteration stops once both the step and the new residual are under tolerance, or after
	/// maxIterations.
	/// </summary>
	public bool IterateNewton(double start, int maxIterations, double tolerance)
	{
		double next = 0.0;
		double[] values = new double[2];
		int remaining = maxIterations;
		double current = start;
		EvaluateDerivative(current, values);
		double error;
		for (error = tolerance + 1.0; error >= tolerance && remaining != 0; remaining--)
		{
			if (values[1] == 0.0)
			{
				// Math.Abs(double.MinValue) is double.MaxValue, so a zero derivative gives a
				// near-zero step rather than a division by zero.
				values[1] = Math.Abs(double.MinValue);
			}
			next = current - values[0] / values[1];
			// Iterates stay positive: a step landing at or below zero restarts at 0.1.
			if (next <= 0.0)
			{
				next = Math.Abs(0.1);
			}
			EvaluateDerivative(next, values);
			error = Math.Abs(next - current);
			double residual = Math.Abs(values[0]);
			if (residual > error)
			{
				error = residual;
			}
			current = next;
		}
		this.root = next;
		return error < tolerance;
	}

	/// <summary>
	/// Assumes Evaluate decreases: the window slides right by its width while both ends exceed
	/// target, or left (low clamped at 0) while both are below, then bisects until narrower than
	/// 1e-11 of the first width. All phases share one 300-iteration budget, and using it up returns
	/// false.
	/// </summary>
	public bool SolveBracketed(double result, double target, double low, double high)
	{
		double span = high - low;
		double precision = 1E-11;
		int maxIterations = 300;
		int iterations = 0;
		while (this.Evaluate(low) > target && this.Evaluate(high) > target)
		{
			if (iterations >= maxIterations)
			{
				break;
			}
			low = high;
			high += span;
			iterations++;
		}
		while (this.Evaluate(low) < target && this.Evaluate(high) < target && iterations < maxIterations)
		{
			high = low;
			low -= span;
			iterations++;
			if (low < 0.0)
			{
				low = 0.0;
			}
		}
		while (Math.Abs(low - high) > span * precision && iterations < maxIterations)
		{
			result = (low + high) / 2.0;
			if (this.Evaluate(result) > target)
			{
				low = result;
			}
			else
			{
				high = result;
			}
			iterations++;
		}
		this.root = result;
		return iterations != maxIterations;
	}

	/// <summary>
	/// Treats Evaluate as a fixed-point map g and applies Aitken's delta-squared extrapolation to
	/// x, g(x) and g(g(x)). Returns true only if two successive map values agreed within tolerance
	/// in fewer than maxIterations iterations.
	/// </summary>
	public bool SolveSteffensen(double start, int maxIterations, double tolerance)
	{
		int iterations = 0;
		double current = start;
		int done = 0;
		double first;
		double second;
		while (done == 0)
		{
			if (iterations == maxIterations)
			{
				break;
			}
			iterations++;
			first = this.Evaluate(current);
			second = this.Evaluate(first);
			if (Math.Abs(first - second) < tolerance)
			{
				current = second;
				done = 1;
			}
			else
			{
				current = second - (second - first) * (second - first) / (second - 2.0 * first + current);
			}
		}
		this.root = current;
		return maxIterations > iterations;
	}

	/// <summary>
	/// Inverse interpolation by continued fraction: each of up to ten passes samples origin, origin
	/// + 0.1 and origin + 0.2, then feeds back its own estimates for up to five more points,
	/// evaluating the fraction at a function value of zero. A sample under tolerance in magnitude
	/// ends the search.
	/// </summary>
	public bool SolveDividedDifference(double start, double tolerance)
	{
		int lastPass = 0;
		int index;
		double[] xValues = new double[10];
		double[] yValues = new double[10];
		int passes = 10;
		double huge = 1E+35;
		double origin = start;
		double estimate = 0.0;
		while (passes != 0)
		{
			passes--;
			index = 0;
			for (lastPass = passes; index <= 7; index++)
			{
				double point;
				if (index <= 2)
				{
					point = origin + 0.1 * (double)index;
				}
				else
				{
					point = estimate;
				}
				yValues[index] = this.Evaluate(point);
				estimate = point;
				if (index == 0)
				{
					xValues[0] = point;
				}
				else
				{
					int singular = 0;
					int j = 0;
					while (singular == 0 && j <= index - 1)
					{
						// Adding 1.0 tests whether the gap is negligible beside one; such a
						// near-repeat is marked singular and its coefficient becomes 1e35.
						if (Math.Abs(estimate - xValues[j]) + 1.0 == 1.0)
						{
							singular = 1;
						}
						else
						{
							estimate = (yValues[index] - yValues[j]) / (estimate - xValues[j]);
						}
						j++;
					}
					xValues[index] = estimate;
					if (singular != 0)
					{
						xValues[index] = huge;
					}
					estimate = 0.0;
					for (j = index - 1; j >= 0; j--)
					{
						if (Math.Abs(xValues[j + 1] + estimate) + 1.0 == 1.0)
						{
							estimate = huge;
						}
						else
						{
							estimate = -yValues[j] / (xValues[j + 1] + estimate);
						}
					}
					estimate += xValues[0];
				}
				if (Math.Abs(yValues[index]) >= tolerance)
				{
					continue;
				}
				// Pushing index and passes past their limits exits both loops.
				index = 10;
				passes = 0;
			}
			origin = estimate;
		}
		this.root = estimate;
		return 10 > lastPass;
	}

	/// <summary>
	/// Secant iteration that writes nothing to root: returns current on a step under tolerance,
	/// previous on a NaN step or coinciding points, and result unchanged if maxIterations runs out.
	/// </summary>
	public double SecantRoot(double result, double lower, double upper, int maxIterations, double tolerance)
	{
		double previous = lower;
		double current = upper;
		int iteration = 0;
		while (iteration < maxIterations)
		{
			double next = current - this.Evaluate(current) * (current - previous) / (this.Evaluate(current) - this.Evaluate(previous));
			if (double.IsNaN(next) || current == previous)
			{
				result = previous;
				break;
			}
			if (Math.Abs(next - current) < tolerance)
			{
				result = current;
				break;
			}
			else
			{
				previous = current;
				current = next;
			}
			iteration++;
		}
		return result;
	}

	/// <summary>
	/// Same scan as FindRoots, but a sign change is bisected only until its bracket is under 2.0
	/// wide, so with step below 2 the step midpoint is stored at once.
	/// </summary>
	public int FindAllRoots(int maxRoots, double[] roots, double start, double end, double step, double tolerance)
	{
		int count = 0;
		double x = start;
		double fx = Evaluate(x);
		while (x <= end + step / 2.0 && count != maxRoots)
		{
			if (Math.Abs(fx) < tolerance)
			{
				count++;
				roots[count - 1] = x;
				x += step / 2.0;
				fx = Evaluate(x);
			}
			else
			{
				double next = x + step;
				double fNext = Evaluate(next);
				if (Math.Abs(fNext) < tolerance)
				{
					count++;
					roots[count - 1] = next;
					x = next + step / 2.0;
					fx = Evaluate(x);
				}
				else if (fx * fNext > 0.0)
				{
					fx = fNext;
					x = next;
				}
				else
				{
					bool found = false;
					while (!found)
					{
						if (Math.Abs(next - x) < 2.0)
						{
							count++;
							roots[count - 1] = (next + x) / 2.0;
							x = next + step / 2.0;
							fx = Evaluate(x);
							found = true;
						}
						else
						{
							double mid = (next + x) / 2.0;
							double fMid = Evaluate(mid);
							if (Math.Abs(fMid) < tolerance)
							{
								roots[count] = mid;
								count++;
								found = true;
								x = mid + step / 2.0;
								fx = Evaluate(x);
							}
							else if (fx * fMid < 0.0)
							{
								next = mid;
								fNext = fMid;
							}
							else
							{
								x = mid;
								fx = fMid;
							}
						}
					}
				}
			}
		}
		return count;
	}

	/// <summary>
	/// The 1e-20 tolerance makes the scan record essentially only sign changes; SecantRoot then
	/// refines each within 0.5 either side, clamped to [start, end], and a root that fails to
	/// converge keeps its coarse value.
	/// </summary>
	public bool RefineRoots(int rootCount, double[] roots, double start, double end, double step, double tolerance)
	{
		int found = FindAllRoots(rootCount, roots, start, end, step, 1E-20);
		if (found == 0)
		{
			return false;
		}
		int index = 0;
		while (index < found)
		{
			double lower = roots[index] - 0.5;
			double upper = roots[index] + 0.5;
			if (lower < start)
			{
				lower = start;
			}
			if (upper > end)
			{
				upper = end;
			}
			roots[index] = SecantRoot(roots[index], lower, upper, 100, tolerance);
			index++;
		}
		return true;
	}
}
