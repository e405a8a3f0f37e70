/*
 * Enumerates the integers from start through start+count-1 and acts as its own enumerator. Every
 * GetEnumerator call therefore shares one position, and a finished range yields nothing more until
 * Reset is called.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class IntRange2 : IEnumerable<int>, IEnumerable, IEnumerator<int>, IEnumerator
{
	private readonly int start;

	private readonly int count;

	private int current;

	public int Current
	{
		get
		{
			return current;
		}
	}

	object IEnumerator.Current
	{
		get
		{
			return current;
		}
	}

	public IntRange2(int start, int count)
	{
		this.start = start;
		this.count = count;
		Reset();
	}

	public bool MoveNext()
	{
		// With start 3 and count 2, the range yields 3 and then 4; with count 0 it yields nothing.
		if (current >= start + count - 1)
		{
			return false;
		}
		current++;
		return true;
	}

	public void Reset()
	{
		current = start - 1;
	}

	public IEnumerator<int> GetEnumerator()
	{
		return this;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Dispose()
	{
	}
}
