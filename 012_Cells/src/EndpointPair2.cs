/*
 * Holds two origin values, two target values, a lower bound, an upper bound and a count, all fixed
 * at construction. Only the two endpoint arrays are checked. The bounds and the count are stored
 * as given.
 */
using System;

internal sealed class EndpointPair2
{
	protected readonly BigNumber2 originA;

	protected readonly BigNumber2 originB;

	protected readonly BigNumber2 targetA;

	protected readonly BigNumber2 targetB;

	protected readonly BigNumber2 minBound;

	protected readonly BigNumber2 maxBound;

	protected readonly int count;

	/// <summary>
	/// Each array must hold exactly two elements. Element 0 becomes the A value and element 1 the B
	/// value.
	/// </summary>
	public EndpointPair2(BigNumber2[] origins, BigNumber2[] targets, BigNumber2 minBound, BigNumber2 maxBound, int count)
	{
		ValidatePair(origins, StringPool.Lookup(-188069127));
		ValidatePair(targets, StringPool.Lookup(-188069184));
		originA = origins[0];
		originB = origins[1];
		targetA = targets[0];
		targetB = targets[1];
		this.minBound = minBound;
		this.maxBound = maxBound;
		this.count = count;
	}

	/// <summary>
	/// Throws ArgumentException naming the offending parameter if the array is null, is not of
	/// length 2, or holds a null element.
	/// </summary>
	private static void ValidatePair(BigNumber2[] pair, string paramName)
	{
		if (pair == null || pair.Length != 2 || pair[0] == null || pair[1] == null)
		{
			throw new ArgumentException(StringPool.Lookup(-188356915), paramName);
		}
	}

	public BigNumber2 GetOriginA()
	{
		return originA;
	}

	public BigNumber2 GetOriginB()
	{
		return originB;
	}

	public BigNumber2 GetTargetA()
	{
		return targetA;
	}

	public BigNumber2 GetTargetB()
	{
		return targetB;
	}

	public BigNumber2 GetMinBound()
	{
		return minBound;
	}

	public BigNumber2 GetMaxBound()
	{
		return maxBound;
	}

	public int GetCount()
	{
		return count;
	}
}
