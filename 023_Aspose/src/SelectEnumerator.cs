/*
 * Maps a sequence through a converter lazily and acts as its own enumerable and enumerator.
 * MoveNext, Reset and Dispose go straight to the inner enumerator. The converter runs on each read
 * of Current, so reading it twice converts twice.
 */
using System.Collections;
using System.Collections.Generic;

internal struct SelectEnumerator<T0, T1> : IEnumerable<T1>, IEnumerator<T1>
{
    private readonly Converter2<T0, T1> _convertHandler;
    private readonly IEnumerator<T0> _enumerator;

    public SelectEnumerator(IEnumerable<T0> enumerable, Converter2<T0, T1> convertHandler)
    {
        this._convertHandler = convertHandler;
        this._enumerator = enumerable.GetEnumerator();
    }

    public T1 Current => this._convertHandler(this._enumerator.Current);

    object IEnumerator.Current => Current;

    public bool MoveNext()
    {
        return this._enumerator.MoveNext();
    }

    public void Reset()
    {
        this._enumerator.Reset();
    }

    /// <summary>
    /// Returns a boxed copy of this struct. Every copy holds the same inner enumerator, so all
    /// copies advance together and the sequence can be walked only once.
    /// </summary>
    public IEnumerator<T1> GetEnumerator()
    {
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public void Dispose()
    {
        this._enumerator.Dispose();
    }
}
