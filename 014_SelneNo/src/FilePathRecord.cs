/*
 * Holds a full path string, serialized to JSON through the opted-in field, and writes it as a
 * block: a constant four-byte code, the path's byte length, then the path bytes, both integers
 * big-endian.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class FilePathRecord : KeyedStreamBlock
{
    [JsonProperty]
    private string fullPath;

    public override int GetSize()
    {
        return 1634494835;
    }

    /// <summary>
    /// Zero when no path is set; otherwise the byte count under the named encoding, not the
    /// character count.
    /// </summary>
    public int GetPathByteCount()
    {
        int count = 0;
        if (this.GetFullPath() != null)
        {
            count = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312475699)).GetByteCount(this.GetFullPath());
        }

        return count;
    }

    public string GetFullPath()
    {
        return this.fullPath;
    }

    public void SetFullPath(string value)
    {
        this.fullPath = value;
    }

    /// <summary>
    /// Adds 4 for the length field plus the encoded path size to GetLength(); a 10-byte path gives
    /// GetLength() + 14.
    /// </summary>
    public override int GetAlignment()
    {
        return this.GetLength() + 4 + this.GetPathByteCount();
    }

    protected override void WriteBody(StreamContainer stream)
    {
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1634494835));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.GetPathByteCount()));
        stream.Write(PsdIoHelpers.EncodeUtf8(this.GetFullPath()));
    }
}
