/*
 * Holds two KeyedAlgorithm keys as one CipherParameters value and returns them through two
 * getters.
 */
using System;

internal sealed class DualKeyCipher : CipherParameters
{
	private readonly KeyedAlgorithm firstKey;

	private readonly KeyedAlgorithm secondKey;

	public DualKeyCipher(KeyedAlgorithm first, KeyedAlgorithm second)
	{
		if (first == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188370450));
		}
		if (second == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188370445));
		}
		// Construction fails unless both keys are non-null and their auec() results are equal.
		if (!first.auec().Equals(second.auec()))
		{
			throw new ArgumentException(StringPool.Lookup(-188367431));
		}
		this.firstKey = first;
		this.secondKey = second;
	}

	public KeyedAlgorithm GetFirstKey()
	{
		return this.firstKey;
	}

	public KeyedAlgorithm GetSecondKey()
	{
		return this.secondKey;
	}
}
