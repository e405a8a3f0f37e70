/*
 * Lets a data reader be walked with foreach in one pass only, since GetEnumerator returns this
 * same object and Reset throws.
 */
using System;
using System.Collections;
using System.Data;

internal sealed class DataReaderEnumerator : IEnumerable, IEnumerator
{
    private readonly IDataReader reader;

    internal DataReaderEnumerator(IDataReader x) { reader = x; }
    IEnumerator IEnumerable.GetEnumerator() { return this; }
    bool IEnumerator.MoveNext() { return reader.Read(); }
    void IEnumerator.Reset() { throw new NotSupportedException(); }
    /// <summary>
    /// Every item is the same reader, so a row's values must be read before the next MoveNext.
    /// </summary>
    object IEnumerator.Current { get { return reader; } }
}
