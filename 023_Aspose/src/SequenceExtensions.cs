/*
 * Sequence operators that do their work at call time: those returning sequences build a new list
 * or array rather than a deferred query, except Cast when its argument already has the target
 * type. Callbacks arrive through the delegate types Jl, B8, ZI, sT, Rv and Pv. ToArray backs
 * WhereToArray, TakeRange backs Take, and SelectMany adapts its selector to SelectManyCore.
 * ParallelFor queues one thread-pool item per index and blocks until all have finished.
 */
using System;

internal sealed class SequenceExtensions {
	public SequenceExtensions() {
	}

	/// <summary>
	/// Null counts as empty; otherwise the whole sequence is walked once.
	/// </summary>
	public static int CountOf(System.Collections.IEnumerable source) {
		int count = 0;
		if (source == null) {
			return count;
		}

		System.Collections.IEnumerator enumerator = source.GetEnumerator();
		while (enumerator.MoveNext()) {
			count++;
		}

		return count;
	}

	public static TSource FirstOrDefault<TSource>(System.Collections.Generic.IEnumerable<TSource> source) {
		if (source == null) {
			throw new ArgumentNullException(ResourceCache.Lookup(596790757));
		}

		// Lists are read by index; an empty source returns default, which cannot be told apart
		// from a first element equal to default.
		System.Collections.Generic.IList<TSource> list = source as System.Collections.Generic.IList<TSource>;
		if (list != null) {
			if (list.Count > 0) {
				return list[0];
			}
		} else {
			using System.Collections.Generic.IEnumerator<TSource> enumerator = source.GetEnumerator();
			if (enumerator.MoveNext()) {
				return enumerator.Current;
			}
		}

		return default(TSource);
	}

	public static T[] WhereToArray<T>(System.Collections.Generic.IEnumerable<T> source, Jl<T> predicate) {
		System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
		foreach (T item in source) {
			if (predicate.Invoke(item)) {
				list.Add(item);
			}
		}

		return ToArray((System.Collections.Generic.IEnumerable<T>)list);
	}

	/// <summary>
	/// Keeps first occurrences in order using default equality, so {1,2,2} and {2,3} give {1,2,3};
	/// each IndexOf is a linear scan, so cost grows with the square of the result size.
	/// </summary>
	public static System.Collections.Generic.IEnumerable<T> Union<T>(System.Collections.Generic.IEnumerable<T> first, System.Collections.Generic.IEnumerable<T> second) {
		System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
		foreach (T item in first) {
			if (list.IndexOf(item) == -1) {
				list.Add(item);
			}
		}

		foreach (T item in second) {
			if (list.IndexOf(item) == -1) {
				list.Add(item);
			}
		}

		return list;
	}

	public static bool Any<T>(System.Collections.Generic.IEnumerable<T> source, Jl<T> predicate) {
		foreach (T item in source) {
			if (predicate.Invoke(item)) {
				return true;
			}
		}

		return false;
	}

	public static System.Collections.Generic.List<T> ToList<T>(System.Collections.Generic.IEnumerable<T> source) {
		System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
		foreach (T item in source) {
			list.Add(item);
		}

		return list;
	}

	public static T[] ToArray<T>(System.Collections.Generic.IEnumerable<T> source) {
		// The source is enumerated twice, once to count and once to copy, so it must yield the
		// same items both times; one extra item on the second pass throws
		// IndexOutOfRangeException, and fewer leave default values at the end.
		T[] array = new T[CountOf(source)];
		int index = 0;
		foreach (T item in source) {
			array[index++] = item;
		}

		return array;
	}

	public static void ParallelFor(int fromInclusive, int toExclusive, B8<int> action) {
		if (action == null) {
			throw new ArgumentNullException(ResourceCache.Lookup(596790760));
		}

		System.Collections.Generic.List<System.Threading.ManualResetEvent> list = new System.Collections.Generic.List<System.Threading.ManualResetEvent>();
		Exception failure = null;
		for (int index = fromInclusive; index < toExclusive; index++) {
			// Each index gets its own event, declared inside the loop so every delegate captures a
			// separate one; the index travels as the boxed state argument.
			System.Threading.ManualResetEvent doneEvent = new System.Threading.ManualResetEvent(initialState: false);
			System.Threading.ThreadPool.QueueUserWorkItem(delegate (object state) {
				try {
					action.Invoke((int)state);
				} catch (Exception ex) {
					// Only the first exception recorded is kept; later ones are dropped.
					System.Threading.Interlocked.CompareExchange(ref failure, ex, null);
				} finally {
					doneEvent.Set();
				}
			}, index);
			list.Add(doneEvent);
		}

		// Waiting happens in queue order, and the stored failure is rethrown only after every item
		// has finished; an empty range returns at once.
		foreach (System.Threading.ManualResetEvent item in list) {
			item.WaitOne();
			item.Close();
		}

		if (failure != null) {
			throw failure;
		}
	}

	public static void ForEach<T>(System.Collections.Generic.IEnumerable<T> source, B8<T> action) {
		foreach (T item in source) {
			// A null action is skipped per item, but the source is still enumerated.
			action?.Invoke(item);
		}
	}

	public static System.Collections.Generic.IEnumerable<TResult> Select<TResult, TInit>(System.Collections.Generic.IEnumerable<TInit> source, ZI<TResult, TInit> selector) {
		System.Collections.Generic.List<TResult> list = new System.Collections.Generic.List<TResult>();
		foreach (TInit item in source) {
			list.Add(selector.Invoke(item));
		}

		return list;
	}

	public static int SumInt32<T>(System.Collections.Generic.IEnumerable<T> source, sT<int, T> selector) {
		if (source == null) {
			throw new ArgumentNullException(ResourceCache.Lookup(596790751));
		}

		if (selector == null) {
			throw new ArgumentNullException(ResourceCache.Lookup(596790722));
		}

		int sum = 0;
		foreach (T item in source) {
			// checked turns overflow into OverflowException: int.MaxValue plus 1 throws instead of
			// wrapping.
			sum = checked(sum + selector.Invoke(item));
		}

		return sum;
	}

	public static long SumInt64<T>(System.Collections.Generic.IEnumerable<T> source, sT<long, T> selector) {
		if (source == null) {
			throw new ArgumentNullException(ResourceCache.Lookup(596790729));
		}

		if (selector == null) {
			throw new ArgumentNullException(ResourceCache.Lookup(596790588));
		}

		long sum = 0L;
		foreach (T item in source) {
			sum = checked(sum + selector.Invoke(item));
		}

		return sum;
	}

	public static double SumDouble<T>(System.Collections.Generic.IEnumerable<T> source, sT<double, T> selector) {
		if (source == null) {
			throw new ArgumentNullException(ResourceCache.Lookup(596790563));
		}

		if (selector == null) {
			throw new ArgumentNullException(ResourceCache.Lookup(596790550));
		}

		double sum = 0.0;
		foreach (T item in source) {
			// There is no overflow check here; totals too large for a double become infinity.
			sum += selector.Invoke(item);
		}

		return sum;
	}

	public static System.Collections.Generic.IEnumerable<TResult> Cast<TResult>(System.Collections.IEnumerable source) {
		if (source == null) {
			throw new ArgumentNullException(ResourceCache.Lookup(596790557));
		}

		// A source that already implements IEnumerable<TResult> is returned as the same instance;
		// otherwise each item is cast, and a mismatch throws InvalidCastException.
		System.Collections.Generic.IEnumerable<TResult> enumerable = source as System.Collections.Generic.IEnumerable<TResult>;
		if (enumerable != null) {
			return enumerable;
		}

		System.Collections.Generic.List<TResult> list = new System.Collections.Generic.List<TResult>();
		foreach (object item in source) {
			list.Add((TResult)item);
		}

		return list;
	}

	public static System.Collections.Generic.IEnumerable<TResult> SelectMany<TSource, TResult>(System.Collections.Generic.IEnumerable<TSource> source, Rv<TSource, System.Collections.Generic.IEnumerable<TResult>> selector) {
		if (source == null) {
			throw new ArgumentNullException(ResourceCache.Lookup(596790528));
		}

		if (selector == null) {
			throw new ArgumentNullException(ResourceCache.Lookup(596790647));
		}

		// The index given to the selector is ignored, and each inner element is passed through as
		// the result.
		return SelectManyCore<TSource, TResult, TResult>(source, (TSource element, int index) => selector.Invoke(element), (TSource element, TResult inner) => inner);
	}

	public static System.Collections.Generic.IEnumerable<T> Skip<T>(System.Collections.Generic.IEnumerable<T> source, int count) {
		int index = 0;
		System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
		foreach (T item in source) {
			// The whole source is walked even after the skipped items; a count at or below 0 keeps
			// everything.
			if (index >= count) {
				list.Add(item);
			}

			index++;
		}

		return list;
	}

	public static System.Collections.Generic.IEnumerable<T> TakeRange<T>(System.Collections.Generic.IEnumerable<T> source, int count, int skip) {
		int index = 0;
		System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
		// A zero count returns without enumerating the source.
		if (count == 0) {
			return list;
		}
		// Items are added once index reaches skip, and the loop stops when count items are held:
		// a..e with count 2 and skip 1 gives b, c. A negative count never matches, so everything
		// from skip on is returned.
		foreach (T item in source) {
			if (index >= skip) {
				list.Add(item);
			}

			if (list.Count == count) {
				break;
			}

			index++;
		}

		return list;
	}

	public static System.Collections.Generic.IEnumerable<T> Take<T>(System.Collections.Generic.IEnumerable<T> source, int count) {
		return SequenceExtensions.TakeRange(source, count, 0);
	}

	public static System.Collections.Generic.IEnumerable<int> Range(int start, int count) {
		// The array is allocated before the checks, so a negative count fails there with
		// OverflowException, while zero reaches the ArgumentException.
		int[] array = new int[count];
		if (count < 1) {
			throw new ArgumentException(ResourceCache.Lookup(596787425));
		}

		if (start < 0) {
			throw new ArgumentException(ResourceCache.Lookup(596787405));
		}

		for (int i = 0; i < count; i++) {
			array[i] = start + i;
		}

		return array;
	}

	public static System.Collections.Generic.IEnumerable<int> RangeWithStep(int start, int count, int step) {
		int[] array = new int[count];
		if (count < 1) {
			throw new ArgumentException(ResourceCache.Lookup(596787425));
		}

		if (start < 0) {
			throw new ArgumentException(ResourceCache.Lookup(596787405));
		}

		// Start 2, count 4, step 3 gives 2, 5, 8, 11; a negative step can produce values below
		// zero.
		for (int i = 0; i < count; i++) {
			array[i] = start + (i * step);
		}

		return array;
	}

	public static System.Collections.Generic.IEnumerable<TSource> Distinct<TSource>(System.Collections.Generic.IEnumerable<TSource> source, System.Collections.Generic.IEqualityComparer<TSource> comparer) {
		// A null comparer means the default one, and a null item throws from the dictionary;
		// output order is whatever Dictionary.Keys yields.
		System.Collections.Generic.Dictionary<TSource, string> dictionary = new System.Collections.Generic.Dictionary<TSource, string>(comparer);
		foreach (TSource item in source) {
			if (!dictionary.ContainsKey(item)) {
				dictionary.Add(item, string.Empty);
			}
		}

		TSource[] array = new TSource[dictionary.Keys.Count];
		dictionary.Keys.CopyTo(array, 0);
		return array;
	}

	private static System.Collections.Generic.IEnumerable<TResult> SelectManyCore<TSource, TCollection, TResult>(System.Collections.Generic.IEnumerable<TSource> source, Pv<TSource, int, System.Collections.Generic.IEnumerable<TCollection>> collectionSelector, Pv<TSource, TCollection, TResult> resultSelector) {
		int index = 0;
		System.Collections.Generic.List<TResult> list = new System.Collections.Generic.List<TResult>();
		foreach (TSource item in source) {
			// The index counts outer elements from 0 and advances once per outer item, not once
			// per inner one.
			foreach (TCollection inner in collectionSelector.Invoke(item, index++)) {
				list.Add(resultSelector.Invoke(item, inner));
			}
		}

		return list;
	}
}
