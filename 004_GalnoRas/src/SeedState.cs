/*
 * Holds a seed byte array and counter with value equality. The constructor and GetSeed both clone
 * the array, so callers can never change the stored bytes. Equality compares the counter and the
 * byte contents, and the hash XORs both.
 */
using System;

internal sealed class SeedState
{
	private readonly byte[] _seed;
	private readonly int    _counter;

	public SeedState(byte[] seed, int counter)
	{
		if (seed == null)
		{
			throw new ArgumentNullException(nameof(seed));
		}

		_seed    = (byte[])seed.Clone();
		_counter = counter;
	}

	public byte[] GetSeed() => (byte[])_seed.Clone();

	public int GetCounter() => _counter;

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}

		if (!(obj is SeedState other))
		{
			return false;
		}

		return EqualsState(other);
	}

	protected bool EqualsState(SeedState other)
		=> _counter == other._counter && ArrayUtilities.ByteArraysEqual(_seed, other._seed);

	public override int GetHashCode() => _counter.GetHashCode() ^ ArrayUtilities.ComputeHash(_seed);
}
