/// <summary>
/// Decodes a big-endian blob, a 16-bit count at offset 0 followed by that many 32-bit integers,
/// into an ObjectRecord.
/// </summary>
[StringValue]
internal sealed class IntArrayDecoder : IBlobDecoder {
    public int GetVersion() {
        return 1069;
    }
    public BinaryRecord Decode(byte[] data) {
        ObjectRecord record = new ObjectRecord();
        record.SetValueCount(BigEndianConverter.ReadInt16BigEndian(data, 0));
        // Rejects counts the payload can't hold: a 10-byte blob allows at most (10-2)/4 = 2
        // values.
        if (record.GetValueCount() < 0 || record.GetValueCount() > (data.Length - 2) / 4) {
            throw new System.IO.InvalidDataException();
        }
        record.SetValues(new int[record.GetValueCount()]);
        for (int index = 0; index < record.GetValueCount(); index++) {
            record.GetValues()[index] = BigEndianConverter.ReadInt32BigEndian(data, index * 4 + 2);
        }
        return record;
    }
}
