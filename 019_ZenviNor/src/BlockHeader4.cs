/// <summary>
/// Holds the fields of one block header as plain get/set pairs: flags, chunk offset and size, a
/// timestamp, a version, a record count and a record size, plus arrays of segments, groups and
/// records. Setters store values without checks, so this class does not tie the record count or
/// record size to the length of the records array.
/// </summary>
internal sealed class BlockHeader4
{
    private uint headerFlags;
    private uint chunkOffset;
    private uint chunkSize;
    private uint timeStamp;
    private TimestampData[] segments;
    private int version;
    private RecordHeader7[] groups;
    private uint recordCount;
    private uint recordSize;
    private MetricsSample[] records;

    public uint GetHeaderFlags()
    {
        return this.headerFlags;
    }

    public void SetHeaderFlags(uint value)
    {
        this.headerFlags = value;
    }

    public uint GetChunkOffset()
    {
        return this.chunkOffset;
    }

    public void SetChunkOffset(uint value)
    {
        this.chunkOffset = value;
    }

    public uint GetChunkSize()
    {
        return this.chunkSize;
    }

    public void SetChunkSize(uint value)
    {
        this.chunkSize = value;
    }

    public uint GetTimeStamp()
    {
        return this.timeStamp;
    }

    public void SetTimeStamp(uint value)
    {
        this.timeStamp = value;
    }

    public TimestampData[] GetSegments()
    {
        return this.segments;
    }

    public void SetSegments(TimestampData[] value)
    {
        this.segments = value;
    }

    public int GetVersion()
    {
        return this.version;
    }

    public void SetVersion(int value)
    {
        this.version = value;
    }

    public RecordHeader7[] GetGroups()
    {
        return this.groups;
    }

    public void SetGroups(RecordHeader7[] value)
    {
        this.groups = value;
    }

    public uint GetRecordCount()
    {
        return this.recordCount;
    }

    public void SetRecordCount(uint value)
    {
        this.recordCount = value;
    }

    public uint GetRecordSize()
    {
        return this.recordSize;
    }

    public void SetRecordSize(uint value)
    {
        this.recordSize = value;
    }

    /// <summary>
    /// Returns the stored array itself, so element changes a caller makes are seen by every later
    /// caller; SetRecords likewise keeps the caller's array rather than a copy.
    /// </summary>
    public MetricsSample[] GetRecords()
    {
        return this.records;
    }

    public void SetRecords(MetricsSample[] value)
    {
        this.records = value;
    }
}
