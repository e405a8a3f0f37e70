/// <summary>
/// Holds the fixed fields of an archive entry header as plain get/set pairs, with no validation.
/// ReadHeader reads them in a fixed order: CRC, compressed and uncompressed sizes as 32-bit values,
/// version and flags as 16-bit values, then method, attributes, three times and external attributes
/// as 32-bit values. That is 40 bytes in all, in the byte order of BinaryStreamReader. The method
/// is cast to gmm without a range check. Extra data is never read here and stays null until
/// SetExtra is called.
/// </summary>
internal sealed class ZipEntryHeader
{
    private uint crc;

    private uint compressedSize;

    private uint uncompressedSize;

    private ushort version;

    private ushort flags;

    private gmm method;

    private uint attributes;

    private uint modifiedTime;

    private uint createdTime;

    private uint accessTime;

    private uint externalAttributes;

    private byte[] extra;

    public uint GetCrc() => crc;

    public void SetCrc(uint value)
    {
        crc = value;
    }

    public uint GetCompressedSize() => compressedSize;

    public void SetCompressedSize(uint value)
    {
        compressedSize = value;
    }

    public uint GetUncompressedSize() => uncompressedSize;

    public void SetUncompressedSize(uint value)
    {
        uncompressedSize = value;
    }

    public ushort GetVersion() => version;

    public void SetVersion(ushort value)
    {
        version = value;
    }

    public ushort GetFlags() => flags;

    public void SetFlags(ushort value)
    {
        flags = value;
    }

    public gmm GetMethod() => method;

    public void SetMethod(gmm value)
    {
        method = value;
    }

    public uint GetAttributes() => attributes;

    public void SetAttributes(uint value)
    {
        attributes = value;
    }

    public uint GetModifiedTime() => modifiedTime;

    public void SetModifiedTime(uint value)
    {
        modifiedTime = value;
    }

    public uint GetCreatedTime() => createdTime;

    public void SetCreatedTime(uint value)
    {
        createdTime = value;
    }

    public uint GetAccessTime() => accessTime;

    public void SetAccessTime(uint value)
    {
        accessTime = value;
    }

    public uint GetExternalAttributes() => externalAttributes;

    public void SetExternalAttributes(uint value)
    {
        externalAttributes = value;
    }

    public byte[] GetExtra() => extra;

    public void SetExtra(byte[] value)
    {
        extra = value;
    }

    internal static ZipEntryHeader ReadHeader(BinaryStreamReader orderedStreamReader)
    {
        var psParams = new ZipEntryHeader();
        psParams.SetCrc(orderedStreamReader.ReadUInt32());
        psParams.SetCompressedSize(orderedStreamReader.ReadUInt32());
        psParams.SetUncompressedSize(orderedStreamReader.ReadUInt32());
        psParams.SetVersion(orderedStreamReader.ReadUInt16());
        psParams.SetFlags(orderedStreamReader.ReadUInt16());
        psParams.SetMethod((gmm)orderedStreamReader.ReadUInt32());
        psParams.SetAttributes(orderedStreamReader.ReadUInt32());
        psParams.SetModifiedTime(orderedStreamReader.ReadUInt32());
        psParams.SetCreatedTime(orderedStreamReader.ReadUInt32());
        psParams.SetAccessTime(orderedStreamReader.ReadUInt32());
        psParams.SetExternalAttributes(orderedStreamReader.ReadUInt32());
        return psParams;
    }
}
