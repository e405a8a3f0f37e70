/*
 * An empty sequence that is its own enumerator. MoveNext always returns false, Reset and Dispose
 * do nothing, and reading Current throws NotSupportedException, so one instance can serve any
 * number of enumerations.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class EmptyEnumerable<T> : IEnumerable<T>, IEnumerable, IEnumerator<T>, IEnumerator, IDisposable
{
    public T Current => throw new NotSupportedException(StringDecoder.DecodeString(312912424));

    object IEnumerator.Current => Current;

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
