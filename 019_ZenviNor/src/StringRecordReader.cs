/// <summary>
/// ReadText reads a 16-bit length, fetches bytes with ReadTerminatedBytes, decodes all but the last
/// two-byte unit and advances past every byte fetched. WriteStringField turns null into an empty
/// string.
/// </summary>
internal sealed class StringRecordReader : SummaryInfoHandler
{
    internal override string ReadText()
    {
        int length = ByteConverter.ReadUInt16At(data, (int)position);
        position += 2;
        byte[] a1 = ByteConverter.ReadTerminatedBytes(data, (int)position, length * 2, 2);
        string result = ByteConverter.DecodeUnicodeString(a1, 0, a1.Length / 2 - 1);
        position += a1 != null ? a1.Length : 0;
        return result;
    }

    protected override void WriteStringField(string value)
    {
        if (value == null) value = string.Empty;
        reader.WriteStringFlag(value, true);
    }
}
