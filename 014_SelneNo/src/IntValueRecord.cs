/*
 * Stores one 32-bit integer as its 4-byte big-endian encoding, which is what WriteBody writes
 * after the default header.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class IntValueRecord : ResourceBase
{
    [JsonProperty]
    private byte[] data;

    public IntValueRecord(int value)
    {
        SetValue(value);
    }

    public IntValueRecord(byte[] data)
    {
        // Exactly four bytes are accepted, and the array is kept as given, not copied.
        if (data.Length != 4)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312887234));
        }

        this.data = data;
    }

    public int GetValue()
    {
        return ByteOrderConverter.ReadInt32BigEndian(data, 0);
    }

    internal void SetValue(int value)
    {
        // For example, 1 becomes bytes 0, 0, 0, 1 and 258 becomes 0, 0, 1, 2.
        data = ByteOrderConverter.Int32ToBigEndianBytes(value);
    }

    public override int GetFirstCode()
    {
        return 943868237;
    }

    public override int GetSecondCode()
    {
        return 1819896164;
    }

    public override int GetThirdCode()
    {
        // Zero when no data is set, otherwise the byte count, which is 4 after either constructor.
        int length = 0;
        if (data != null)
        {
            length += data.Length;
        }

        return length;
    }

    public override int GetFourthCode()
    {
        return 5;
    }

    public override void WriteBody(StreamContainer container, int index)
    {
        WriteDefaultHeader(container);
        container.Write(data);
    }
}
