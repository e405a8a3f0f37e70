/*
 * Provides spreadsheet-style statistics: rank lookups on sorted arrays, F, beta, chi-square,
 * binomial, hypergeometric, gamma and Weibull functions, and one- and two-sample tests. Most
 * public methods check argument ranges first and return ErrorValue.NumberInvalid when a check
 * fails. They wrap helper-class numerics in try/catch so that an exception becomes a returned
 * value instead of propagating. Results are wrapped as NumberValue cells. The two-sample tests are
 * built on the private mean and variance helpers, which use running updates instead of plain sums.
 */
using System;

internal sealed class StatisticalDistributions
{
	/// <summary>
	/// Gives the rank of value among the first N entries, which must be sorted ascending, as a
	/// fraction of N-1. Callers need value to lie between the first and last entries, because
	/// otherwise the interpolation index becomes -1 or N-1.
	/// </summary>
	internal static double PercentileRank(double[] xvalues, int N, double value)
	{
		int index = Array.BinarySearch(xvalues, 0, N, value);
		if (index < 0)
		{
			// On a miss, BinarySearch returns the complement of the insertion point, so -index-2
			// is the largest entry below value. For example, with {1,2,4} and value 3 the index is
			// 1, and the result is (1 + (3-2)/(4-2))/2 = 0.75.
			index = -index - 2;
			return (index + (value - xvalues[index]) / (xvalues[index + 1] - xvalues[index])) / (double)(N - 1);
		}
		// BinarySearch can land on any of several equal entries, so the loop walks back to the
		// first one; {1,2,2,2,5} with value 2 gives index 1 and a result of 0.25.
		if (index > 0 && xvalues[index - 1] == value)
		{
			index--;
			while (index > 0 && xvalues[index - 1] == value)
			{
				index--;
			}
		}
		return (double)index / (double)(N - 1);
	}

	/// <summary>
	/// Uses the same search as PercentileRank, but adds one to the rank and divides by N+1, so
	/// in-range results stay strictly between 0 and 1; {1,2,4} with value 2 gives 2/4 = 0.5.
	/// </summary>
	internal static double MidRank(double[] xvalues, int N, double value)
	{
		int index = Array.BinarySearch(xvalues, 0, N, value);
		if (index < 0)
		{
			index = -index - 2;
			return (index + 1.0 + (value - xvalues[index]) / (xvalues[index + 1] - xvalues[index])) / (double)(N + 1);
		}
		if (index > 0 && xvalues[index - 1] == value)
		{
			index--;
			while (index > 0 && xvalues[index - 1] == value)
			{
				index--;
			}
		}
		return (double)(index + 1) / (double)(N + 1);
	}

	/// <summary>
	/// Reads a fractional position: 2.25 gives 0.75*x[2] + 0.25*x[3]. A whole number returns that
	/// entry alone, so the last index can be passed without reading past the end.
	/// </summary>
	internal static double Interpolate(double[] xvalues, double value)
	{
		int index = (int)value;
		double fraction = value - (double)index;
		if (fraction == 0.0)
		{
			return xvalues[index];
		}
		return (1.0 - fraction) * xvalues[index] + fraction * xvalues[index + 1];
	}

	/// <summary>
	/// Maps x to df2/(df2+df1*x) and evaluates the beta function with shapes df2/2 and df1/2 on
	/// [0,1]. In the cumulative case this is the upper-tail probability, which is why x = 0 returns
	/// 1. Both degrees of freedom must lie in [1, 1e10).
	/// </summary>
	public static Cell2 FDistribution(double x, double degreesFreedom1, double degreesFreedom2, bool cumulative)
	{
		if (x < 0.0 || degreesFreedom1 < 1.0 || degreesFreedom2 < 1.0 || degreesFreedom1 >= 10000000000.0 || degreesFreedom2 >= 10000000000.0)
		{
			return ErrorValue.NumberInvalid;
		}
		if (x == 0.0)
		{
			return new NumberValue(1.0);
		}
		try
		{
			return BoundedBeta(degreesFreedom2 / (degreesFreedom2 + degreesFreedom1 * x), degreesFreedom2 / 2.0, degreesFreedom1 / 2.0, 0.0, 1.0, cumulative);
		}
		catch (Exception)
		{
		}
		return ErrorValue.NumberInvalid;
	}

	/// <summary>
	/// x must lie in [lower, upper] with lower &lt; upper, and both shapes must be positive. The
	/// cumulative branch rescales x to [0,1] before calling BetaCdf, while the density branch
	/// passes the raw x and the bounds. A NaN or infinite result becomes the error value.
	/// </summary>
	public static Cell2 BoundedBeta(double x, double alpha, double beta, double lower, double upper, bool cumulative)
	{
		if (x < lower || x > upper || upper <= lower || alpha <= 0.0 || beta <= 0.0)
		{
			return ErrorValue.NumberInvalid;
		}
		double result;
		if (cumulative)
		{
			x = (x - lower) / (upper - lower);
			result = BetaFunctions.BetaCdf(x, alpha, beta);
		}
		else
		{
			result = BetaFunctions.ScaledBetaDensity(x, alpha, beta, lower, upper);
		}
		if (double.IsNaN(result) || double.IsInfinity(result))
		{
			return ErrorValue.NumberInvalid;
		}
		return new NumberValue(result);
	}

	/// <summary>
	/// Takes the beta quantile on [0,1] and maps it linearly onto [lower, upper]; probability must
	/// lie in (0,1].
	/// </summary>
	public static Cell2 BoundedBetaQuantile(double probability, double alpha, double beta, double lower, double upper)
	{
		if (probability <= 0.0 || probability > 1.0 || alpha <= 0.0 || beta <= 0.0 || upper <= lower)
		{
			return ErrorValue.NumberInvalid;
		}
		return new NumberValue(BetaFunctions.BetaQuantile(probability, alpha, beta) * (upper - lower) + lower);
	}

	public static Cell2 GuardedValue(double first, double second, double third)
	{
		bool failed = true;
		// The out parameter overwrites the initial true, so only the evaluator's own failure
		// report decides the result.
		double result = GuardedEvaluator.brtn(first, second, third, out failed);
		if (failed)
		{
			return ErrorValue.NumberInvalid;
		}
		return new NumberValue(result);
	}

	public static Cell2 InverseDistribution(double probability, double degreesFreedom)
	{
		if (probability <= 0.0 || probability > 1.0 || degreesFreedom > 10000000000.0 || degreesFreedom < 1.0)
		{
			return ErrorValue.NumberInvalid;
		}
		try
		{
			RatioEvaluator evaluator = new RatioEvaluator(degreesFreedom);
			// Only a true return lets the evaluator's stored result through; false or any
			// exception gives the error value.
			if (evaluator.btat(0.0, probability, 0.5 * degreesFreedom, degreesFreedom))
			{
				return new NumberValue(evaluator.btat());
			}
		}
		catch (Exception)
		{
		}
		return ErrorValue.NumberInvalid;
	}

	/// <summary>
	/// Returns (0.5 minus the integral from 0 to x) multiplied by tails, which must be 1 or 2. x
	/// must be non-negative, which is why TwoSampleTTest passes an absolute value.
	/// </summary>
	public static Cell2 TailProbability(double x, double degreesFreedom, int tails)
	{
		if (x < 0.0 || degreesFreedom < 1.0 || tails > 2 || tails < 1)
		{
			return ErrorValue.NumberInvalid;
		}
		try
		{
			ChiSquareIntegrator integrator = new ChiSquareIntegrator(degreesFreedom);
			double area;
			// For x of 5 or more, the integral is split at 5 into two pieces, each computed to a
			// tolerance of 1e-20.
			if (x < 5.0)
			{
				area = integrator.bnkw(0.0, x, 1E-20);
			}
			else
			{
				area = integrator.bnkw(0.0, 5.0, 1E-20) + integrator.bnkw(5.0, x, 1E-20);
			}
			return new NumberValue((0.5 - area) * (double)tails);
		}
		catch (Exception)
		{
		}
		return ErrorValue.NumberInvalid;
	}

	public static Cell2 BoundedInverse(double probability, double degreesFreedom)
	{
		if (degreesFreedom < 1.0 || probability < 0.0 || probability > 1.0)
		{
			return ErrorValue.NumberInvalid;
		}
		// The endpoints are handled directly (0 gives 1e7, 1 gives 0), so the solver only sees
		// probabilities strictly between them.
		if (probability == 0.0)
		{
			return new NumberValue(1.0E+07);
		}
		if (probability == 1.0)
		{
			return new NumberValue(0.0);
		}
		try
		{
			GammaSolver solver = new GammaSolver(degreesFreedom, probability);
			if (solver.btat(1.0, 100, 1E-12))
			{
				return new NumberValue(solver.btat());
			}
		}
		catch (Exception)
		{
		}
		return ErrorValue.NumberInvalid;
	}

	public static Cell2 UpperTail(double x, double degreesFreedom)
	{
		if (x < 0.0 || degreesFreedom < 1.0 || degreesFreedom > 10000000000.0)
		{
			return ErrorValue.NumberInvalid;
		}
		try
		{
			// global:: is needed because this class's own GammaDistribution method hides the type
			// name. The result is the complement of ChiSquareCdf's cumulative branch.
			return new NumberValue(1.0 - global::GammaDistribution.RegularizedGammaP(degreesFreedom * 0.5, x * 0.5));
		}
		catch (Exception)
		{
			return ErrorValue.NumberInvalid;
		}
	}

	public static Cell2 ChiSquareCdf(double x, double degreesFreedom, bool cumulative)
	{
		if (x < 0.0 || degreesFreedom < 1.0 || degreesFreedom > 10000000000.0)
		{
			return ErrorValue.NumberInvalid;
		}
		try
		{
			// The density is the gamma density with shape df/2 and scale 2.
			if (!cumulative)
			{
				return new NumberValue(global::GammaDistribution.SafeDensity(x, degreesFreedom * 0.5, 2.0));
			}
			return new NumberValue(global::GammaDistribution.RegularizedGammaP(degreesFreedom * 0.5, x * 0.5));
		}
		catch (Exception)
		{
			return ErrorValue.NumberInvalid;
		}
	}

	/// <summary>
	/// Adds ayxz(trials, i)·p^i·(1-p)^(trials-i) for i counting up, and stops at the first i where
	/// the running sum reaches alpha.
	/// </summary>
	internal static Cell2 BinomialQuantile(int trials, double probability, double alpha)
	{
		if (trials < 0 || probability < 0.0 || probability > 1.0 || alpha < 0.0 || alpha > 1.0)
		{
			return ErrorValue.NumberInvalid;
		}
		int i;
		double sum = 0.0;
		for (i = 0; i <= trials; i++)
		{
			sum += BinomialCoefficients.ayxz(trials, i) * Math.Pow(probability, (double)i) * Math.Pow(1.0 - probability, (double)(trials - i));
			if (sum >= alpha)
			{
				break;
			}
		}
		// If the sum never reaches alpha, the loop leaves i at trials+1, which is clamped back to
		// trials.
		i = ((i > trials) ? trials : i);
		return new NumberValue(i);
	}

	public static Cell2 BinomialProbability(int successes, int trials, double probability, bool cumulative)
	{
		if (successes < 0 || successes > trials || probability < 0.0 || probability > 1.0)
		{
			return ErrorValue.NumberInvalid;
		}
		double sum = 0.0;
		int i;
		try
		{
			// The cumulative branch adds the same term for every i from successes down to 0. The
			// other branch takes only the term at successes.
			if (cumulative)
			{
				for (i = successes; i >= 0; i--)
				{
					sum += BinomialCoefficients.ayxz(trials, i) * Math.Pow(probability, (double)i) * Math.Pow(1.0 - probability, (double)(trials - i));
				}
			}
			else
			{
				sum = BinomialCoefficients.ayxz(trials, successes) * Math.Pow(probability, (double)successes) * Math.Pow(1.0 - probability, (double)(trials - successes));
			}
			return new NumberValue(sum);
		}
		catch (Exception)
		{
		}
		return ErrorValue.NumberInvalid;
	}

	public static Cell2 GammaCdf(double probability, double alpha, double beta)
	{
		if (probability < 0.0 || probability > 1.0 || alpha <= 0.0 || beta <= 0.0)
		{
			return ErrorValue.NumberInvalid;
		}
		try
		{
			// The quantile for the probability is returned; an exception here yields 0 instead of
			// the error value.
			return new NumberValue(global::GammaDistribution.Quantile(probability, alpha, beta));
		}
		catch (Exception)
		{
		}
		return new NumberValue(0.0);
	}

	internal static Cell2 HypergeometricProbability(double sampleSuccesses, double sampleSize, double populationSuccesses, double populationSize)
	{
		if (sampleSuccesses < 0.0 || sampleSuccesses > Math.Min(sampleSize, populationSuccesses) || sampleSize < 0.0 || sampleSize > populationSize || populationSuccesses < 0.0 || populationSuccesses > populationSize || populationSize < 0.0)
		{
			return ErrorValue.NumberInvalid;
		}
		// The range checks run on the raw inputs, and flooring happens only afterwards.
		sampleSuccesses = Math.Floor(sampleSuccesses);
		sampleSize = Math.Floor(sampleSize);
		populationSuccesses = Math.Floor(populationSuccesses);
		populationSize = Math.Floor(populationSize);
		// Computes C(K,k)·C(N-K,n-k)/C(N,n) using Combinations. For example, k=1, n=2, K=2 and N=4
		// give 2·2/6 ≈ 0.667.
		return new NumberValue(Combinations(populationSuccesses, sampleSuccesses) * Combinations(populationSize - populationSuccesses, sampleSize - sampleSuccesses) / Combinations(populationSize, sampleSize));
	}

	internal static double WeibullDistribution(double x, double alpha, double beta, bool cumulative)
	{
		// There are no argument checks. power becomes exp(-(x/beta)^alpha), which gives 1 - power
		// for the CDF and alpha/beta^alpha · x^(alpha-1) · power for the density. At x = beta the
		// CDF is 1 - e^-1 ≈ 0.632.
		double power = Math.Pow(x / beta, alpha);
		power = Math.Exp(0.0 - power);
		if (cumulative)
		{
			return 1.0 - power;
		}
		return alpha / Math.Pow(beta, alpha) * Math.Pow(x, alpha - 1.0) * power;
	}

	public static Cell2 GammaDistribution(double x, double alpha, double beta, bool cumulative)
	{
		if (x < 0.0 || alpha <= 0.0 || beta <= 0.0)
		{
			return ErrorValue.NumberInvalid;
		}
		if (!cumulative)
		{
			return new NumberValue(global::GammaDistribution.SafeDensity(x, alpha, beta));
		}
		// After the range check only x = 0 reaches this point; it returns NumberValue.axds without
		// calling Cdf.
		if (x <= 0.0)
		{
			return NumberValue.axds;
		}
		try
		{
			return new NumberValue(global::GammaDistribution.Cdf(alpha, x / beta));
		}
		catch (Exception)
		{
		}
		return ErrorValue.NumberInvalid;
	}

	internal static double OneSampleTPValue(double[] values, int start, int end, double mean, double sigma)
	{
		// Standardizes the mean of values[start..end) against mean using the given sigma, and
		// returns 1 minus NormalDistribution.axye of that score.
		double x = (Mean(values, start, end, 1) - mean) / (sigma / Math.Sqrt(end - start));
		return 1.0 - NormalDistribution.axye(x);
	}

	internal static double OneSampleZPValue(double[] values, int start, int end, double mean)
	{
		double sampleMean = Mean(values, start, end, 1);
		// The variance is taken over the first end values from index 0, while the mean and the
		// count use start..end.
		double variance = SampleVariance(values, 1, end);
		double x = (sampleMean - mean) / Math.Sqrt(variance / (double)(end - start));
		return 1.0 - NormalDistribution.axye(x);
	}

	internal static Cell2 TwoSampleTTest(double[] sample1, double[] sample2, int tails, int type)
	{
		double degreesFreedom = 0.0;
		double statistic;
		// Type 1 is paired with n-1 degrees of freedom, type 2 is pooled with n1+n2-2, and any
		// other type uses Welch's statistic and degrees of freedom.
		if (type == 1)
		{
			statistic = PairedTStatistic(sample1, sample2);
			degreesFreedom = (double)sample1.Length - 1.0;
		}
		else if (type == 2)
		{
			statistic = PooledTStatistic(sample1, sample2);
			degreesFreedom = (double)(sample1.Length + sample2.Length) - 2.0;
		}
		else
		{
			double variance1 = SampleVariance(sample1, 1, sample1.Length);
			double variance2 = SampleVariance(sample2, 1, sample2.Length);
			double mean1 = Mean(sample1, 0, sample1.Length, 1);
			double mean2 = Mean(sample2, 0, sample2.Length, 1);
			statistic = WelchStatistic(mean1, mean2, variance1, variance2, sample1.Length, sample2.Length);
			degreesFreedom = WelchDegreesOfFreedom(variance1, sample1.Length, variance2, sample2.Length);
		}
		// The statistic must be non-negative for TailProbability, so its absolute value is
		// passed.
		return TailProbability(Math.Abs(statistic), degreesFreedom, tails);
	}

	/// <summary>
	/// Divides the summed differences by n times the standard error, computed as sqrt((n·Σd² -
	/// (Σd)²)/(n²(n-1))). sample2 must be at least as long as sample1. Differences of 1 and 3 give
	/// a sum of 4, squares summing to 10, a standard error of 1, and a result of 2.
	/// </summary>
	private static double PairedTStatistic(double[] sample1, double[] sample2)
	{
		int count = sample1.Length;
		double sum = 0.0;
		double sumOfSquares = 0.0;
		double difference = 0.0;
		for (int i = 0; i < count; i++)
		{
			difference = sample1[i] - sample2[i];
			sum += difference;
			sumOfSquares += difference * difference;
		}
		return Math.Abs(sum / ((double)count * Math.Sqrt(((double)count * sumOfSquares - sum * sum) / ((double)count * (double)count * (double)(count - 1)))));
	}

	internal static double PooledTStatistic(double[] sample1, double[] sample2)
	{
		double mean1 = Mean(sample1, 0, sample1.Length, 1);
		double mean2 = Mean(sample2, 0, sample2.Length, 1);
		double pooled = PooledVariance(sample1, 1, sample1.Length, sample2, 1, sample2.Length);
		// The sign of the difference is kept here; TwoSampleTTest takes the absolute value.
		return (mean1 - mean2) / Math.Sqrt(pooled * (1.0 / (double)sample1.Length + 1.0 / (double)sample2.Length));
	}

	internal static double WelchStatistic(double mean1, double mean2, double variance1, double variance2, int count1, int count2)
	{
		return (mean1 - mean2) / Math.Sqrt(variance1 / (double)count1 + variance2 / (double)count2);
	}

	private static double WelchDegreesOfFreedom(double variance1, int count1, double variance2, int count2)
	{
		// Computes (a+b)²/(a²/(n1-1)+b²/(n2-1)) with a = v1/n1 and b = v2/n2. Unit variances with
		// two values each give a = b = 0.5 and 1/0.5 = 2.
		return (variance1 / (double)count1 + variance2 / (double)count2) * (variance1 / (double)count1 + variance2 / (double)count2) / (variance1 / (double)count1 * (variance1 / (double)count1) / (double)(count1 - 1) + variance2 / (double)count2 * (variance2 / (double)count2) / (double)(count2 - 1));
	}

	internal static double PooledVariance(double[] sample1, int stride1, int count1, double[] sample2, int stride2, int count2)
	{
		double variance1 = SampleVariance(sample1, stride1, count1);
		double variance2 = SampleVariance(sample2, stride2, count2);
		// Each sample variance is weighted by its n-1, and the total is divided by n1+n2-2.
		return ((double)(count1 - 1) * variance1 + (double)(count2 - 1) * variance2) / (double)(count1 + count2 - 2);
	}

	/// <summary>
	/// Keeps a running mean over i from start to end-1, reading values[i*stride], so the stride
	/// multiplies the absolute index. Updating by (x - mean)/k avoids a large intermediate sum; 2,
	/// 4, 9 give 2, then 3, then 5.
	/// </summary>
	private static double Mean(double[] values, int start, int end, int stride)
	{
		double mean = 0.0;
		for (int i = start; i < end; i++)
		{
			mean += (values[i * stride] - mean) / (double)(i - start + 1);
		}
		return mean;
	}

	private static double SampleVariance(double[] values, int stride, int count)
	{
		double mean = Mean(values, 0, count, stride);
		return UnbiasedVariance(values, stride, count, mean);
	}

	private static double UnbiasedVariance(double[] values, int stride, int count, double mean)
	{
		// Rescales the population variance by count/(count-1).
		return PopulationVariance(values, stride, count, mean) * ((double)count / (double)(count - 1));
	}

	/// <summary>
	/// Keeps a running average of squared deviations; deviations 1, -1 and 2 step through 1, 1, 2.
	/// </summary>
	private static double PopulationVariance(double[] values, int stride, int count, double mean)
	{
		double variance = 0.0;
		for (int i = 0; i < count; i++)
		{
			double deviation = values[i * stride] - mean;
			variance += (deviation * deviation - variance) / (double)(i + 1);
		}
		return variance;
	}

	private static double Combinations(double n, double k)
	{
		// Divides n·(n-1)…(n-k+1) by k!; (5,2) gives 20/2 = 10.
		return FallingFactorial(n, k) / FallingFactorial(k, k);
	}

	internal static double FallingFactorial(double n, double k)
	{
		double product = 1.0;
		n = Math.Floor(n);
		k = Math.Floor(k);
		// Multiplies the floored factors from n down, one for each unit of k; k = 0 skips the loop
		// and yields 1.
		for (double factor = n; factor > n - k; factor -= 1.0)
		{
			product *= factor;
		}
		return product;
	}
}
