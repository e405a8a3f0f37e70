/*
 * Computes beta-distribution values: the beta function and its log, the regularized incomplete
 * beta integral, the CDF, the survival function, the density and quantiles, plus versions rescaled
 * to an interval [lower, upper]. BetaCdf and BetaSurvival both go through ScaledIncompleteBeta.
 * That method either uses a gamma approximation for extreme shapes or evaluates ContinuedFraction
 * on whichever side of (a+1)/(a+b+2) converges faster. BetaQuantile gets a starting guess, narrows
 * it with Bisect over BetaCdf, then refines it with Halley-type steps that use BetaDensity.
 */
using System;

internal abstract class BetaFunctions
{
	public static double BetaFunction(double a, double b)
	{
		// Working in log space keeps large shapes from overflowing Gamma before the division; for
		// example a=b=1 gives exp(0+0-0)=1.
		return Math.Exp(GammaDistribution.LogGamma(a) + GammaDistribution.LogGamma(b) - GammaDistribution.LogGamma(a + b));
	}

	public static double LogBeta(double a, double b)
	{
		return GammaDistribution.LogGamma(a) + GammaDistribution.LogGamma(b) - GammaDistribution.LogGamma(a + b);
	}

	public static double RegularizedBeta(double a, double b, double x)
	{
		if (a < 0.0 || b < 0.0)
		{
			throw new ArgumentOutOfRangeException(StringPool.Lookup(-187801063), StringPool.Lookup(-187800861));
		}
		if (x < 0.0 || x > 1.0)
		{
			throw new ArgumentOutOfRangeException(StringPool.Lookup(-187800891), StringPool.Lookup(-187800882));
		}
		// front is x^a(1-x)^b/B(a,b). Forcing it to 0 at the endpoints avoids Log(0), so the final
		// return gives 0 at x=0 and 1 at x=1.
		double front = (x != 0.0 && x != 1.0) ? Math.Exp(GammaDistribution.LogGamma(a + b) - GammaDistribution.LogGamma(a) - GammaDistribution.LogGamma(b) + a * Math.Log(x) + b * Math.Log(1.0 - x)) : 0.0;
		// Uses I_x(a,b)=1-I_{1-x}(b,a) so the fraction runs where it converges quickly. For
		// example, with a=b=2 the threshold is 0.5, so x=0.7 becomes 0.3 with the shapes swapped.
		bool swapped = x >= (a + 1.0) / (a + b + 2.0);
		if (swapped)
		{
			x = 1.0 - x;
			double temp = a;
			a = b;
			b = temp;
		}
		double precision = Tolerance.Precision;
		// In the modified Lentz scheme, any d or c below tiny is replaced by tiny, so the
		// reciprocals never divide by zero.
		double tiny = double.Epsilon / precision;
		double sum = a + b;
		double aPlusOne = a + 1.0;
		double aMinusOne = a - 1.0;
		double c = 1.0;
		double d = 1.0 - sum * x / aPlusOne;
		if (Math.Abs(d) < tiny)
		{
			d = tiny;
		}
		d = 1.0 / d;
		double h = d;
		int m = 1;
		int m2 = 2;
		while (m <= 100)
		{
			// Even term m(b-m)x/((a+2m-1)(a+2m)), where m2 holds 2m.
			double numerator = (double)m * (b - (double)m) * x / ((aMinusOne + (double)m2) * (a + (double)m2));
			d = 1.0 + numerator * d;
			if (Math.Abs(d) < tiny)
			{
				d = tiny;
			}
			c = 1.0 + numerator / c;
			if (Math.Abs(c) < tiny)
			{
				c = tiny;
			}
			d = 1.0 / d;
			h *= d * c;
			// Odd term -(a+m)(a+b+m)x/((a+2m)(a+2m+1)); each pass applies one even and one odd
			// term.
			numerator = -(a + (double)m) * (sum + (double)m) * x / ((a + (double)m2) * (aPlusOne + (double)m2));
			d = 1.0 + numerator * d;
			if (Math.Abs(d) < tiny)
			{
				d = tiny;
			}
			c = 1.0 + numerator / c;
			if (Math.Abs(c) < tiny)
			{
				c = tiny;
			}
			d = 1.0 / d;
			double delta = d * c;
			h *= delta;
			if (Math.Abs(delta - 1.0) <= precision)
			{
				// Divides by the current a, which after a swap is the original b.
				return swapped ? (1.0 - front * h / a) : (front * h / a);
			}
			m++;
			m2 += 2;
		}
		// Reached when 100 passes fail to bring the last factor within precision of 1.
		throw new ArgumentException(StringPool.Lookup(-187800918), StringPool.Lookup(-187801063));
	}

	public static double BetaCdf(double x, double a, double b)
	{
		double result;
		if (x <= 0.0)
		{
			result = 0.0;
		}
		else if (x >= 1.0)
		{
			result = 1.0;
		}
		else
		{
			// Scale 1 with offset 0 yields plain I_x(a,b).
			result = ScaledIncompleteBeta(1.0, 0.0, a, b, x);
		}
		return result;
	}

	public static double BetaSurvival(double x, double a, double b)
	{
		double result;
		if (x >= 1.0)
		{
			result = 0.0;
		}
		else if (x <= 0.0)
		{
			result = 1.0;
		}
		else
		{
			// Scale -1 with offset 1 yields 1-I_x(a,b).
			result = ScaledIncompleteBeta(-1.0, 1.0, a, b, x);
		}
		return result;
	}

	/// <summary>
	/// Returns only the fraction, without the front factor. It returns NaN when a is -1 (the first
	/// denominator a+1 would be zero), when the first d is zero, or when 512 passes end without
	/// meeting the stop test.
	/// </summary>
	private static double ContinuedFraction(double a, double b, double x, double tolerance)
	{
		double floor = double.NegativeInfinity;
		double result;
		if (a == -1.0)
		{
			result = double.NaN;
		}
		else
		{
			double d = 1.0 - (a + b) * x / (a + 1.0);
			if (Math.Abs(d) < floor || d == 0.0)
			{
				result = double.NaN;
			}
			else
			{
				d = 1.0 / d;
				int maxIterations = 512;
				int iteration = 0;
				double c = 1.0;
				double h = d;
				while (iteration < maxIterations)
				{
					int m = iteration + 1;
					double numerator = (double)m * (b - (double)m) * x / ((a - 1.0 + 2.0 * (double)m) * (a + 2.0 * (double)m));
					d = 1.0 + numerator * d;
					c = 1.0 + numerator / c;
					if (Math.Abs(d) < floor || Math.Abs(c) < floor)
					{
						return double.NaN;
					}
					d = 1.0 / d;
					double delta = d * c;
					h *= delta;
					numerator = -(a + (double)m) * (a + b + (double)m) * x / ((a + 2.0 * (double)m) * (a + 2.0 * (double)m + 1.0));
					d = 1.0 + numerator * d;
					c = 1.0 + numerator / c;
					if (Math.Abs(d) < floor || Math.Abs(c) < floor)
					{
						return double.NaN;
					}
					d = 1.0 / d;
					delta = d * c;
					h *= delta;
					if (Math.Abs(delta - 1.0) < 1E-323 || h * Math.Abs(delta - 1.0) < tolerance)
					{
						break;
					}
					iteration++;
				}
				if (iteration >= maxIterations)
				{
					result = double.NaN;
				}
				else
				{
					result = h;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns scale*I_x(a,b)+offset, so one routine serves both the CDF and the survival function.
	/// </summary>
	private static double ScaledIncompleteBeta(double scale, double offset, double a, double b, double x)
	{
		if (x == 0.0)
		{
			return scale * 0.0 + offset;
		}
		if (x == 1.0)
		{
			return scale + offset;
		}
		// For a huge a and a small b above the mean, it approximates with a gamma CDF of shape b
		// at -k·ln x, where k=a+(b-1)/2.
		if (a > 100000.0 && b < 10.0 && x > a / (a + b))
		{
			double k = a + (b - 1.0) / 2.0;
			return scale * (1.0 - GammaDistribution.SafeCdf(b, -k * Math.Log(x))) + offset;
		}
		if (b > 100000.0 && a < 10.0 && x < b / (a + b))
		{
			double k = b + (a - 1.0) / 2.0;
			return scale * GammaDistribution.SafeCdf(a, -k * Math.Log(1.0 - x)) + offset;
		}
		double front = Math.Exp(-BetaFunctions.LogBeta(a, b) + a * Math.Log(x) + b * Math.Log(1.0 - x));
		if (x < (a + 1.0) / (a + b + 2.0))
		{
			// With offset 0 (the CDF case) the tolerance is 0, so only the 1E-323 test on delta or
			// the iteration cap ends the loop.
			double lowerTolerance = Math.Abs(offset / (scale * front / a)) * double.Epsilon;
			double lowerFraction = BetaFunctions.ContinuedFraction(a, b, x, lowerTolerance);
			return scale * (front * lowerFraction / a) + offset;
		}
		double upperTolerance = Math.Abs((scale + offset) / (scale * front / b)) * double.Epsilon;
		double upperFraction = BetaFunctions.ContinuedFraction(b, a, 1.0 - x, upperTolerance);
		double tail = front * upperFraction / b;
		// In the survival case (scale -1, offset 1), -1·(1-tail)+1 equals tail, so returning tail
		// directly avoids computing 1-(1-tail).
		if (scale == -offset)
		{
			return -scale * tail;
		}
		return scale * (1.0 - tail) + offset;
	}

	/// <summary>
	/// Starts from the caller's x rather than the midpoint. It moves the bracket bound toward p
	/// each pass and stops when the bracket is no wider than xTolerance or the CDF is within
	/// pTolerance.
	/// </summary>
	private static double Bisect(double x, double p, double a, double b, double xTolerance, double pTolerance)
	{
		double low = 0.0;
		double high = 1.0;
		while (Math.Abs(high - low) > xTolerance)
		{
			double cdf = BetaFunctions.BetaCdf(x, a, b);
			if (Math.Abs(cdf - p) < pTolerance)
			{
				break;
			}
			if (cdf < p)
			{
				low = x;
			}
			else if (cdf > p)
			{
				high = x;
			}
			x = 0.5 * (low + high);
		}
		return x;
	}

	private static double BetaDensity(double x, double a, double b)
	{
		if (x < 0.0 || x > 1.0)
		{
			return 0.0;
		}
		double logGammaSum = GammaDistribution.LogGamma(a + b);
		double logGammaA = GammaDistribution.LogGamma(a);
		double logGammaB = GammaDistribution.LogGamma(b);
		double density;
		if (x == 0.0 || x == 1.0)
		{
			// At exactly 0 or 1 Pow is used, because Log(0) would give -infinity; then 0^(a-1)
			// yields 0, 1 or infinity depending on a.
			density = Math.Exp(logGammaSum - logGammaA - logGammaB) * Math.Pow(x, a - 1.0) * Math.Pow(1.0 - x, b - 1.0);
		}
		else
		{
			density = Math.Exp(logGammaSum - logGammaA - logGammaB + Math.Log(x) * (a - 1.0) + Math.Log(1.0 - x) * (b - 1.0));
		}
		return density;
	}

	public static double BetaQuantile(double p, double a, double b)
	{
		if (p < 0.0 || p > 1.0)
		{
			throw new ArgumentException(StringPool.Lookup(-187800942));
		}
		if (a < 0.0)
		{
			throw new ArgumentException(StringPool.Lookup(-187800254));
		}
		if (b < 0.0)
		{
			throw new ArgumentException(StringPool.Lookup(-187800283));
		}
		if (p == 0.0)
		{
			return 0.0;
		}
		if (p == 1.0)
		{
			return 1.0;
		}
		// Handing p>0.5 to the upper tail keeps the target at most 0.5. The two methods cannot
		// loop, because BetaQuantileUpper only calls back with p≤0.5.
		if (p > 0.5)
		{
			return BetaFunctions.BetaQuantileUpper(1.0 - p, a, b);
		}
		double mean = a / (a + b);
		double x;
		if (p >= 0.1)
		{
			x = mean;
		}
		else
		{
			double logGammaSum = GammaDistribution.LogGamma(a + b);
			double logGammaA = GammaDistribution.LogGamma(a);
			double logGammaB = GammaDistribution.LogGamma(b);
			// Inverts the leading term I_x≈x^a/(a·B(a,b)), then corrects it by (1-x)^(-(b-1)/a).
			// The guess is capped at the mean.
			double logGuess = (Math.Log(a) + logGammaA + logGammaB - logGammaSum + Math.Log(p)) / a;
			if (logGuess <= 0.0)
			{
				double guess = Math.Exp(logGuess);
				x = guess * Math.Pow(1.0 - guess, -(b - 1.0) / a);
			}
			else
			{
				x = mean;
			}
			if (x > mean)
			{
				x = mean;
			}
		}
		x = BetaFunctions.Bisect(x, p, a, b, 0.01, 0.01);
		int iterations = 0;
		double step;
		do
		{
			double error = p - BetaFunctions.BetaCdf(x, a, b);
			double density = BetaFunctions.BetaDensity(x, a, b);
			if (error == 0.0)
			{
				break;
			}
			if (iterations++ > 64)
			{
				break;
			}
			// A Newton step whose denominator is floored at 2|error/x|, so |step| never exceeds
			// x/2.
			step = error / Math.Max(2.0 * Math.Abs(error / x), density);
			// Halley correction using the density's log-derivative (a-1)/x-(b-1)/(1-x).
			double correction = -((a - 1.0) / x - (b - 1.0) / (1.0 - x)) * step * step / 2.0;
			double move = step;
			if (Math.Abs(correction) < Math.Abs(step))
			{
				move += correction;
			}
			else
			{
				move *= 2.0 * Math.Abs(step / correction);
			}
			// A move that would leave (0,1) is replaced by the geometric mean of x and the mean.
			if (x + move > 0.0 && x + move < 1.0)
			{
				x += move;
			}
			else
			{
				x = Math.Sqrt(x) * Math.Sqrt(mean);
			}
		}
		while (Math.Abs(step) > 1E-10 * x);
		return x;
	}

	public static double BetaQuantileUpper(double p, double a, double b)
	{
		if (p < 0.0 || p > 1.0)
		{
			throw new ArgumentException(StringPool.Lookup(-187800260));
		}
		if (a < 0.0)
		{
			throw new ArgumentException(StringPool.Lookup(-187800254));
		}
		if (b < 0.0)
		{
			throw new ArgumentException(StringPool.Lookup(-187800283));
		}
		if (p == 0.0)
		{
			return 1.0;
		}
		if (p == 1.0)
		{
			return 0.0;
		}
		if (p > 0.5)
		{
			return BetaFunctions.BetaQuantile(1.0 - p, a, b);
		}
		// Upper quantile of (a,b) at p equals 1 minus the lower quantile of (b,a) at p.
		return 1.0 - BetaFunctions.BetaQuantile(p, b, a);
	}

	internal static double ScaledBetaDensity(double x, double a, double b, double lower, double upper)
	{
		// Calls Gamma directly rather than the log form used elsewhere in this class.
		return GammaDistribution.Gamma(a + b) / GammaDistribution.Gamma(a) / GammaDistribution.Gamma(b) * (Math.Pow(x - lower, a - 1.0) * Math.Pow(upper - x, b - 1.0) / Math.Pow(upper - lower, a + b - 1.0));
	}

	public static double StandardBetaCdf(double x, double a, double b)
	{
		return BetaFunctions.ScaledBetaCdf(x, a, b, 0.0, 1.0);
	}

	public static double ScaledBetaCdf(double x, double a, double b, double lower, double upper)
	{
		double result;
		if (x < lower || x > upper || upper <= lower)
		{
			result = 0.0;
		}
		else if (a < 0.0 || b < 0.0)
		{
			result = 0.0;
		}
		else
		{
			// Maps x onto [0,1]; for example x=3 on [2,6] becomes 0.25. Any exception from BetaCdf
			// turns into 0.
			x = (x - lower) / (upper - lower);
			double value;
			try
			{
				value = BetaFunctions.BetaCdf(x, a, b);
			}
			catch (Exception)
			{
				value = 0.0;
			}
			result = value;
		}
		return result;
	}

	public static double StandardBetaQuantile(double p, double a, double b)
	{
		return BetaFunctions.ScaledBetaQuantile(p, a, b, 0.0, 1.0);
	}

	public static double ScaledBetaQuantile(double p, double a, double b, double lower, double upper)
	{
		// Returns 0 for p≤0, non-positive shapes or an empty interval; otherwise it maps the
		// standard quantile back to [lower, upper].
		return (p > 0.0 && p <= 1.0 && a > 0.0 && b > 0.0 && lower < upper) ? (BetaFunctions.BetaQuantile(p, a, b) * (upper - lower) + lower) : 0.0;
	}
}
