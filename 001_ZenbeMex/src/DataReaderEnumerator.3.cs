/*
 * Lets foreach walk an IDataReader's rows: the object is its own enumerator, each MoveNext calls
 * Read, and Current is the reader itself.
 */
using System.Collections;
using System.Data;

internal sealed class DataReaderEnumerator : IEnumerable, IEnumerator
{
    private readonly IDataReader mReader;

    internal DataReaderEnumerator(IDataReader reader)
    {
        mReader = reader;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        // Returns this, not a fresh enumerator, so a second enumeration carries on from the
        // reader's current row.
        return this;
    }

    bool IEnumerator.MoveNext()
    {
        return mReader.Read();
    }

    void IEnumerator.Reset()
    {
        throw new System.NotSupportedException();
    }

    object IEnumerator.Current => mReader;
}
