/*
 * Provides LINQ-like helpers as static methods built on plain loops. Every sequence-returning
 * method builds its result at once into a new List or array, except when Cast passes its argument
 * through. The source is therefore read when the method is called, and later changes to it are not
 * seen. On a null source, Count returns 0, while First, Sum, Cast and ParallelFor throw
 * ArgumentNullException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class EnumerableExtensions
{
	public static int Count(IEnumerable source)
	{
		int num = 0;
		if (source == null)
		{
			return num;
		}
		// Walks the whole sequence with the non-generic enumerator, so the cost is linear in the
		// item count even for collections that know their size.
		IEnumerator enumerator = source.GetEnumerator();
		while (enumerator.MoveNext())
		{
			num++;
		}
		return num;
	}

	public static TSource First<TSource>(IEnumerable<TSource> source)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522793742));
		}
		// Lists are read by index without enumerating; an empty list or sequence yields
		// default(TSource) rather than an exception.
		if (source is IList<TSource> list)
		{
			if (list.Count > 0)
			{
				return list[0];
			}
		}
		else
		{
			using IEnumerator<TSource> enumerator = source.GetEnumerator();
			if (enumerator.MoveNext())
			{
				return enumerator.Current;
			}
		}
		return default(TSource);
	}

	/// <summary>
	/// Items of both sequences are copied in order, each distinct item once.
	/// </summary>
	public static IEnumerable<T> Union<T>(IEnumerable<T> first, IEnumerable<T> second)
	{
		// Membership is checked with List.IndexOf, a linear scan using default equality, so the
		// work grows with the square of the result size.
		List<T> list = new List<T>();
		foreach (T item in first)
		{
			if (list.IndexOf(item) == -1)
			{
				list.Add(item);
			}
		}
		foreach (T item in second)
		{
			if (list.IndexOf(item) == -1)
			{
				list.Add(item);
			}
		}
		return list;
	}

	public static bool Any<T>(IEnumerable<T> container, Predicate3<T> match)
	{
		// Stops at the first match; an empty sequence returns false.
		foreach (T item in container)
		{
			if (match(item))
			{
				return true;
			}
		}
		return false;
	}

	public static List<T> ToList<T>(IEnumerable<T> items)
	{
		List<T> list = new List<T>();
		foreach (T item in items)
		{
			list.Add(item);
		}
		return list;
	}

	public static T[] ToArray<T>(IEnumerable<T> items)
	{
		// The sequence is enumerated twice: first by Count to size the array, then to fill it.
		T[] array = new T[Count(items)];
		int num = 0;
		foreach (T item in items)
		{
			array[num++] = item;
		}
		return array;
	}

	/// <summary>
	/// Queues one pool item per index and blocks until all finish; an empty range returns at once.
	/// The first exception thrown by body is rethrown after all items finish.
	/// </summary>
	public static void ParallelFor(int fromInclusive, int toExclusive, Callback2<int> body)
	{
		if (body == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522793971));
		}
		List<System.Threading.ManualResetEvent> list = new List<System.Threading.ManualResetEvent>();
		Exception failure = null;
		for (int i = fromInclusive; i < toExclusive; i++)
		{
			int index = i;
			System.Threading.ManualResetEvent mre = new System.Threading.ManualResetEvent(false);
			System.Threading.ThreadPool.QueueUserWorkItem(delegate(object state)
			{
				try
				{
					body((int)state);
				}
				catch (Exception ex)
				{
					// CompareExchange stores the exception only while failure is still null, so
					// later exceptions from other items are dropped.
					System.Threading.Interlocked.CompareExchange(ref failure, ex, null);
				}
				finally
				{
					mre.Set();
				}
			}, index);
			list.Add(mre);
		}
		// Every event is waited on before the failure check, so no work item is still running when
		// this method returns or throws; each event is closed once signalled.
		foreach (System.Threading.ManualResetEvent item in list)
		{
			item.WaitOne();
			item.Close();
		}
		if (failure != null)
		{
			// Throwing the captured exception with throw resets its stack trace to this point.
			throw failure;
		}
	}

	public static void ForEach<T>(IEnumerable<T> items, Callback2<T> action)
	{
		foreach (T item in items)
		{
			// A null action is allowed: the items are still enumerated, but nothing is called.
			if (action != null)
			{
				action(item);
			}
		}
	}

	public static IEnumerable<TResult> Select<TResult, TInit>(IEnumerable<TInit> items, Converter2<TResult, TInit> selector)
	{
		List<TResult> list = new List<TResult>();
		foreach (TInit item in items)
		{
			list.Add(selector(item));
		}
		return list;
	}

	public static int Sum<T>(IEnumerable<T> inputs, Selector3<int, T> blockExtractor)
	{
		if (inputs == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522793956));
		}
		if (blockExtractor == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522793961));
		}
		int num = 0;
		foreach (T input in inputs)
		{
			// checked makes an int overflow throw OverflowException; the long overload does the
			// same, while the double overload adds unchecked.
			num = checked(num + blockExtractor(input));
		}
		return num;
	}

	public static long Sum<T>(IEnumerable<T> inputs, Selector3<long, T> blockExtractor)
	{
		if (inputs == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522793938));
		}
		if (blockExtractor == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522793927));
		}
		long num = 0L;
		foreach (T input in inputs)
		{
			num = checked(num + blockExtractor(input));
		}
		return num;
	}

	public static double Sum<T>(IEnumerable<T> inputs, Selector3<double, T> blockExtractor)
	{
		if (inputs == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522793928));
		}
		if (blockExtractor == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522793917));
		}
		double num = 0.0;
		foreach (T input in inputs)
		{
			num += blockExtractor(input);
		}
		return num;
	}

	public static IEnumerable<TResult> Cast<TResult>(IEnumerable items)
	{
		if (items == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522793894));
		}
		// A source that is already IEnumerable<TResult> is returned as is, without copying;
		// otherwise each item is cast, and a mismatch throws InvalidCastException.
		if (items is IEnumerable<TResult> result)
		{
			return result;
		}
		List<TResult> list = new List<TResult>();
		foreach (object item in items)
		{
			list.Add((TResult)item);
		}
		return list;
	}

	public static IEnumerable<T> Skip<T>(IEnumerable<T> items, int count)
	{
		int num = 0;
		List<T> list = new List<T>();
		foreach (T item in items)
		{
			// A count of zero or less keeps every item.
			if (num >= count)
			{
				list.Add(item);
			}
			num++;
		}
		return list;
	}

	/// <summary>
	/// Items are taken from index offset up to count items; a count of zero takes none.
	/// </summary>
	public static IEnumerable<T> SkipTake<T>(IEnumerable<T> items, int count, int offset)
	{
		int num = 0;
		List<T> list = new List<T>();
		if (count == 0)
		{
			return list;
		}
		foreach (T item in items)
		{
			if (num >= offset)
			{
				list.Add(item);
			}
			// The size check follows the add, so a negative count never matches and every item
			// from offset on is taken.
			if (list.Count == count)
			{
				break;
			}
			num++;
		}
		return list;
	}

	public static IEnumerable<int> Range(int start, int count)
	{
		// A count below 1 or a negative start ends in an exception; for example, Range(3, 4)
		// yields 3, 4, 5, 6.
		int[] array = new int[count];
		if (count < 1)
		{
			throw new ArgumentException(StringTable.GetString(1522781388));
		}
		if (start < 0)
		{
			throw new ArgumentException(StringTable.GetString(1522781352));
		}
		for (int i = 0; i < count; i++)
		{
			array[i] = start + i;
		}
		return array;
	}

	public static IEnumerable<int> Range(int start, int count, int step)
	{
		// Each value is start + i * step; Range(2, 3, 5) yields 2, 7, 12, and a negative step can
		// produce values below zero.
		int[] array = new int[count];
		if (count < 1)
		{
			throw new ArgumentException(StringTable.GetString(1522781388));
		}
		if (start < 0)
		{
			throw new ArgumentException(StringTable.GetString(1522781352));
		}
		for (int i = 0; i < count; i++)
		{
			array[i] = start + i * step;
		}
		return array;
	}

	public static IEnumerable<TSource> DistinctWithComparer<TSource>(IEnumerable<TSource> source, IEqualityComparer<TSource> comparer)
	{
		// The dictionary serves as a set under the given comparer; the first item of each equal
		// group becomes its key, and the string values are unused.
		Dictionary<TSource, string> dictionary = new Dictionary<TSource, string>(comparer);
		foreach (TSource item in source)
		{
			if (!dictionary.ContainsKey(item))
			{
				dictionary.Add(item, string.Empty);
			}
		}
		TSource[] array = new TSource[dictionary.Keys.Count];
		dictionary.Keys.CopyTo(array, 0);
		return array;
	}

	private static bool IsExactType<T>(T value, Type type)
	{
		// Compares the exact runtime type, so a subclass instance does not match; a null reference
		// value throws NullReferenceException.
		return value.GetType() == type;
	}

	private static IEnumerable<TResult> SelectManyIndexed<TSource, TCollection, TResult>(IEnumerable<TSource> source, BinaryFunc<TSource, int, IEnumerable<TCollection>> collectionSelector, BinaryFunc<TSource, TCollection, TResult> resultSelector)
	{
		int num = 0;
		List<TResult> list = new List<TResult>();
		foreach (TSource item in source)
		{
			// The index passed to collectionSelector counts source items from 0, one per source
			// item rather than one per result.
			foreach (TCollection item2 in collectionSelector(item, num++))
			{
				list.Add(resultSelector(item, item2));
			}
		}
		return list;
	}
}
