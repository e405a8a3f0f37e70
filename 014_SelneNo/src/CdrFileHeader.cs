using SelneNo;
using Newtonsoft.Json;

#if NET10_0_OR_GREATER
#nullable enable
#endif

[JsonObject(memberSerialization: MemberSerialization.OptIn)]
[Tag]
internal sealed class CdrFileHeader : PsdResource
{
    /// <summary>
    /// version
    /// </summary>
    private uint _version;

    /// <summary>
    /// HasRealMergedData
    /// </summary>
    private bool _hasRealMergedData;

    /// <summary>
    /// reader name
    /// </summary>
    private string? _readerName;

    /// <summary>
    /// writer name
    /// </summary>
    private string? _writerName;

    /// <summary>
    /// FileVersion
    /// </summary>
    private uint _fileVersion;

    /// <summary>
    /// CdrFileHeader constructor
    /// </summary>
    [JsonConstructor]
    public CdrFileHeader()
    {
        SetId(1057);
    }

    public override int GetDataSize()
    {
        return 9 +
               PsdIoHelpers.GetUnicodeStringSize(ReaderName) + // variable
               PsdIoHelpers.GetUnicodeStringSize(WriterName); // variable
    }

    public override int GetMinimalVersion()
    {
        return 6;
    }

    /// <summary>
    /// Version
    /// </summary>
    [JsonProperty]
    public uint Version
    {
        get { return this._version; }
        set { this._version = value; }
    }

    /// <summary>
    /// HasRealMergedData
    /// </summary>
    [JsonProperty]
    public bool HasRealMergedData
    {
        get { return this._hasRealMergedData; }
        set { this._hasRealMergedData = value; }
    }

    /// <summary>
    /// ReaderName
    /// </summary>
    [JsonProperty]
    public string? ReaderName
    {
        get { return this._readerName; }
        set { this._readerName = value; }
    }

    /// <summary>
    /// WriterName
    /// </summary>
    [JsonProperty]
    public string? WriterName
    {
        get { return this._writerName; }
        set { this._writerName = value; }
    }

    /// <summary>
    /// FileVersion
    /// </summary>
    [JsonProperty]
    public uint FileVersion
    {
        get { return this._fileVersion; }
        set { this._fileVersion = value; }
    }

    /// <summary>
    /// Writes data to stream.
    /// </summary>
    /// <param name="outputStream">Output stream.</param>
    protected override void WriteContent(StreamContainer outputStream)
    {
        outputStream.Write(ByteOrderConverter.UInt32ToBigEndianBytes(Version));
        outputStream.WriteByte((byte)(HasRealMergedData ? 1 : 0));
        PsdIoHelpers.WriteSwappedUnicodeString(outputStream, ReaderName);
        PsdIoHelpers.WriteSwappedUnicodeString(outputStream, WriterName);
        outputStream.Write(ByteOrderConverter.UInt32ToBigEndianBytes(FileVersion));
    }
}
