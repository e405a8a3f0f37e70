/*
 * Holds a random source together with a strength level; the constructor rejects a null source and
 * any strength below one, and neither value can change afterwards.
 */
using System;

internal class EntropySource
{
	private RandomSource2 random;

	private int strength;

	public EntropySource(RandomSource2 random, int strength)
	{
		if (random == null)
			throw new ArgumentNullException("random");
		if (strength < 1)
			throw new ArgumentException("strength must be a positive value", "strength");
		this.random = random;
		this.strength = strength;
	}

	public RandomSource2 Random()
	{
		return random;
	}

	public int Strength()
	{
		return strength;
	}
}
