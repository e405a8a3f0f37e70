/*
 * Flattens a sequence: each source item is passed to the selector, and the items of the sequence
 * it returns are yielded in turn. The selector runs lazily, one source item at a time. The object
 * is its own enumerator, so every GetEnumerator call returns the same state.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class SelectManyEnumerator<T0, T1> : IEnumerable<T1>, IEnumerable, IEnumerator<T1>, IDisposable, System.Collections.IEnumerator
{
	private readonly Selector<T0, IEnumerable<T1>> selector;

	private readonly IEnumerator<T0> source;

	private IEnumerator<T1> inner;

	public SelectManyEnumerator(IEnumerable<T0> items, Selector<T0, IEnumerable<T1>> selector)
	{
		this.selector = selector;
		source = items.GetEnumerator();
	}

	public T1 Current
	{
		get
		{
			// Reading before the first MoveNext, or after MoveNext has returned false, throws
			// because no inner sequence is held then.
			if (inner == null)
			{
				throw new IndexOutOfRangeException(StringTable.GetString(1522778659));
			}
			return inner.Current;
		}
	}

	object System.Collections.IEnumerator.Current => Current;

	public bool MoveNext()
	{
		while (true)
		{
			if (inner == null)
			{
				if (!source.MoveNext())
				{
					return false;
				}
				inner = selector.Invoke(source.Current).GetEnumerator();
			}
			if (inner.MoveNext())
			{
				return true;
			}
			// An exhausted inner sequence is disposed and the next item is tried; a long run of empty
			// sequences is skipped in a loop.
			inner.Dispose();
			inner = null;
		}
	}

	public void Reset()
	{
		// Rewinds the source and drops the current inner sequence, so the next MoveNext calls the
		// selector afresh.
		source.Reset();
		if (inner != null)
		{
			inner.Dispose();
			inner = null;
		}
	}

	public IEnumerator<T1> GetEnumerator()
	{
		return this;
	}

	System.Collections.IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Dispose()
	{
		// Disposes the source and whichever inner sequence is still open.
		source.Dispose();
		if (inner != null)
		{
			inner.Dispose();
		}
	}
}
