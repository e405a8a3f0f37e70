internal sealed partial class SequenceHelper
{
	/// <summary>
	/// Carries the body delegate shared by every worker queued in one ParallelFor call.
	/// </summary>
	private sealed class ParallelForState
	{
		public ValueCallback<int> Body;
	}

	private sealed partial class ParallelWorker
	{
		public SequenceHelper.ParallelForState State;

		/// <summary>
		/// ParallelFor waits on this event and then closes it.
		/// </summary>
		public System.Threading.ManualResetEvent DoneEvent;
	}

	/// <summary>
	/// Counts by enumerating the whole sequence; a null source counts as 0.
	/// </summary>
	public static int Count(System.Collections.IEnumerable source)
	{
		int count = 0;
		if (source == null)
		{
			return count;
		}
		System.Collections.IEnumerator enumerator = source.GetEnumerator();
		while (enumerator.MoveNext())
		{
			count++;
		}
		return count;
	}

	public static TSource FirstOrDefault<TSource>(System.Collections.Generic.IEnumerable<TSource> source)
	{
		if (source == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109671631));
		}
		// Lists are answered by index. Other sequences read one item through an enumerator that is
		// disposed afterwards, and an empty source gives default(TSource).
		System.Collections.Generic.IList<TSource> list = source as System.Collections.Generic.IList<TSource>;
		if (list != null)
		{
			if (list.Count > 0)
			{
				return list[0];
			}
		}
		else
		{
			using (System.Collections.Generic.IEnumerator<TSource> enumerator = source.GetEnumerator())
			{
				if (enumerator.MoveNext())
				{
					return enumerator.Current;
				}
			}
		}
		return default(TSource);
	}

	/// <summary>
	/// Items of both sequences are copied in order, each distinct item once.
	/// </summary>
	public static System.Collections.Generic.IEnumerable<T> Distinct<T>(System.Collections.Generic.IEnumerable<T> first, System.Collections.Generic.IEnumerable<T> second)
	{
		System.Collections.Generic.List<T> result = new System.Collections.Generic.List<T>();
		// List.IndexOf makes each check linear, so the work grows with the square of the result
		// size. For example, {1, 2, 1} and {2, 3} give {1, 2, 3}.
		foreach (T current in first)
		{
			if (result.IndexOf(current) == -1)
			{
				result.Add(current);
			}
		}
		foreach (T current in second)
		{
			if (result.IndexOf(current) == -1)
			{
				result.Add(current);
			}
		}
		return result;
	}

	/// <summary>
	/// Stops at the first match; an empty source returns false.
	/// </summary>
	public static bool Any<T>(System.Collections.Generic.IEnumerable<T> source, ItemMatcher<T> predicate)
	{
		foreach (T current in source)
		{
			if (predicate(current))
			{
				return true;
			}
		}
		return false;
	}

	public static System.Collections.Generic.List<T> ToList<T>(System.Collections.Generic.IEnumerable<T> source)
	{
		System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
		foreach (T current in source)
		{
			list.Add(current);
		}
		return list;
	}

	public static T[] ToArray<T>(System.Collections.Generic.IEnumerable<T> source)
	{
		// The source is enumerated twice, once by Count and once to fill the array, so it must
		// yield the same items both times.
		T[] array = new T[SequenceHelper.Count(source)];
		int index = 0;
		foreach (T current in source)
		{
			array[index++] = current;
		}
		return array;
	}

	/// <summary>
	/// Queues one thread-pool work item per index, passing the index as the item's state. It then
	/// blocks until every DoneEvent is signalled, waiting in queue order. An empty range returns at
	/// once, and a null body throws before anything is queued.
	/// </summary>
	public static void ParallelFor(int fromInclusive, int toExclusive, ValueCallback<int> body)
	{
		SequenceHelper.ParallelForState state = new SequenceHelper.ParallelForState();
		state.Body = body;
		if (state.Body == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109671674));
		}
		System.Collections.Generic.List<System.Threading.ManualResetEvent> doneEvents = new System.Collections.Generic.List<System.Threading.ManualResetEvent>();
		for (int i = fromInclusive; i < toExclusive; i++)
		{
			SequenceHelper.ParallelWorker worker = new SequenceHelper.ParallelWorker();
			worker.State = state;
			worker.DoneEvent = new System.Threading.ManualResetEvent(false);
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(worker.oei), i);
			doneEvents.Add(worker.DoneEvent);
		}
		foreach (System.Threading.ManualResetEvent doneEvent in doneEvents)
		{
			doneEvent.WaitOne();
			doneEvent.Close();
		}
	}

	public static void ForEach<T>(System.Collections.Generic.IEnumerable<T> source, ValueCallback<T> action)
	{
		foreach (T current in source)
		{
			// A null action still enumerates the source but does nothing.
			if (action != null)
			{
				action(current);
			}
		}
	}

	public static System.Collections.Generic.IEnumerable<TResult> Select<TResult, TInit>(System.Collections.Generic.IEnumerable<TInit> source, Selector<TResult, TInit> selector)
	{
		System.Collections.Generic.List<TResult> list = new System.Collections.Generic.List<TResult>();
		foreach (TInit current in source)
		{
			list.Add(selector(current));
		}
		return list;
	}

	public static int SumInt<T>(System.Collections.Generic.IEnumerable<T> source, Builder<int, T> selector)
	{
		if (source == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109671649));
		}
		if (selector == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109671660));
		}
		int sum = 0;
		foreach (T current in source)
		{
			// checked turns overflow into OverflowException, as with int.MaxValue plus 1; SumLong
			// does the same for long.
			sum = checked(sum + selector(current));
		}
		return sum;
	}

	public static long SumLong<T>(System.Collections.Generic.IEnumerable<T> source, Builder<long, T> selector)
	{
		if (source == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109671451));
		}
		if (selector == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109671430));
		}
		long sum = 0L;
		foreach (T current in source)
		{
			sum = checked(sum + selector(current));
		}
		return sum;
	}

	public static double SumDouble<T>(System.Collections.Generic.IEnumerable<T> source, Builder<double, T> selector)
	{
		if (source == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109671437));
		}
		if (selector == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109671480));
		}
		double sum = 0.0;
		foreach (T current in source)
		{
			// Double sums are unchecked, so overflow gives infinity.
			sum += selector(current);
		}
		return sum;
	}

	public static System.Collections.Generic.IEnumerable<TResult> Cast<TResult>(System.Collections.IEnumerable source)
	{
		if (source == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109671463));
		}
		System.Collections.Generic.IEnumerable<TResult> result;
		// A source that already implements IEnumerable<TResult> is returned as it is. Otherwise
		// every item is cast into a new list, and an item of another type throws
		// InvalidCastException.
		if ((result = (source as System.Collections.Generic.IEnumerable<TResult>)) == null)
		{
			System.Collections.Generic.List<TResult> list = new System.Collections.Generic.List<TResult>();
			foreach (object current in source)
			{
				list.Add((TResult)current);
			}
			result = list;
		}
		return result;
	}

	/// <summary>
	/// Copies eagerly. A count of 0 or less keeps every item, and count 2 on {a, b, c} gives {c}.
	/// </summary>
	public static System.Collections.Generic.IEnumerable<T> Skip<T>(System.Collections.Generic.IEnumerable<T> source, int count)
	{
		int index = 0;
		System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
		foreach (T current in source)
		{
			if (index >= count)
			{
				list.Add(current);
			}
			index++;
		}
		return list;
	}

	/// <summary>
	/// Skips start elements, then takes up to pageSize. A pageSize of zero returns nothing; a
	/// negative one never matches the count check, so everything after start is returned.
	/// </summary>
	public static System.Collections.Generic.IEnumerable<T> Page<T>(System.Collections.Generic.IEnumerable<T> source, int pageSize, int start)
	{
		int index = 0;
		System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
		if (pageSize == 0)
		{
			return list;
		}
		foreach (T current in source)
		{
			if (index >= start)
			{
				list.Add(current);
			}
			// For example, pageSize 2 with start 1 on {a, b, c, d} adds b and c, then stops at the
			// size check, giving {b, c}.
			if (list.Count == pageSize)
			{
				break;
			}
			index++;
		}
		return list;
	}

	public static System.Collections.Generic.IEnumerable<int> Range(int start, int count)
	{
		// The array is allocated before the checks, so a negative count fails there with
		// OverflowException and only count 0 reaches the ArgumentException. Range(3, 4) gives 3,
		// 4, 5, 6.
		int[] array = new int[count];
		if (count < 1)
		{
			throw new System.ArgumentException(StringTable.DecodeString(2109685468));
		}
		if (start < 0)
		{
			throw new System.ArgumentException(StringTable.DecodeString(2109685472));
		}
		for (int i = 0; i < count; i++)
		{
			array[i] = start + i;
		}
		return array;
	}

	public static System.Collections.Generic.IEnumerable<int> RangeWithStep(int start, int count, int step)
	{
		int[] array = new int[count];
		if (count < 1)
		{
			throw new System.ArgumentException(StringTable.DecodeString(2109685468));
		}
		if (start < 0)
		{
			throw new System.ArgumentException(StringTable.DecodeString(2109685472));
		}
		for (int i = 0; i < count; i++)
		{
			// Step is not checked: RangeWithStep(2, 3, 5) gives 2, 7, 12, and a negative step
			// counts down.
			array[i] = start + i * step;
		}
		return array;
	}

	public static System.Collections.Generic.IEnumerable<TSource> DistinctComparer<TSource>(System.Collections.Generic.IEnumerable<TSource> source, System.Collections.Generic.IEqualityComparer<TSource> comparer)
	{
		// The comparer decides equality. The dictionary values are unused, and only the keys are
		// copied out, keeping the first item of each group of equal items.
		System.Collections.Generic.Dictionary<TSource, string> dictionary = new System.Collections.Generic.Dictionary<TSource, string>(comparer);
		foreach (TSource current in source)
		{
			if (!dictionary.ContainsKey(current))
			{
				dictionary.Add(current, string.Empty);
			}
		}
		TSource[] array = new TSource[dictionary.Keys.Count];
		dictionary.Keys.CopyTo(array, 0);
		return array;
	}
}
