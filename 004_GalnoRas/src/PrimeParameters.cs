/*
 * Extends the random source and strength held by EntropySource with a certainty value, a
 * small-prime count and a strict flag, all set once in the constructor.
 */
using System;

internal sealed class PrimeParameters : EntropySource
{
	private readonly int certainty;

	private readonly int countSmallPrimes;

	private bool strict;

	public PrimeParameters(RandomSource2 random, int strength, int certainty, int countSmallPrimes, bool strict)
		: base(random, strength)
	{
		// Odd positive counts are rejected here; odd negative counts are caught by the next check.
		// Example: 31 fails here, 28 fails below and 30 passes.
		if (countSmallPrimes % 2 == 1)
		{
			throw new System.ArgumentException("countSmallPrimes must be a multiple of 2");
		}
		if (countSmallPrimes < 30)
		{
			throw new System.ArgumentException("countSmallPrimes must be >= 30 for security reasons");
		}
		this.certainty = certainty;
		this.countSmallPrimes = countSmallPrimes;
		this.strict = strict;
	}

	public int GetCertainty()
	{
		return certainty;
	}

	public int GetCountSmallPrimes()
	{
		return countSmallPrimes;
	}

	public bool IsStrict()
	{
		return strict;
	}
}
