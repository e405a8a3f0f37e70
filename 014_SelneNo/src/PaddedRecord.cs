/*
 * Image segment with one JSON-serialized short. WriteData writes it as two big-endian bytes after
 * the segment's own Write output.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class PaddedRecord : ImageSegment
{
    [JsonProperty]
    private short padding;

    public short GetPadding()
    {
        return this.padding;
    }

    public void SetPadding(short value)
    {
        this.padding = value;
    }

    internal override void WriteData(StreamContainer stream)
    {
        Write(stream);
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.padding));
    }
}
