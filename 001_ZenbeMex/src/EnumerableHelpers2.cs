/*
 * Static helpers over collections, dictionaries and enumerators: exact-size array copies, lookups
 * with fallbacks, read-only wrappers and a lazy projection. SelectLazy returns a hand-written
 * SelectIterator that is both the sequence and its enumerator. Its state field decides whether
 * GetEnumerator may reuse the instance and whether Dispose must release the source enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal abstract class EnumerableHelpers2
{

	protected EnumerableHelpers2()
	{
	}

	/// <summary>
	/// A null target throws, a null arrays adds nothing, and null entries inside arrays are
	/// skipped. Every match from each remaining enumerator for comparer is passed to target.Add in
	/// order.
	/// </summary>
	public static void AddAllMatches<T>(ICollection<T> target, IAcceptor2<T> comparer, IEnumerable<IMatchEnumerator<T>> arrays)
	{
		if (target == null)
		{
			throw new ArgumentNullException("target");
		}
		if (arrays == null)
		{
			return;
		}
		foreach (IMatchEnumerator<T> matches in arrays)
		{
			if (matches != null)
			{
				foreach (T item in matches.EnumerateMatches(comparer))
				{
					target.Add(item);
				}
			}
		}
	}

	public static IMatchEnumerator<T> AsCursor<T>(IEnumerable<T> array)
	{
		return new wbt<T>(array);
	}

	/// <summary>
	/// Returns the first element, or null for a null or empty sequence. The enumerator is disposed
	/// either way.
	/// </summary>
	public static T FirstOrNull<T>(IEnumerable<T> enumerable) where T : class
	{
		if (enumerable != null)
		{
			using (IEnumerator<T> enumerator = enumerable.GetEnumerator())
			{
				if (enumerator.MoveNext())
				{
					T current = enumerator.Current;
					return current;
				}
			}
		}
		return default(T);
	}

	/// <summary>
	/// Maps with an identity fallback: a key with no entry maps to itself. For example, {a→b} gives
	/// b for a and c for c.
	/// </summary>
	public static T GetValueOrKey<T>(IDictionary<T, T> targetInCurrent, T key)
	{
		T t;
		if (!targetInCurrent.TryGetValue(key, out t))
		{
			return key;
		}
		return t;
	}

	public static V GetValueOrNull<K, V>(IDictionary<K, V> dictionary, K key) where V : class
	{
		V result;
		if (!dictionary.TryGetValue(key, out result))
		{
			return default(V);
		}
		return result;
	}

	public static bool IsNullOrEmpty<T>(ICollection<T> collection)
	{
		return collection == null || collection.Count < 1;
	}

	public static TResult[] SelectArray<T, TResult>(T[] array, Func<T, TResult> converter)
	{
		int length = array.Length;
		TResult[] array2 = new TResult[length];
		for (int i = 0; i < length; i++)
		{
			array2[i] = converter(array[i]);
		}
		return array2;
	}

	/// <summary>
	/// Sizes the array from Count, then fills it by enumeration. Fewer items than Count throw, and
	/// more items run the index past the array end.
	/// </summary>
	public static TResult[] SelectToArray<T, TResult>(IReadOnlyCollection<T> collection, Func<T, TResult> converter)
	{
		int count = collection.Count;
		int index = 0;
		TResult[] array = new TResult[count];
		foreach (T arg in collection)
		{
			array[index++] = converter(arg);
		}
		if (index != count)
		{
			throw new InvalidOperationException();
		}
		return array;
	}

	public static IEnumerable<T> AsReadOnlyEnumerable<T>(IEnumerable<T> enumerable)
	{
		return new ReadOnlyEnumerable<T>(enumerable);
	}

	public static ICollection<T> AsReadOnlyCollection<T>(ICollection<T> collection)
	{
		return new CollectionAdapter<T>(collection);
	}

	public static IDictionary<K, V> AsReadOnlyDictionary<K, V>(IDictionary<K, V> dictionary)
	{
		return new ReadOnlyDictionaryAdapter<K, V>(dictionary);
	}

	public static IList<T> AsReadOnlyList<T>(IList<T> list)
	{
		return new lom<T>(list);
	}

	public static ISet<T> AsReadOnlySet<T>(ISet<T> set)
	{
		return new SetWrapper<T>(set);
	}

	/// <summary>
	/// Reads the value, then removes the key. A failed Remove after a successful lookup throws
	/// instead of reporting success.
	/// </summary>
	public static bool TryExtract<K, V>(IDictionary<K, V> dictionary, K key, out V oldValue)
	{
		if (!dictionary.TryGetValue(key, out oldValue))
		{
			return false;
		}
		if (!dictionary.Remove(key))
		{
			throw new InvalidOperationException();
		}
		return true;
	}

	public static T GetNext<T>(IEnumerator<T> enumerator)
	{
		if (!enumerator.MoveNext())
		{
			throw new InvalidOperationException();
		}
		return enumerator.Current;
	}

	public static IEnumerable<TResult> SelectLazy<TSource, TResult>(IEnumerable<TSource> location, Func<TSource, TResult> selector)
	{
		// State -2 marks a fresh sequence that has not been enumerated; GetEnumerator moves it to
		// 0.
		return new EnumerableHelpers2.SelectIterator<TSource, TResult>(-2)
		{
			Source = location,
			Selector = selector
		};
	}

	public static T[] ToArrayExact<T>(IReadOnlyCollection<T> collection)
	{
		int count = collection.Count;
		int index = 0;
		T[] array = new T[count];
		foreach (T t in collection)
		{
			array[index++] = t;
		}
		if (index != count)
		{
			throw new InvalidOperationException();
		}
		return array;
	}

	/// <summary>
	/// An empty sequence yields the text "null", not "[]". Otherwise the items are joined with ", "
	/// inside brackets, for example [1, 2].
	/// </summary>
	public static string JoinForDisplay<T>(IEnumerable<T> enumerable)
	{
		using (IEnumerator<T> enumerator = enumerable.GetEnumerator())
		{
			if (!enumerator.MoveNext())
			{
				return "null";
			}
			StringBuilder stringBuilder = new StringBuilder("[");
			stringBuilder.Append(enumerator.Current);
			while (enumerator.MoveNext())
			{
				stringBuilder.Append(", ");
				stringBuilder.Append(enumerator.Current);
			}
			stringBuilder.Append(']');
			return stringBuilder.ToString();
		}
	}

	/// <summary>
	/// Returns false and leaves an existing entry untouched, so the first value stored for a key
	/// wins.
	/// </summary>
	public static bool TryAddEntry<K, V>(IDictionary<K, V> dictionary, K key, V value)
	{
		if (dictionary.ContainsKey(key))
		{
			return false;
		}
		dictionary.Add(key, value);
		return true;
	}

	private sealed class SelectIterator<T0, T1> : IEnumerable<T1>, IEnumerable, IEnumerator<T1>, IDisposable, IEnumerator
	{
		[DebuggerHidden]
		public SelectIterator(int initialState)
		{
			this.state = initialState;
			this.initialThreadId = Environment.CurrentManagedThreadId;
		}

		[DebuggerHidden]
		void System.IDisposable.Dispose()
		{
			// States -3 and 1 mean the source enumerator is live, either mid-iteration or just
			// after a yield, so only then is it disposed. Afterwards the iterator returns to -2.
			int currentState = this.state;
			if (currentState == -3 || currentState == 1)
			{
				try
				{
				}
				finally
				{
					this.DisposeEnumerator();
				}
			}
			this.enumerator = null;
			this.state = -2;
		}

		bool System.Collections.IEnumerator.MoveNext()
		{
			// completed stays false only if the selector, the source's GetEnumerator or its
			// MoveNext throws. The finally block then disposes this iterator so the source
			// enumerator is released.
			bool completed = false;
			try
			{
				// State 0 starts enumeration by taking the source enumerator, and state 1 resumes
				// after a yield. Any other state, including -1 once exhausted, returns false.
				switch (this.state)
				{
				case 0:
					this.state = -1;
					this.enumerator = this.source.GetEnumerator();
					this.state = -3;
					break;
				case 1:
					this.state = -3;
					break;
				default:
					completed = true;
					return false;
				}
				if (this.enumerator.MoveNext())
				{
					T0 item = this.enumerator.Current;
					this.current = this.selector(item);
					this.state = 1;
					completed = true;
					return true;
				}
				// On exhaustion the source enumerator is disposed and dropped, leaving state -1 so
				// later calls return false.
				this.DisposeEnumerator();
				this.enumerator = null;
				completed = true;
				return false;
			}
			finally
			{
				if (!completed)
				{
					((IDisposable)this).Dispose();
				}
			}
		}

		private void DisposeEnumerator()
		{
			this.state = -1;
			if (this.enumerator != null)
			{
				this.enumerator.Dispose();
			}
		}

		T1 System.Collections.Generic.IEnumerator<T1>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		[DebuggerHidden]
		void System.Collections.IEnumerator.Reset()
		{
			throw new NotSupportedException();
		}

		object System.Collections.IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		[DebuggerHidden]
		IEnumerator<T1> IEnumerable<T1>.GetEnumerator()
		{
			EnumerableHelpers2.SelectIterator<T0, T1> result;
			// The sequence object serves as its own first enumerator only while it is fresh and
			// asked on the thread that created it; otherwise a new iterator starts at state 0.
			// Either way, the public Source and Selector are copied into the private fields that
			// MoveNext reads.
			if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
			{
				this.state = 0;
				result = this;
			}
			else
			{
				result = new EnumerableHelpers2.SelectIterator<T0, T1>(0);
			}
			result.source = this.Source;
			result.selector = this.Selector;
			return result;
		}

		[DebuggerHidden]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<T1>)this).GetEnumerator();
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int state;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private T1 current;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int initialThreadId;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IEnumerable<T0> source;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public IEnumerable<T0> Source;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Func<T0, T1> selector;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public Func<T0, T1> Selector;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IEnumerator<T0> enumerator;
	}
}
