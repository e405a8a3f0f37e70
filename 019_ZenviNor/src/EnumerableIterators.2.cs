internal static partial class EnumerableIterators
{
	private sealed partial class SelectManyIterator<T0, T1> : System.Collections.Generic.IEnumerable<T1>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<T1>, System.IDisposable, System.Collections.IEnumerator
	{
		/// <summary>
		/// Non-generic enumeration forwards to the generic GetEnumerator, so both paths follow the
		/// same instance-reuse rule.
		/// </summary>
		[System.Diagnostics.DebuggerHidden]
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.Generic.IEnumerable<T1>)this).GetEnumerator();
		}
	}

	private sealed partial class SeededSequence<T0> : System.Collections.Generic.IEnumerable<T0>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<T0>, System.IDisposable, System.Collections.IEnumerator
	{
		/// <summary>
		/// State codes: -2 is an enumerable not yet handed out, 0 is ready to start, -3 means the
		/// source enumerator is open, 1 is paused after a source item, 2 is paused after the seed,
		/// and -1 is finished.
		/// </summary>
		private int state;

		private T0 current;

		/// <summary>
		/// Thread that created the object; GetEnumerator reuses the object only when it is called
		/// on this same thread.
		/// </summary>
		private int threadId;

		private System.Collections.Generic.IEnumerable<T0> source;

		/// <summary>
		/// Public Source and Seed are the inputs set on the enumerable; GetEnumerator copies them
		/// into the private source and seed of the enumerator it returns.
		/// </summary>
		public System.Collections.Generic.IEnumerable<T0> Source;

		private T0 seed;

		public T0 Seed;

		/// <summary>
		/// Stays true until the source yields its first item, and decides whether the seed is
		/// produced once the source runs out.
		/// </summary>
		private bool seedPending;

		private System.Collections.Generic.IEnumerator<T0> enumerator;

		[System.Diagnostics.DebuggerHidden]
		public SeededSequence(int state)
		{
			this.state = state;
			threadId = System.Environment.CurrentManagedThreadId;
		}

		bool System.Collections.IEnumerator.MoveNext()
		{
			try
			{
				switch (state)
				{
					case 0:
						// State stays -1 until the source enumerator exists; only after that does
						// -3 mark it as open.
						state = -1;
						seedPending = true;
						enumerator = source.GetEnumerator();
						state = -3;
						break;
					// Resuming after a yielded source item: return to the open state and fetch the
					// next one.
					case 1:
						state = -3;
						break;
					case 2:
						state = -1;
						return false;
					default:
						return false;
				}
				if (enumerator.MoveNext())
				{
					T0 item = enumerator.Current;
					seedPending = false;
					current = item;
					state = 1;
					return true;
				}
				// Source exhausted: release its enumerator before deciding whether to yield the
				// seed.
				DisposeEnumerator();
				enumerator = null;
				// Worked cases: an empty source yields the seed once, and the next call ends
				// through case 2. A source {5, 6} yields 5 and 6 and never the seed.
				if (!seedPending)
				{
					return false;
				}
				current = seed;
				state = 2;
				return true;
			}
			catch
			{
				((System.IDisposable)this).Dispose();
				// The object is disposed before the exception from the source or its enumerator
				// propagates.
				throw;
			}
		}

		private void DisposeEnumerator()
		{
			// Setting -1 first makes any later MoveNext fall to the default case and return false.
			state = -1;
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}

		T0 System.Collections.Generic.IEnumerator<T0>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		void System.Collections.IEnumerator.Reset()
		{
			// Reset is not supported; enumerate again through GetEnumerator instead.
			throw new System.NotSupportedException();
		}

		object System.Collections.IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		System.Collections.Generic.IEnumerator<T0> System.Collections.Generic.IEnumerable<T0>.GetEnumerator()
		{
			SeededSequence<T0> result;
			// The first GetEnumerator call on the creating thread reuses this object. Any other
			// call gets a new instance starting at state 0, so separate enumerations keep separate
			// state.
			if (state == -2 && threadId == System.Environment.CurrentManagedThreadId)
			{
				state = 0;
				result = this;
			}
			else
			{
				result = new SeededSequence<T0>(0);
			}
			// Copies the references held in Source and Seed at this moment; assigning those public
			// fields later does not change an enumeration that has already started.
			result.source = Source;
			result.seed = Seed;
			return result;
		}

		[System.Diagnostics.DebuggerHidden]
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.Generic.IEnumerable<T0>)this).GetEnumerator();
		}
	}

	private sealed partial class IndexedWhereSequence<T0> : System.Collections.Generic.IEnumerable<T0>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<T0>, System.IDisposable, System.Collections.IEnumerator
	{
		private int state;

		private T0 current;

		private int threadId;

		private System.Collections.Generic.IEnumerable<T0> source;

		public System.Collections.Generic.IEnumerable<T0> Source;

		/// <summary>
		/// Called with each element and its zero-based index; returning true keeps the element.
		/// </summary>
		private Combiner2<T0, int, bool> predicate;

		public Combiner2<T0, int, bool> Predicate;

		/// <summary>
		/// Zero-based position of the current source element, counted over every element and not
		/// only those that pass the predicate.
		/// </summary>
		private int index;

		private System.Collections.Generic.IEnumerator<T0> enumerator;

		[System.Diagnostics.DebuggerHidden]
		public IndexedWhereSequence(int state)
		{
			this.state = state;
			threadId = System.Environment.CurrentManagedThreadId;
		}

		bool System.Collections.IEnumerator.MoveNext()
		{
			try
			{
				switch (state)
				{
					case 0:
						state = -1;
						index = 0;
						enumerator = source.GetEnumerator();
						state = -3;
						break;
					case 1:
						state = -3;
						// Step past the element yielded on the previous call, which the loop left
						// uncounted.
						index++;
						break;
					default:
						return false;
				}
				while (enumerator.MoveNext())
				{
					T0 item = enumerator.Current;
					// Example with source {a, b, c} and predicate (x, i) => i % 2 == 0: a passes
					// at 0 and is yielded. The next call raises index to 1, b fails, index becomes
					// 2, and c passes and is yielded.
					if (predicate(item, index))
					{
						current = item;
						state = 1;
						return true;
					}
					index++;
				}
				// Every remaining element has been tested; release the source enumerator and
				// finish.
				DisposeEnumerator();
				enumerator = null;
				return false;
			}
			catch
			{
				((System.IDisposable)this).Dispose();
				throw;
			}
		}

		private void DisposeEnumerator()
		{
			state = -1;
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}

		T0 System.Collections.Generic.IEnumerator<T0>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		void System.Collections.IEnumerator.Reset()
		{
			throw new System.NotSupportedException();
		}

		object System.Collections.IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		System.Collections.Generic.IEnumerator<T0> System.Collections.Generic.IEnumerable<T0>.GetEnumerator()
		{
			IndexedWhereSequence<T0> result;
			if (state == -2 && threadId == System.Environment.CurrentManagedThreadId)
			{
				state = 0;
				result = this;
			}
			else
			{
				result = new IndexedWhereSequence<T0>(0);
			}
			result.source = Source;
			result.predicate = Predicate;
			return result;
		}

		[System.Diagnostics.DebuggerHidden]
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.Generic.IEnumerable<T0>)this).GetEnumerator();
		}
	}

	private sealed partial class IndexedTakeWhileSequence<T0> : System.Collections.Generic.IEnumerable<T0>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<T0>, System.IDisposable, System.Collections.IEnumerator
	{
		private int state;

		private T0 current;

		private int threadId;

		private System.Collections.Generic.IEnumerable<T0> source;

		public System.Collections.Generic.IEnumerable<T0> Source;

		/// <summary>
		/// Called with each element and its index; the first false result stops the whole sequence.
		/// </summary>
		private Combiner2<T0, int, bool> predicate;

		public Combiner2<T0, int, bool> Predicate;

		private int index;

		private System.Collections.Generic.IEnumerator<T0> enumerator;

		[System.Diagnostics.DebuggerHidden]
		public IndexedTakeWhileSequence(int state)
		{
			this.state = state;
			threadId = System.Environment.CurrentManagedThreadId;
		}

		bool System.Collections.IEnumerator.MoveNext()
		{
			try
			{
				switch (state)
				{
					case 0:
						state = -1;
						index = 0;
						enumerator = source.GetEnumerator();
						state = -3;
						break;
					case 1:
						state = -3;
						index++;
						break;
					default:
						return false;
				}
				// A single if rather than a loop, so each call reads at most one element.
				if (enumerator.MoveNext())
				{
					T0 item = enumerator.Current;
					// The first failing element ends the sequence. For {1, 2, 5, 3} with (x, i) =>
					// x < 4 the result is 1, 2, and 3 is never read.
					if (!predicate(item, index))
					{
						// State becomes -1 here, so later MoveNext calls return false without
						// touching the source.
						DisposeEnumerator();
						return false;
					}
					current = item;
					state = 1;
					return true;
				}
				DisposeEnumerator();
				enumerator = null;
				return false;
			}
			catch
			{
				((System.IDisposable)this).Dispose();
				throw;
			}
		}

		private void DisposeEnumerator()
		{
			state = -1;
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}

		T0 System.Collections.Generic.IEnumerator<T0>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		void System.Collections.IEnumerator.Reset()
		{
			throw new System.NotSupportedException();
		}

		object System.Collections.IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		System.Collections.Generic.IEnumerator<T0> System.Collections.Generic.IEnumerable<T0>.GetEnumerator()
		{
			IndexedTakeWhileSequence<T0> result;
			if (state == -2 && threadId == System.Environment.CurrentManagedThreadId)
			{
				state = 0;
				result = this;
			}
			else
			{
				result = new IndexedTakeWhileSequence<T0>(0);
			}
			result.source = Source;
			result.predicate = Predicate;
			return result;
		}

		[System.Diagnostics.DebuggerHidden]
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.Generic.IEnumerable<T0>)this).GetEnumerator();
		}
	}

	private sealed partial class GroupByIterator<T0, T1, T2> : System.Collections.Generic.IEnumerable<IItemSequence<T1, T2>>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<IItemSequence<T1, T2>>, System.IDisposable, System.Collections.IEnumerator
	{
		private int state;

		private IItemSequence<T1, T2> current;

		private int threadId;

		private System.Collections.Generic.IEnumerable<T0> source;

		public System.Collections.Generic.IEnumerable<T0> Source;

		private Converter2<T0, T1> keySelector;

		public Converter2<T0, T1> KeySelector;

		private Converter2<T0, T2> elementSelector;

		public Converter2<T0, T2> ElementSelector;

		private System.Collections.Generic.IEqualityComparer<T1> comparer;

		public System.Collections.Generic.IEqualityComparer<T1> Comparer;

		private System.Collections.Generic.List<T2> currentGroup;

		private int pendingIndex;

		private int pendingCount;

		/// <summary>
		/// Enumerator over a dictionary from each key to its list of elements. It is a struct kept
		/// in this field, so DisposeEnumerator disposes the field itself.
		/// </summary>
		private System.Collections.Generic.Dictionary<T1, System.Collections.Generic.List<T2>>.Enumerator groupEnumerator;

		private System.Collections.Generic.KeyValuePair<T1, System.Collections.Generic.List<T2>> currentPair;

		[System.Diagnostics.DebuggerHidden]
		public GroupByIterator(int state)
		{
			this.state = state;
			threadId = System.Environment.CurrentManagedThreadId;
		}

		private void DisposeEnumerator()
		{
			state = -1;
			groupEnumerator.Dispose();
		}

		IItemSequence<T1, T2> System.Collections.Generic.IEnumerator<IItemSequence<T1, T2>>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		void System.Collections.IEnumerator.Reset()
		{
			throw new System.NotSupportedException();
		}

		object System.Collections.IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		System.Collections.Generic.IEnumerator<IItemSequence<T1, T2>> System.Collections.Generic.IEnumerable<IItemSequence<T1, T2>>.GetEnumerator()
		{
			GroupByIterator<T0, T1, T2> result;
			// Same reuse rule as the other sequences: only the first call on the creating thread
			// returns this object.
			if (state == -2 && threadId == System.Environment.CurrentManagedThreadId)
			{
				state = 0;
				result = this;
			}
			else
			{
				result = new GroupByIterator<T0, T1, T2>(0);
			}
			// Source, both selectors and the key comparer are copied into the enumerator's private
			// fields, which fixes them for this enumeration.
			result.source = Source;
			result.keySelector = KeySelector;
			result.elementSelector = ElementSelector;
			result.comparer = Comparer;
			return result;
		}

		[System.Diagnostics.DebuggerHidden]
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.Generic.IEnumerable<IItemSequence<T1, T2>>)this).GetEnumerator();
		}
	}
}
