/*
 * Wraps a raw byte array as a resource. JSON serialization sees only the data field; stream output
 * is a big-endian header followed by the bytes and padding.
 */
using System.Runtime.CompilerServices;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class SerializableDataBlock : ResourceBase
{
    [JsonProperty]
    private byte[] data;

    [JsonConstructor]
    public SerializableDataBlock(byte[] data)
    {
        this.data = data;
    }

    [SpecialName]
    public override int GetSecondCode()
    {
        return 1668115571;
    }

    [SpecialName]
    public override int GetFirstCode()
    {
        return 943868237;
    }

    [SpecialName]
    public override int GetThirdCode()
    {
        // The third code is the byte count of the data; null data throws here.
        return this.data.Length;
    }

    [SpecialName]
    public override int GetFourthCode()
    {
        return 6;
    }

    public override void WriteBody(StreamContainer stream, int version)
    {
        // The header is the first and second codes as 4 bytes each, then the data length widened
        // to 8 bytes, all big-endian.
        byte[] value = ByteOrderConverter.Int32ToBigEndianBytes(GetFirstCode());
        byte[] value2 = ByteOrderConverter.Int32ToBigEndianBytes(GetSecondCode());
        byte[] value3 = ByteOrderConverter.Int64ToBigEndianBytes(GetThirdCode());
        stream.Write(value);
        stream.Write(value2);
        stream.Write(value3);
        // The offset before the data is kept so PadStream pads relative to where the data began.
        long position = stream.Position;
        stream.Write(this.data);
        PaddingHelper.PadStream(stream, position);
    }
}
