/*
 * Student's t helpers: a density from the gamma-function formula, a tail probability by numeric
 * integration, and a root-solved inverse. Bad input and failures yield NaN or 0 rather than
 * exceptions.
 */
using System;

internal sealed class StudentTFunctions
{
	internal static double StudentTDensity(double x, double degrees)
	{
		// For example, x=0 and degrees=1 give Γ(1)/(√π·Γ(0.5)) = 1/π ≈ 0.318.
		double coefficient = GammaDistribution.Gamma((degrees + 1.0) / 2.0) / Math.Sqrt(degrees * Math.PI) / GammaDistribution.Gamma(degrees / 2.0);
		double kernel = Math.Pow(1.0 + x * x / degrees, (0.0 - degrees - 1.0) / 2.0);
		return coefficient * kernel;
	}

	/// <summary>
	/// Requires degrees ≥ 1, tails of 1 or 2, and x ≥ 0. The area from 0 to x is taken from 0.5,
	/// then doubled for two tails. Past 5, the integral is split at 5.
	/// </summary>
	public static double StudentTProbability(double x, double degrees, int tails)
	{
		if (degrees < 1.0 || tails > 2 || tails < 1 || x < 0.0)
		{
			return double.NaN;
		}
		try
		{
			ChiSquareIntegrator integrator = new ChiSquareIntegrator(degrees);
			if (x < 5.0)
			{
				double area = integrator.bnkw(0.0, x, 1E-20);
				double tail = 0.5 - area;
				return tail * tails;
			}
			double total = integrator.bnkw(0.0, 5.0, 1E-20) + integrator.bnkw(5.0, x, 1E-20);
			total = 0.5 - total;
			return total * tails;
		}
		catch (Exception)
		{
			return double.NaN;
		}
	}

	/// <summary>
	/// Probability 0 returns 10000000 and probability 1 returns 0. An out-of-range input, a failed
	/// btat, or any exception also yields 0.
	/// </summary>
	public static double InverseBeta(double probability, double degrees)
	{
		if (degrees < 1.0 || probability < 0.0 || probability > 1.0)
		{
			return 0.0;
		}
		if (probability == 0.0)
		{
			return 10000000.0;
		}
		if (probability == 1.0)
		{
			return 0.0;
		}
		double result;
		try
		{
			GammaSolver solver = new GammaSolver(degrees, probability);
			if (solver.btat(1.0, 100, 1E-12))
			{
				double root = solver.btat();
				result = root;
			}
			else
			{
				double root = 0.0;
				result = root;
			}
		}
		catch (Exception)
		{
			result = 0.0;
		}
		return result;
	}
}
