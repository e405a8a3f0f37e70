/*
 * Wraps an existing sequence, or an IntRange2 built from two bounds, in a FluentSequence.
 */
using System.Collections.Generic;

[Api]
internal static class SequenceFactory
{
	[Api]
	public static FluentSequence<T> WrapSequence<T>(IEnumerable<T> enumResult)
	{
		return new FluentSequence<T>(enumResult);
	}

	public static FluentSequence<int> CreateRange(int from, int to)
	{
		return new FluentSequence<int>(new IntRange2(from, to));
	}
}
