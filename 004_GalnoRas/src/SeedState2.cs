/*
 * Holds a private copy of a seed byte array together with an integer, and compares and hashes
 * instances by both values. The constructor and CopySeed each clone the array, so no caller ever
 * shares the stored seed.
 */
using System;

internal sealed class SeedState2
{
	private readonly byte[] seed;

	private readonly int length;

	public SeedState2(byte[] seed, int length)
	{
		if (seed == null)
		{
			throw new ArgumentNullException("seed");
		}
		this.seed = (byte[])seed.Clone();
		// The integer is stored as given. It is not checked against the size of the seed.
		this.length = length;
	}

	public byte[] CopySeed()
	{
		return (byte[])seed.Clone();
	}

	public int GetIndex()
	{
		return length;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		SeedState2 other = obj as SeedState2;
		if (other == null)
		{
			return false;
		}
		return IsSameSeed(other);
	}

	/// <summary>
	/// The integer is compared first, and the seed bytes are compared through ArrayUtilities only
	/// when the integers match.
	/// </summary>
	protected bool IsSameSeed(SeedState2 o)
	{
		if (length != o.length)
		{
			return false;
		}
		return ArrayUtilities.ByteArraysEqual(this.seed, o.seed);
	}

	public override int GetHashCode()
	{
		return length.GetHashCode() ^ ArrayUtilities.ComputeHash(seed);
	}
}
