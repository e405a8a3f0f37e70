/*
 * Lets a data reader be walked by non-generic enumeration. Each MoveNext advances the reader by
 * one row, and Current returns the reader itself, positioned on that row. The object is its own
 * enumerator and Reset throws, so it can be walked only once.
 */
using System.Diagnostics;

internal sealed class DataReaderEnumerator : System.Collections.IEnumerable, System.Collections.IEnumerator
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly System.Data.IDataReader m_pReader;

    internal DataReaderEnumerator(System.Data.IDataReader pReader)
    {
        m_pReader = pReader;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this;
    }

    bool System.Collections.IEnumerator.MoveNext()
    {
        return m_pReader.Read();
    }

    void System.Collections.IEnumerator.Reset()
    {
        throw new System.NotSupportedException();
    }

    object System.Collections.IEnumerator.Current
    {
        get { return m_pReader; }
    }
}
