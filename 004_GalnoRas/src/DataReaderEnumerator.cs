using System;
using System.Collections;
using System.Data;
using System.Diagnostics;

internal sealed class DataReaderEnumerator : IEnumerable, IEnumerator
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IDataReader reader;

    internal DataReaderEnumerator(IDataReader reader)
    {
        this.reader = reader;
    }

    /// <summary>
    /// The same object serves as both enumerable and enumerator. Current is the reader itself, on
    /// its current row, and Reset is unsupported.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this;
    }

    bool IEnumerator.MoveNext()
    {
        return reader.Read();
    }

    void IEnumerator.Reset()
    {
        throw new NotSupportedException();
    }

    object IEnumerator.Current
    {
        get
        {
            return reader;
        }
    }
}
