/// <summary>
/// Reads records from an iterator, and the constructor takes the first record as the primary
/// IntegerValue handle. The pending field buffers one record at a time. Each read fetches a record
/// only when none is pending, and clears the buffer after handing the record out. PeekToken fetches
/// ahead. If that record is an ICounterRange for which bqro(0) holds, PeekToken consumes it and
/// returns a PairSequence from its inner iterator's data handle; otherwise it leaves the record
/// buffered and returns null. TakeNext peeks once first, so such a record is consumed before the
/// first record TakeNext returns. TakeWrapped and TakeConverted return null when the iterator
/// yields null.
/// </summary>
internal sealed class ObjectStreamReader2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ObjectStreamReader2"/> class.
    /// </summary>
    public ObjectStreamReader2(IRecordIterator records)
    {
        this.records = records;
        primary = (IntegerValue)records.Next();
    }

    public IntegerValue PrimaryHandle()
    {
        return primary;
    }

    public PairSequence PeekToken()
    {
        peeked = true;
        if (pending == null)
            pending = records.Next();
        ICounterRange range = pending as ICounterRange;
        if (range != null && range.bqro(0))
        {
            IRecordIterator inner = (IRecordIterator)range.bqro(false, 16);
            pending = null;
            return PairSequence.FromObject(inner.GetDataHandle());
        }

        return null;
    }

    public IRecordReader2 TakeNext()
    {
        if (!peeked)
            PeekToken();
        if (pending == null)
            pending = records.Next();
        IRecordReader2 result = (IRecordReader2)pending;
        pending = null;
        return result;
    }

    public ItemWrapper2 TakeWrapped()
    {
        if (pending == null)
            pending = records.Next();
        if (pending != null)
        {
            IRecordIterator item = (IRecordIterator)pending;
            pending = null;
            return new ItemWrapper2(item);
        }

        return null;
    }

    public IRecordReader2 TakeConverted()
    {
        if (pending == null)
            pending = records.Next();
        if (pending != null)
        {
            ICounterRange range = (ICounterRange)pending;
            pending = null;
            return (IRecordReader2)ExpressionFactory2.eopk(range, 1, false, 17);
        }

        return null;
    }

    /// <summary>
    /// Backing store for the <see cref="PrimaryHandle"/> property.
    /// </summary>
    private IntegerValue primary;

    private IRecordIterator records;
    private IDataProvider pending;
    private bool peeked;
}
