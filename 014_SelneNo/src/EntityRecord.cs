/// <summary>
/// Holds one record's numeric fields, two arrays, an image header and two flags, each behind a
/// plain get/set pair with no checks, conversions or derived values. The getters return the stored
/// arrays and header objects themselves, so changes made through them show in the record, and
/// setters keep whatever reference they are given.
/// </summary>
internal sealed class EntityRecord
{
    private ushort recordType;
    private uint handle;
    private uint size;
    private uint offset;
    private uint length;
    /// <summary>
    /// Nothing ties this array to count or length; it can be any size or null.
    /// </summary>
    private string[] names;
    private uint index;
    private uint count;
    private DecoderState3[] entries;
    private ImageHeaderState header;
    private bool isCompressed;
    private bool isValid;

    /// <summary>
    /// Sets nothing, so a new record reads zero for every number, false for both flags, and null
    /// for the names, entries and header until their setters run.
    /// </summary>
    public EntityRecord()
    {
    }

    public ushort GetRecordType()
    {
        return recordType;
    }

    public void SetRecordType(ushort value)
    {
        recordType = value;
    }

    public uint GetHandle()
    {
        return handle;
    }

    public void SetHandle(uint value)
    {
        handle = value;
    }

    public uint GetSize()
    {
        return size;
    }

    public void SetSize(uint value)
    {
        size = value;
    }

    public uint GetOffset()
    {
        return offset;
    }

    public void SetOffset(uint value)
    {
        offset = value;
    }

    public uint GetLength()
    {
        return length;
    }

    public void SetLength(uint value)
    {
        length = value;
    }

    public string[] GetNames()
    {
        return names;
    }

    public void SetNames(string[] value)
    {
        names = value;
    }

    public uint GetIndex()
    {
        return index;
    }

    public void SetIndex(uint value)
    {
        index = value;
    }

    public uint GetCount()
    {
        return count;
    }

    public void SetCount(uint value)
    {
        count = value;
    }

    public DecoderState3[] GetEntries()
    {
        return entries;
    }

    public void SetEntries(DecoderState3[] value)
    {
        entries = value;
    }

    public ImageHeaderState GetHeader()
    {
        return header;
    }

    public void SetHeader(ImageHeaderState value)
    {
        header = value;
    }

    public bool GetIsCompressed()
    {
        return isCompressed;
    }

    public void SetIsCompressed(bool value)
    {
        isCompressed = value;
    }

    public bool GetIsValid()
    {
        return isValid;
    }

    public void SetIsValid(bool value)
    {
        isValid = value;
    }
}
