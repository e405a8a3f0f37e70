/*
 * Filters a sequence lazily with a predicate, acting as both the sequence and its only enumerator.
 * The source enumerator is taken once in the constructor, so a second pass continues where the
 * first stopped unless Reset is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class WhereEnumerator<T0> : IEnumerable<T0>, IEnumerable, IEnumerator<T0>, IDisposable, IEnumerator
{
    private readonly ValueConverter5<T0, bool> predicate;
    private readonly IEnumerator<T0> source;

    public WhereEnumerator(IEnumerable<T0> items, ValueConverter5<T0, bool> predicate)
    {
        this.predicate = predicate;
        this.source = items.GetEnumerator();
    }

    public T0 Current
    {
        get
        {
            return this.source.Current;
        }
    }

    object IEnumerator.Current
    {
        get
        {
            return this.Current;
        }
    }

    /// <summary>
    /// Skips items until one passes; Current then returns that item from the source.
    /// </summary>
    public bool MoveNext()
    {
        while (this.source.MoveNext())
        {
            if (this.predicate(this.source.Current))
            {
                return true;
            }
        }
        return false;
    }

    public void Reset()
    {
        this.source.Reset();
    }

    public IEnumerator<T0> GetEnumerator()
    {
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Releases the source enumerator taken in the constructor.
    /// </summary>
    public void Dispose()
    {
        this.source.Dispose();
    }
}
