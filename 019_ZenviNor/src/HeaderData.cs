/// <summary>
/// Container for header fields: a format version, offset and length pairs for a section and for
/// data, names, a record count and size, image channel buffers, a profile, and compressed and
/// extended flags. Each field has a getter and a setter that store and return values exactly as
/// given, with no validation and no link between fields. Nothing here checks that an offset plus
/// its length fits any buffer or stream.
/// </summary>
internal sealed class HeaderData
{
    private ushort formatVersion;
    private uint sectionOffset;
    private uint sectionLength;
    private uint dataOffset;
    private uint dataLength;
    private string[] names;
    private uint recordCount;
    private uint recordSize;
    private ImageBuffers[] channels;
    private ScanState4 profile;
    private bool isCompressed;
    private bool isExtended;

    public ushort GetFormatVersion()
    {
        return formatVersion;
    }

    public void SetFormatVersion(ushort value)
    {
        formatVersion = value;
    }

    public uint GetSectionOffset()
    {
        return sectionOffset;
    }

    public void SetSectionOffset(uint value)
    {
        sectionOffset = value;
    }

    public uint GetSectionLength()
    {
        return sectionLength;
    }

    public void SetSectionLength(uint value)
    {
        sectionLength = value;
    }

    public uint GetDataOffset()
    {
        return dataOffset;
    }

    public void SetDataOffset(uint value)
    {
        dataOffset = value;
    }

    public uint GetDataLength()
    {
        return dataLength;
    }

    public void SetDataLength(uint value)
    {
        dataLength = value;
    }

    public string[] GetNames()
    {
        return names;
    }

    /// <summary>
    /// Stores the caller's array reference itself, so later edits to that array show through
    /// GetNames.
    /// </summary>
    public void SetNames(string[] value)
    {
        names = value;
    }

    public uint GetRecordCount()
    {
        return recordCount;
    }

    public void SetRecordCount(uint value)
    {
        recordCount = value;
    }

    public uint GetRecordSize()
    {
        return recordSize;
    }

    public void SetRecordSize(uint value)
    {
        recordSize = value;
    }

    public ImageBuffers[] GetChannels()
    {
        return channels;
    }

    /// <summary>
    /// Keeps the given array by reference, so the caller and this header share the same
    /// ImageBuffers elements.
    /// </summary>
    public void SetChannels(ImageBuffers[] value)
    {
        channels = value;
    }

    public ScanState4 GetProfile()
    {
        return profile;
    }

    public void SetProfile(ScanState4 value)
    {
        profile = value;
    }

    public bool GetIsCompressed()
    {
        return isCompressed;
    }

    public void SetIsCompressed(bool value)
    {
        isCompressed = value;
    }

    public bool GetIsExtended()
    {
        return isExtended;
    }

    public void SetIsExtended(bool value)
    {
        isExtended = value;
    }
}
