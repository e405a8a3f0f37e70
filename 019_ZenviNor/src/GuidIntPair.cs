/*
 * Immutable pairing of a Guid with an integer, both set once in the constructor.
 */
using System;

internal sealed class GuidIntPair
{
	private readonly Guid guid;

	private readonly int number;

	public Guid GetGuid()
	{
		return guid;
	}

	public int GetNumber()
	{
		return number;
	}

	public GuidIntPair(Guid guid, int number)
	{
		this.guid = guid;
		this.number = number;
	}
}
