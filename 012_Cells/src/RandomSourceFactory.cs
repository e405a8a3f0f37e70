/*
 * Hands out RandomSource instances that each hold the factory's random number generator, its
 * returnProcessedData flag and a per-call target count.
 */
using System;
using System.Security.Cryptography;

internal sealed class RandomSourceFactory : BufferFactory
{
	private readonly RandomNumberGenerator random;

	private readonly bool returnProcessedData;

	public RandomSourceFactory(RandomNumberGenerator random, bool returnProcessedData)
	{
		// A null generator is rejected here, so each created source receives a non-null one.
		if (random == null)
		{
			throw new ArgumentNullException("random");
		}
		this.random = random;
		this.returnProcessedData = returnProcessedData;
	}

	public EntropyOptions CreateSource(int targetCount)
	{
		// Every source shares the same generator and flag, differing only in targetCount.
		return new RandomSource(random, returnProcessedData, targetCount);
	}

	private sealed class RandomSource : EntropyOptions
	{
		private readonly RandomNumberGenerator generator;

		private readonly bool returnProcessedData;

		private readonly int targetCount;

		internal RandomSource(RandomNumberGenerator generator, bool returnProcessedData, int targetCount)
		{
			this.generator = generator;
			this.returnProcessedData = returnProcessedData;
			this.targetCount = targetCount;
		}
	}
}
