/// <summary>
/// Reads chart source fields in order from a record iterator: first an integer version, then an
/// optional IA5 string and an optional nested record, and last either a stream source, kept as the
/// data range, or a trailer descriptor. Each optional field is recognised by the type of the next
/// record, and a match consumes one more record. The iterator is kept so that GetDescriptor can
/// read on from where the constructor stopped. Create accepts a ValueList2 or an iterator and
/// returns null for any other input.
/// </summary>
internal sealed class ChartSourceInfo
{
    private IntegerValue version;
    private DerIA5String firstLink;
    private SecondaryPart secondLink;
    private IStreamSource3 dataRange;
    private TrailerPart descriptor;
    private IRecordIterator records;

    private ChartSourceInfo(IRecordIterator records)
    {
        this.records = records;
        this.version = IntegerValue.dbxi(records.Next());
        Asn1Object obj = records.Next().GetDataHandle();
        if (obj is DerIA5String)
        {
            this.firstLink = DerIA5String.ecjj(obj);
            obj = records.Next().GetDataHandle();
        }
        if (obj is IRecordIterator)
        {
            this.secondLink = SecondaryPart.dsui(obj.GetDataHandle());
            obj = records.Next().GetDataHandle();
        }
        if (obj is IStreamSource3)
        {
            this.dataRange = (IStreamSource3)obj;
        }
        else
        {
            this.descriptor = TrailerPart.cqou(obj);
        }
    }

    public static ChartSourceInfo Create(object source)
    {
        if (source is ValueList2) return new ChartSourceInfo(((ValueList2)source).bryh());
        if (source is IRecordIterator) return new ChartSourceInfo((IRecordIterator)source);
        return null;
    }

    public DerIA5String GetFirstLink()
    {
        return this.firstLink;
    }

    public SecondaryPart GetSecondLink()
    {
        return this.secondLink;
    }

    public IStreamSource3 GetDataRange()
    {
        return this.dataRange;
    }

    public TrailerPart GetDescriptor()
    {
        if (this.descriptor == null)
        {
            // When the constructor has not already read it, read lazily from the shared iterator
            // at the position the constructor left, then cached.
            this.descriptor = TrailerPart.cqou(this.records.Next().GetDataHandle());
        }
        return this.descriptor;
    }
}
