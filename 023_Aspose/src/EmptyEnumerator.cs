/*
 * An always-empty sequence that is its own enumerator. MoveNext always returns false, so a foreach
 * over it finishes without reading Current.
 */
using System;

internal sealed class EmptyEnumerator<T> : System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<T>, System.Collections.IEnumerator, System.IDisposable
{
	public EmptyEnumerator()
	{
	}

	public T Current
	{
		get
		{
			// Reading Current always throws, because an empty sequence never has a current item.
			throw new NotSupportedException(ResourceStrings.GetString(-1405833143));
		}
	}

	object System.Collections.IEnumerator.Current
	{
		get
		{
			return this.Current;
		}
	}

	public System.Collections.Generic.IEnumerator<T> GetEnumerator()
	{
		// No new enumerator is needed because this one has no position to track.
		return this;
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this;
	}

	public bool MoveNext()
	{
		return false;
	}

	public void Reset()
	{
	}

	public void Dispose()
	{
	}
}
