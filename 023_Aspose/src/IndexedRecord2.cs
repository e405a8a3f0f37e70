/// <summary>
/// Holds an id, an array of codes and an array of segments for a record built from another
/// RecordBase4; the accessors store and return the arrays by reference.
/// </summary>
internal sealed class IndexedRecord2 : RecordBase4
{
	private ushort id;
    private ushort[] codes;
    private PairRecord[] segments;

    internal IndexedRecord2(RecordBase4 record) : base(record)
    {
    }

    internal ushort GetId()
    {
        return id;
    }

    internal void SetId(ushort value)
    {
        id = value;
    }

    internal ushort[] GetCodes()
    {
        return this.codes;
    }

    internal void SetCodes(ushort[] value)
    {
        this.codes = value;
    }

    internal PairRecord[] GetSegments()
    {
        return this.segments;
    }

    internal void SetSegments(PairRecord[] value)
    {
        this.segments = value;
    }
}
