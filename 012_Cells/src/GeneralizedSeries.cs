/*
 * Finds the rate r at which dated cash flows sum to zero. Evaluate gives c0 plus each ci times
 * (1+r) to the power minus ti, where ti is years since the first date, and Derivative gives its
 * slope. SolveRoot validates input and handles simple cases directly. Otherwise it tries starting
 * points through TryGuess, which calls the base FindRoot and keeps the closest near miss in a
 * shared two-slot array.
 */
using System;

internal sealed class GeneralizedSeries : FunctionBase2
{
	private double[] exponents;

	private double[] coefficients;

	protected override bool IsNear(double rate, double tolerance)
	{
		return Math.Abs(Evaluate(rate)) <= tolerance;
	}

	protected override bool IsAbove(double rate, double tolerance)
	{
		return rate > -1d;
	}

	public override double Derivative(double rate)
	{
		double result = 0d;
		rate++;
		bool nonNegative = rate >= 0d;
		for (int i = 1; i < coefficients.Length; i++)
		{
			double exponent = exponents[i];
			if (nonNegative)
			{
				result += -exponent * coefficients[i] * DoubleComparer.Pow(rate, -exponent - 1d);
			}
			else if ((int)exponent % 2 == 0)
			{
				result += -exponent * coefficients[i] * DoubleComparer.Pow(-rate, -exponent - 1d);
			}
			else
			{
				result += exponent * coefficients[i] * DoubleComparer.Pow(-rate, -exponent - 1d);
			}
		}
		return result;
	}

	public override double Evaluate(double rate)
	{
		double result = coefficients[0];
		rate++;
		// When 1+r is negative, the power is taken of its absolute value and the term's sign flips
		// when the exponent's integer part is odd.
		bool nonNegative = rate >= 0d;
		for (int i = 1; i < coefficients.Length; i++)
		{
			double exponent = exponents[i];
			if (nonNegative)
			{
				result += coefficients[i] * DoubleComparer.Pow(rate, -exponent);
			}
			else if ((int)exponent % 2 == 0)
			{
				result += coefficients[i] * DoubleComparer.Pow(-rate, -exponent);
			}
			else
			{
				result -= coefficients[i] * DoubleComparer.Pow(-rate, -exponent);
			}
		}
		return result;
	}

	internal static Cell2 SolveRoot(double[] values, int[] dates, double guess)
	{
		double[] years = new double[dates.Length];
		bool hasPositive = false;
		int start = dates[0];
		double sum = 0d;
		double negativeSum = 0d;
		double maxYears = 0d;
		for (int i = 0; i < values.Length; i++)
		{
			double value = values[i];
			sum += value;
			if (value < 0d)
			{
				negativeSum -= value;
			}
			else if (!hasPositive && value > 0d)
			{
				hasPositive = true;
			}
			// Uses a 365-day year, so 730 days after the start gives 2; a date before the first is
			// rejected.
			double span = (dates[i] - start) / 365d;
			if (span < 0d)
			{
				return ErrorValue.NumberInvalid;
			}
			years[i] = span;
			if (span > maxYears)
			{
				maxYears = span;
			}
		}
		// Needs both a positive and a negative flow, so fewer than two values always fail.
		if (!hasPositive || !(negativeSum > 0d))
		{
			return ErrorValue.NumberInvalid;
		}
		dates = null;
		if (Math.Abs(sum) <= 1e-08)
		{
			return NumberValue.Zero;
		}
		// Example: -100 then 110 a year later gives 10 / 100 / 1 = 0.1.
		double estimate = sum / negativeSum / maxYears;
		if (Math.Abs(estimate) <= 1e-08)
		{
			return NumberValue.Zero;
		}
		if (values.Length == 2)
		{
			if (years[1] == 0d)
			{
				return ErrorValue.NumberInvalid;
			}
			// Closed form for two flows: (110/100)^(1/1) - 1 = 0.1 for the example above.
			double rate = Math.Pow(-values[1] / values[0], 1d / years[1]);
			if (rate < 1e-10)
			{
				return ErrorValue.NumberInvalid;
			}
			return ValueFactory2.CreateDoubleValue(rate - 1d);
		}
		GeneralizedSeries series = new GeneralizedSeries();
		series.coefficients = values;
		series.exponents = years;
		// Holds the closest root and its residual; residual -1 means none recorded.
		double[] best = new double[] { 0d, -1d };
		// The guess is tried before the estimate when both share a sign, zero counting as
		// non-negative; a negative estimate puts the negative sweep before the scaled one.
		if (estimate < 0d)
		{
			if (guess < 0d)
			{
				if (series.TryGuess(guess, best) || series.TryGuess(estimate, best) || series.TryNegativeGuesses(estimate, guess, best) || series.TryScaledGuesses(estimate, best))
				{
					return ValueFactory2.CreateDoubleValue(series.Root);
				}
			}
			else if (series.TryGuess(estimate, best) || series.TryGuess(guess, best) || series.TryNegativeGuesses(estimate, guess, best) || series.TryScaledGuesses(estimate, best))
			{
				return ValueFactory2.CreateDoubleValue(series.Root);
			}
		}
		else if (guess < 0d)
		{
			if (series.TryGuess(estimate, best) || series.TryGuess(guess, best) || series.TryScaledGuesses(estimate, best) || series.TryNegativeGuesses(estimate, guess, best))
			{
				return ValueFactory2.CreateDoubleValue(series.Root);
			}
		}
		else if (series.TryGuess(guess, best) || series.TryGuess(estimate, best) || series.TryScaledGuesses(estimate, best) || series.TryNegativeGuesses(estimate, guess, best))
		{
			return ValueFactory2.CreateDoubleValue(series.Root);
		}
		// Recorded residuals are at least 1e-08, since smaller ones return at once, so a positive
		// value marks a usable near miss.
		if (best[1] > 0d)
		{
			return ValueFactory2.CreateDoubleValue(best[0]);
		}
		return ErrorValue.NumberInvalid;
	}

	private bool TryGuess(double guess, double[] best)
	{
		if (base.FindRoot(guess, 1e-08, 100))
		{
			double error = Math.Abs(Evaluate(Root));
			if (error < 1e-08)
			{
				return true;
			}
			if (best[1] < 0d || error < best[1])
			{
				best[0] = Root;
				best[1] = error;
			}
		}
		return false;
	}

	private bool TryScaledGuesses(double estimate, double[] best)
	{
		// Example with estimate 0.1: tries 0.12, 0.08, 0.14, 0.06, 0.16, 0.04, 0.18, 0.02, then
		// 0.2, 0.3, 0.4, 0.5.
		double step = estimate / 5d;
		double offset = 0d;
		for (int i = 1; i < 5; i++)
		{
			offset += step;
			if (TryGuess(estimate + offset, best))
			{
				return true;
			}
			if (TryGuess(estimate - offset, best))
			{
				return true;
			}
		}
		offset = estimate;
		for (int i = 1; i < 5; i++)
		{
			offset += estimate;
			if (TryGuess(offset, best))
			{
				return true;
			}
		}
		return false;
	}

	private bool TryNegativeGuesses(double estimate, double guess, double[] best)
	{
		// Tries -0.1 down to -0.9, then -0.99, -0.999 and so on toward -1, skipping values equal
		// to estimate or guess.
		double candidate = -0.1;
		for (int i = 1; i < 10; i++)
		{
			if (candidate != estimate && candidate != guess && TryGuess(candidate, best))
			{
				return true;
			}
			candidate -= 0.1;
		}
		double delta = 0.01;
		for (int i = 1; i < 10; i++)
		{
			candidate = delta - 1d;
			if (candidate != estimate && candidate != guess && TryGuess(candidate, best))
			{
				return true;
			}
			// Any recorded near-miss ends this search at this point, and the caller then falls back
			// to that best value if no later attempt converges.
			if (best[1] > 0d)
			{
				return false;
			}
			delta *= 0.1;
		}
		return false;
	}
}
