/*
 * Base for an integer sequence that is its own enumerator: GetEnumerator returns the same
 * instance, so every foreach over it shares one position; subclasses supply MoveNext, Reset and
 * Current, and Dispose does nothing.
 */
using System;
using System.Collections;

internal abstract class IntEnumeratorBase : System.Collections.Generic.IEnumerable<int>, IEnumerable, System.Collections.Generic.IEnumerator<int>, IDisposable, IEnumerator
{
    protected IntEnumeratorBase()
    {
    }

    public System.Collections.Generic.IEnumerator<int> GetEnumerator()
    {
        return this;
    }

    IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public abstract bool MoveNext();

    public abstract void Reset();

    public void Dispose()
    {
    }

    public abstract int Current { get; }

    object System.Collections.IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }
}
