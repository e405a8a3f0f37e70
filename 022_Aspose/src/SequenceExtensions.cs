/*
 * Small LINQ-style helpers over sequences: Where and Cast yield lazily, so nothing runs until the
 * result is enumerated, while Any and FirstOrDefault stop at the first element that decides the
 * answer.
 */
using System.Collections;
using System.Collections.Generic;

[InternalMarker]
internal static class SequenceExtensions
{
	#region Public Methods

	[InternalMarker]
	public static IEnumerable<T> Where<T>(IEnumerable<T> item, Mapper<T, bool> predicate)
	{
		foreach (T current in item)
		{
			if (predicate.Invoke(current))
			{
				yield return current;
			}
		}
	}

	[InternalMarker]
	public static bool Any<T>(IEnumerable<T> item, Mapper<T, bool> predicate)
	{
		foreach (T current in item)
		{
			// A null predicate makes Any true for any non-empty sequence.
			if (predicate == null || predicate.Invoke(current))
			{
				return true;
			}
		}
		return false;
	}

	[InternalMarker]
	public static IEnumerable<TResult> Cast<TResult>(IEnumerable source) where TResult : class
	{
		foreach (object current in source)
		{
			// Elements that are not TResult come out as null instead of throwing.
			yield return current as TResult;
		}
	}

	[InternalMarker]
	public static T FirstOrDefault<T>(IEnumerable<T> item)
	{
		foreach (T current in item)
		{
			return current;
		}
		return default(T);
	}
	#endregion
}
