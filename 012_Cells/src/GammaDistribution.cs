/*
 * Gamma-distribution math built on LogGamma: the gamma function, the regularized lower incomplete
 * gamma, the density, the cumulative probability, and lower and upper quantiles. Cdf uses a power
 * series when x is at most shape + 1 and a continued fraction beyond that, both scaled by x^a e^-x
 * / Γ(a). The quantile methods start from a tail-based or normal-based guess and refine it with
 * damped Newton steps on the unit-scale CDF, multiplying by scale at the end. The Safe and
 * Evaluate entry points check arguments and turn exceptions into 0 or NaN.
 */
using System;

internal abstract partial class GammaDistribution
{
	/// <summary>
	/// For x ≤ 0 it uses the reflection Γ(x) = π / (sin(π(1 - x)) Γ(1 - x)). At 0 and negative
	/// integers the sine is zero, so NaN is returned. Example: x = -0.5 gives π / (-1 × 0.886) ≈
	/// -3.545.
	/// </summary>
	public static double Gamma(double x)
	{
		if (x > 0.0)
		{
			return Math.Exp(LogGamma(x));
		}
		double reflected = 1.0 - x;
		double sine = Math.Sin(Math.PI * reflected);
		if (Tolerance.AreEqual(0.0, sine))
		{
			return double.NaN;
		}
		return Math.PI / (sine * Math.Exp(LogGamma(reflected)));
	}

	/// <summary>
	/// Returns P(shape, x): by series when x &lt; shape + 1, otherwise as 1 - Q from a Lentz
	/// continued fraction. Each loop returns its current value at the iteration cap instead of
	/// failing, and negative arguments throw. Example: shape 1, x 0.5 sums to about 1.297; times
	/// e^-0.5 × 0.5 that gives 0.3935.
	/// </summary>
	public static double RegularizedGammaP(double shape, double x)
	{
		int maxIterations = 1000;
		double precision = Tolerance.Precision;
		// Floor that keeps the Lentz terms c and d from causing division by zero.
		double tiny = double.Epsilon / precision;
		if (shape < 0.0 || x < 0.0)
		{
			throw new ArgumentOutOfRangeException(StringPool.Lookup(-187792061) + shape.ToString() + StringPool.Lookup(-187746057) + x.ToString());
		}
		double logGamma = LogGamma(shape);
		if (x < shape + 1.0)
		{
			if (x <= 0.0)
			{
				return 0.0;
			}
			double denominator = shape;
			double term = 1.0 / shape;
			double sum = term;
			for (int i = 0; i < maxIterations; i++)
			{
				denominator += 1.0;
				term *= x / denominator;
				sum += term;
				if (Math.Abs(term) < Math.Abs(sum) * precision || i == maxIterations - 1)
				{
					return sum * Math.Exp(0.0 - x + shape * Math.Log(x) - logGamma);
				}
			}
		}
		else
		{
			double b = x + 1.0 - shape;
			double c = 1.0 / tiny;
			double d = 1.0 / b;
			double h = d;
			for (int j = 1; j <= maxIterations; j++)
			{
				double an = (double)(-j) * ((double)j - shape);
				b += 2.0;
				d = an * d + b;
				if (Math.Abs(d) < tiny)
				{
					d = tiny;
				}
				c = b + an / c;
				if (Math.Abs(c) < tiny)
				{
					c = tiny;
				}
				d = 1.0 / d;
				double delta = d * c;
				h *= delta;
				if (Math.Abs(delta - 1.0) <= precision || j == maxIterations - 1)
				{
					return 1.0 - Math.Exp(0.0 - x + shape * Math.Log(x) - logGamma) * h;
				}
			}
		}
		throw new ArgumentException(StringPool.Lookup(-187792038));
	}

	/// <summary>
	/// At x = 0 the density is 1/scale for shape 1 and 0 otherwise; shape 1 also takes the
	/// exponential shortcut.
	/// </summary>
	internal static double Density(double x, double shape, double scale)
	{
		if (x < 0.0)
		{
			return 0.0;
		}
		if (x == 0.0)
		{
			if (shape == 1.0)
			{
				return 1.0 / scale;
			}
			return 0.0;
		}
		if (shape == 1.0)
		{
			return Math.Exp((0.0 - x) / scale) / scale;
		}
		double logGamma = LogGamma(shape);
		return Math.Exp((shape - 1.0) * Math.Log(x / scale) - x / scale - logGamma) / scale;
	}

	public static double Quantile(double probability, double shape, double scale)
	{
		// A probability of exactly 1 is nudged to 1 - 1e-6 so the search has a finite target.
		if (probability == 1.0)
		{
			probability -= 1E-06;
		}
		else if (probability == 0.0)
		{
			return 0.0;
		}
		double x;
		if (probability < 0.05)
		{
			x = Math.Exp((LogGamma(shape) + Math.Log(probability)) / shape);
		}
		else if (probability > 0.95)
		{
			x = (0.0 - Math.Log(1.0 - probability, Math.E)) + LogGamma(shape);
		}
		else
		{
			double z = NormalDistribution2.NormalQuantile(probability);
			// Below z = -0.5·sqrt(shape) the normal guess sqrt(shape)·z + shape would drop under
			// shape/2, so shape itself is used as the start.
			x = ((!(z < -0.5 * Math.Sqrt(shape))) ? (Math.Sqrt(shape) * z + shape) : shape);
		}
		int iterations = 0;
		double error;
		double step;
		do
		{
			error = probability - SafeScaledCdf(x, shape, 1.0);
			double density = Density(x, shape, 1.0);
			if (error == 0.0)
			{
				break;
			}
			if (iterations++ > 64)
			{
				break;
			}
			// The denominator floor caps each step at x/2 in size. The correction is a
			// second-order term from the log-derivative (shape - 1)/x - 1 and is added only while
			// it is under half the step.
			step = error / Math.Max(2.0 * Math.Abs(error / x), density);
			double correction = (0 - ((shape - 1.0) / x - 1.0)) * step * step / 4.0;
			double delta = step;
			if (Math.Abs(correction) < 0.5 * Math.Abs(step))
			{
				delta += correction;
			}
			if (x + delta > 0.0)
			{
				x += delta;
			}
			else
			{
				// A step that would make x non-positive is replaced by halving x.
				x /= 2.0;
			}
		}
		while (Math.Abs(step) > 1E-10 * x);
		if (Math.Abs(error) > 1E-10 * probability)
		{
			ErrorLogger.LogWarning(StringPool.Lookup(-187792100));
		}
		return scale * x;
	}

	/// <summary>
	/// Mirror of Quantile for the upper tail 1 - F(x). Probability 0 returns the fixed cap 20000,
	/// and steps are negated because the upper tail falls as x grows. At most 33 steps run and no
	/// warning is logged.
	/// </summary>
	public static double UpperQuantile(double probability, double shape, double scale)
	{
		if (probability == 1.0)
		{
			return 0.0;
		}
		if (probability == 0.0)
		{
			return 20000.0;
		}
		double x;
		if (probability < 0.05)
		{
			x = 0.0 - Math.Log(probability) + LogGamma(shape);
		}
		else if (probability > 0.95)
		{
			x = Math.Exp((LogGamma(shape) + Math.Log(1.0 - probability)) / shape);
		}
		else
		{
			double z = NormalDistribution2.NormalQuantileUpper(probability);
			x = ((!(z < -0.5 * Math.Sqrt(shape))) ? (Math.Sqrt(shape) * z + shape) : shape);
		}
		int iterations = 0;
		double error;
		double step;
		do
		{
			error = probability - (1.0 - SafeScaledCdf(x, shape, 1.0));
			double density = Density(x, shape, 1.0);
			if (error == 0.0)
			{
				break;
			}
			if (iterations++ > 32)
			{
				break;
			}
			step = (0.0 - error) / Math.Max(2.0 * Math.Abs(error / x), density);
			double correction = (0 - ((shape - 1.0) / x - 1.0)) * step * step / 4.0;
			double delta = step;
			if (Math.Abs(correction) < 0.5 * Math.Abs(step))
			{
				delta += correction;
			}
			if (x + delta > 0.0)
			{
				x += delta;
			}
			else
			{
				x /= 2.0;
			}
		}
		while (Math.Abs(step) > 1E-10 * x);
		return scale * x;
	}

	internal static double SafeDensity(double x, double shape, double scale)
	{
		if (x <= 0.0)
		{
			return 0.0;
		}
		// Shapes at or above this value go through LogGamma rather than Gamma.
		double gammaLimit = 171.624376956302;
		try
		{
			double scaled = x / scale;
			if (scaled > 1.0)
			{
				double logMax = Math.Log(double.MaxValue);
				// The power form runs only when scaled^(shape - 1) fits in a double. Example:
				// scaled 10 with shape 400 gives 2.303 × 399 ≈ 919, above ln(MaxValue) ≈ 709.8, so
				// the log form runs.
				if (Math.Log(scaled) * (shape - 1.0) < logMax && shape < gammaLimit)
				{
					return Math.Pow(scaled, shape - 1.0) * Math.Exp(0.0 - scaled) / scale / Gamma(shape);
				}
				return Math.Exp((shape - 1.0) * Math.Log(scaled) - scaled - Math.Log(scale) - LogGamma(shape));
			}
			if (shape < gammaLimit)
			{
				return Math.Pow(scaled, shape - 1.0) * Math.Exp(0.0 - scaled) / scale / Gamma(shape);
			}
			return Math.Pow(scaled, shape - 1.0) * Math.Exp(0.0 - scaled) / scale / Math.Exp(LogGamma(shape));
		}
		catch (Exception)
		{
			return 0.0;
		}
	}

	/// <summary>
	/// Unit-scale CDF; x ≤ 0 and any exception give 0.
	/// </summary>
	public static double SafeCdf(double x, double shape)
	{
		double result;
		if (x <= 0.0)
		{
			result = 0.0;
		}
		else
		{
			try
			{
				result = Cdf(shape, x / 1.0);
			}
			catch (Exception)
			{
				result = 0.0;
			}
		}
		return result;
	}

	/// <summary>
	/// Same as SafeCdf after dividing x by scale.
	/// </summary>
	public static double SafeScaledCdf(double x, double shape, double scale)
	{
		double result;
		if (x <= 0.0)
		{
			result = 0.0;
		}
		else
		{
			try
			{
				result = Cdf(shape, x / scale);
			}
			catch (Exception)
			{
				result = 0.0;
			}
		}
		return result;
	}

	/// <summary>
	/// Evaluates the continued fraction for the upper tail through three-term numerator and
	/// denominator recurrences. Convergence means two successive quotients are exactly equal; after
	/// 10000 rounds without it, the method returns 0.
	/// </summary>
	private static double ContinuedFraction(double shape, double x)
	{
		double tiny = Math.Sqrt(double.Epsilon);
		double huge = 1.0 / tiny;
		double iteration = 0.0;
		double factor = 0.0;
		double numeratorTerm = 1.0 - shape;
		double denominatorTerm = x + 2.0 - shape;
		double numerator = 0.0;
		double numeratorPrev = x + 1.0;
		double numeratorPrev2 = 1.0;
		double denominator = 1.0;
		double denominatorPrev = denominatorTerm * x;
		double denominatorPrev2 = x;
		double result = numeratorPrev / denominatorPrev;
		bool converged = false;
		double current = 0.0;
		do
		{
			iteration += 1.0;
			numeratorTerm += 1.0;
			factor = numeratorTerm * iteration;
			denominatorTerm += 2.0;
			numerator = numeratorPrev * denominatorTerm - numeratorPrev2 * factor;
			denominator = denominatorPrev * denominatorTerm - denominatorPrev2 * factor;
			if (denominator != 0.0)
			{
				current = numerator / denominator;
				converged = Math.Abs((result - current) / current) <= 0.0;
				result = current;
			}
			numeratorPrev2 = numeratorPrev;
			numeratorPrev = numerator;
			denominatorPrev2 = denominatorPrev;
			denominatorPrev = denominator;
			// Scaling all four stored terms by the same factor keeps their ratio and prevents
			// overflow.
			if (Math.Abs(numerator) > huge)
			{
				numeratorPrev2 *= tiny;
				numeratorPrev *= tiny;
				denominatorPrev2 *= tiny;
				denominatorPrev *= tiny;
			}
		}
		while (!converged && iteration < 10000.0);
		if (!converged)
		{
			return 0.0;
		}
		return result;
	}

	/// <summary>
	/// Sums x^n / (a(a+1)…(a+n)) until term/sum is no longer positive; after 10000 terms it returns
	/// 0.
	/// </summary>
	private static double Series(double shape, double x)
	{
		double denominator = shape;
		double term = 1.0 / shape;
		double sum = term;
		int count = 1;
		do
		{
			denominator += 1.0;
			term = term * x / denominator;
			sum += term;
			count++;
		}
		while (term / sum > 0.0 && count <= 10000);
		if (count > 10000)
		{
			return 0.0;
		}
		return sum;
	}

	/// <summary>
	/// Takes shape first and x second, unlike the other methods, and expects x on unit scale.
	/// </summary>
	internal static double Cdf(double shape, double x)
	{
		double prefix = Math.Exp(shape * Math.Log(x) - x - LogGamma(shape));
		if (x > shape + 1.0)
		{
			return 1.0 - prefix * ContinuedFraction(shape, x);
		}
		return prefix * Series(shape, x);
	}

	private double UpperCdf(double shape, double x)
	{
		double prefix = Math.Exp(shape * Math.Log(x) - x - LogGamma(shape));
		if (x > shape + 1.0)
		{
			return prefix * ContinuedFraction(shape, x);
		}
		return 1.0 - prefix * Series(shape, x);
	}

	/// <summary>
	/// Returns NaN for non-positive x, shape or scale. Cumulative failures give NaN, while density
	/// failures give 0 through SafeDensity.
	/// </summary>
	public static double Evaluate(double x, double shape, double scale, bool cumulative)
	{
		double result;
		if (x <= 0.0 || shape <= 0.0 || scale <= 0.0)
		{
			result = double.NaN;
		}
		else if (!cumulative)
		{
			result = SafeDensity(x, shape, scale);
		}
		else
		{
			try
			{
				result = Cdf(shape, x / scale);
			}
			catch (Exception)
			{
				result = double.NaN;
			}
		}
		return result;
	}

	/// <summary>
	/// Out-of-range arguments give NaN, but exceptions thrown by Quantile give 0.
	/// </summary>
	public static double SafeQuantile(double probability, double shape, double scale)
	{
		double result;
		if (probability < 0.0 || probability > 1.0 || shape <= 0.0 || scale <= 0.0)
		{
			result = double.NaN;
		}
		else
		{
			try
			{
				result = Quantile(probability, shape, scale);
			}
			catch (Exception)
			{
				result = 0.0;
			}
		}
		return result;
	}
}
