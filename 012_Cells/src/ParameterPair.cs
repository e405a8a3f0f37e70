/*
 * Holds two KeyedAlgorithm parameters. The constructor throws unless both are non-null and their
 * auec() results are Equal, and the getters return them unchanged.
 */
using System;

internal sealed class ParameterPair : CipherParameters
{
	private readonly KeyedAlgorithm first;

	private readonly KeyedAlgorithm second;

	public ParameterPair(KeyedAlgorithm first, KeyedAlgorithm second)
	{
		if (first == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188367453));
		}
		if (second == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188367436));
		}
		if (!first.auec().Equals(second.auec()))
		{
			throw new ArgumentException(StringPool.Lookup(-188367431));
		}
		this.first = first;
		this.second = second;
	}

	public KeyedAlgorithm GetFirstParameters()
	{
		return first;
	}

	public KeyedAlgorithm GetSecondParameters()
	{
		return second;
	}
}
