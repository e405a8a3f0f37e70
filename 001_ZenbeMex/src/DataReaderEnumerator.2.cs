internal sealed partial class DataReaderEnumerator : System.Collections.IEnumerable, System.Collections.IEnumerator
{
    internal DataReaderEnumerator(System.Data.IDataReader dataReader)
    {
        reader = dataReader;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        // The object is its own enumerator, so every GetEnumerator call returns this same instance
        // and shares the reader's position; a second foreach continues from the current row.
        return this;
    }
    bool System.Collections.IEnumerator.MoveNext()
    {
        // Advances the reader one row and returns false once no rows remain.
        return reader.Read();
    }
    void System.Collections.IEnumerator.Reset()
    {
        // Reset throws because IDataReader has no way to go back to the first row.
        throw new System.NotSupportedException();
    }
    object System.Collections.IEnumerator.Current
    {
        get
        {
            // Current is the reader itself, positioned on the current row, not that row's values.
            return reader;
        }
    }
}
