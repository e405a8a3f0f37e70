/*
 * A sequence that is also its own enumerator and yields nothing. MoveNext always returns false,
 * Reset and Dispose do nothing, and reading Current throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class EmptyEnumerator<T> : IEnumerable<T>, IEnumerator<T>
{
    public T Current
    {
        get
        {
            throw new NotSupportedException("Enumeration has not started. Call MoveNext.");
        }
    }
    object IEnumerator.Current => Current;
    /// <summary>
    /// Returns this same instance; the class holds no fields, so there is no enumeration state to
    /// share.
    /// </summary>
    public IEnumerator<T> GetEnumerator()
    {
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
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
