/// <summary>
/// Parses a record whose ID is the first four bytes read as a big-endian integer; shorter arrays
/// throw.
/// </summary>
[Tag]
internal sealed class RecordFactory3 : ChannelInfoBase {
    public int TypeCode() { return 1044; }

    public PsdResource ReadRecord(byte[] data) {
        var record = new ObjectIdRecord();
        if (data.Length < 4) 
            throw new PsdContextException(StringDecoder.DecodeString(312871562), record);
        record.Id = ByteOrderConverter.ReadInt32BigEndian(data, 0);
        return record;
    }
}
