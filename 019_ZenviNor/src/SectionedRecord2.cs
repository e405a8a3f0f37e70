/// <summary>
/// Reads a record made of a header table, common object data and extended data.
/// </summary>
internal class SectionedRecord2 : BitStreamReader
{
    private long objectHandle;
    private int headerCount;
    private int headerSize;

    private void SetObjectHandle(long value)
    {
        objectHandle = value;
    }

    public int GetHeaderCount()
    {
        return headerCount;
    }

    public void SetHeaderCount(int value)
    {
        headerCount = value;
    }

    public int GetHeaderSize()
    {
        return headerSize;
    }

    private void SetHeaderSize(int value)
    {
        headerSize = value;
    }

    /// <summary>
    /// Reads the record's parts in this fixed order: count, offset, header hook, flags, size,
    /// object handle, a short, extended data, common data, footer and trailer.
    /// </summary>
    public override void ReadBody()
    {
        int count = ReadIntValue();
        // The header size is eight bytes for each entry plus two extra entries, so a count of 3
        // gives 40.
        SetHeaderSize((count + 2) * 8);
        // The base ReadOffset and ReadSize read nothing and return 0. Overrides can supply real
        // values.
        int offset = (int)ReadOffset();
        WriteHeader(count, offset);
        ReadFlags();
        ReadSize();
        SetObjectHandle(ReadObjectRef().GetValue());
        ReadShort();
        ZenviNor.FileFormats.Cad.CadObjects.CadXdataContainer extendedData = new ZenviNor.FileFormats.Cad.CadObjects.CadXdataContainer();
        ReadExtendedData(extendedData);
        ReadCommonData();
        WriteFooter();
        ReadTrailer();
    }

    protected virtual long ReadOffset()
    {
        return 0L;
    }

    protected virtual long ReadSize()
    {
        return 0L;
    }

    protected virtual void ReadCommonData()
    {
    }

    protected virtual void WriteFooter()
    {
    }

    protected virtual void ReadTrailer()
    {
    }

    /// <summary>
    /// Unlike the other hooks, the default reads a short from the stream.
    /// </summary>
    protected virtual short ReadFlags()
    {
        return ReadShort();
    }

    protected virtual bool IsCompressed()
    {
        return false;
    }

    protected virtual void WriteExtendedData()
    {
    }

    protected virtual void WriteHeader(int count, int offset)
    {
    }
}
