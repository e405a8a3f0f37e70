/*
 * Yields the integers from start through start + count - 1. The object is its own enumerator, so
 * every GetEnumerator call returns this same instance with one shared position.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class IntRange : IEnumerable<int>, IEnumerator<int>
{
    private readonly int start;
    private readonly int count;
    private int current;

    public IntRange(int start, int count)
    {
        this.start = start;
        this.count = count;
        this.Reset();
    }

    public int Current
    {
        get
        {
            return this.current;
        }
    }

    object IEnumerator.Current
    {
        get
        {
            return this.current;
        }
    }

    public bool MoveNext()
    {
        // current begins at start - 1. With start 3 and count 2, MoveNext yields 3, then 4, and
        // then returns false. A count of zero or less yields nothing.
        if (this.current >= this.start + this.count - 1)
        {
            return false;
        }

        this.current++;
        return true;
    }

    public void Reset()
    {
        this.current = this.start - 1;
    }

    /// <summary>
    /// Returns this without calling Reset. A second enumeration therefore continues from the
    /// current position unless Reset is called first.
    /// </summary>
    public IEnumerator<int> GetEnumerator()
    {
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public void Dispose()
    {
    }
}
