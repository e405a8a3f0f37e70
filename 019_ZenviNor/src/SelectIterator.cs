/*
 * Lazily maps a source sequence through a converter. The object is both the sequence and its own
 * enumerator, wrapping one source enumerator taken at construction. Moving, resetting and
 * disposing are all passed to that source.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class SelectIterator<T0, T1> : IEnumerable<T1>, IEnumerator<T1>
{
    private readonly ValueConverter5<T0, T1> converter;
    private readonly IEnumerator<T0> source;

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    public SelectIterator(IEnumerable<T0> items, ValueConverter5<T0, T1> converter)
    {
        this.converter = converter;
        this.source = items.GetEnumerator();
    }

    public T1 Current
    {
        get
        {
            // The converter runs on every read of Current, so reading it twice converts the same
            // item twice.
            return converter(source.Current);
        }
    }

    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    /// <summary>
    /// Performs MoveNext.
    /// </summary>
    public bool MoveNext()
    {
        return source.MoveNext();
    }

    public void Reset()
    {
        source.Reset();
    }

    /// <summary>
    /// This returns the same instance each time, so separate loops share one position instead of
    /// starting over.
    /// </summary>
    public IEnumerator<T1> GetEnumerator()
    {
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Performs Dispose.
    /// </summary>
    public void Dispose()
    {
        source.Dispose();
    }
}
