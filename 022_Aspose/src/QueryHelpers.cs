using System.Collections.Generic;

/// <summary>
/// Implements LINQ's 'Enumerable' class functions that missing in the .NET framework.
/// </summary>
internal static class QueryHelpers
{
	/// <summary>Wraps an enumerable collection with a <see cref="DeferredSequence{T}" />.</summary>
	/// <typeparam name="T">Type of elements in collection.</typeparam>
	/// <param name="source">Wrapped collection.</param>
	/// <returns>
	/// The wrapping sequence.
	/// </returns>
	public static DeferredSequence<T> WrapEnumerable<T>(IEnumerable<T> source)
	{
		return new DeferredSequence<T>(source);
	}

	/// <summary>
	/// Generates a sequence of integral numbers.
	/// </summary>
	/// <param name="from">Start number.</param>
	/// <param name="to">End number.</param>
	/// <returns>
	/// The sequence of <c>int</c> values.
	/// </returns>
	public static DeferredSequence<int> CreateRange(int from, int to)
	{
		return new DeferredSequence<int>(new IntRange(from, to));
	}

	/// <summary>
	/// Returns the first element of a sequence, or a default value if no element is found.
	/// </summary>
	/// <typeparam name="TSource">Type of source array.</typeparam>
	/// <param name="source">Source sequence.</param>
	/// <param name="predicate">The predicate.</param>
	/// <returns>
	/// source element with type of <typeparamref name="TSource" />, or default if there is no one.
	/// </returns>
	public static TSource FirstMatch<TSource>(IEnumerable<TSource> source, Mapper<TSource, bool> predicate) where TSource : class
	{
		// Returns null when nothing matches, which is why TSource is restricted to classes.
		foreach (TSource item in source)
		{
			if (predicate(item))
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>Projects each element of a sequence into a new form.</summary>
	/// <typeparam name="TSource">Type of source array.</typeparam>
	/// <typeparam name="TResult">Type of resulting array.</typeparam>
	/// <param name="source">Source collection.</param>
	/// <param name="selector">Source function.</param>
	/// <returns>The projected elements.</returns>
	public static IEnumerable<TResult> SelectItems<TSource, TResult>(IEnumerable<TSource> source, Mapper<TSource, TResult> selector)
	{
		// Deferred: the selector runs only as results are enumerated, and again on each
		// enumeration.
		foreach (TSource item in source)
		{
			yield return selector(item);
		}
	}

	/// <summary>Filters a sequence of values based on a predicate.</summary>
	/// <typeparam name="TSource">Type of source array.</typeparam>
	/// <param name="source">Source collection.</param>
	/// <param name="predicate">Source predicate.</param>
	/// <returns>The elements that satisfy the predicate.</returns>
	public static IEnumerable<TSource> WhereItems<TSource>(IEnumerable<TSource> source, Mapper<TSource, bool> predicate) where TSource : class
	{
		// Deferred like SelectItems; the predicate runs on each enumeration.
		foreach (TSource item in source)
		{
			if (predicate(item))
			{
				yield return item;
			}
		}
	}
}
