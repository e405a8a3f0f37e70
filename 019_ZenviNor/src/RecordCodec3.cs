/// <summary>
/// Converts lists of SerializableBlock to and from a flat byte array of fixed 26-byte records.
/// </summary>
internal static class RecordCodec3
{
    public static byte[] EncodeRecords(System.Collections.Generic.List<SerializableBlock> records)
    {
        if (records == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923763037));
        }
        // Record i occupies bytes i × 26 through i × 26 + 25, and WriteRecord copies the first 26
        // bytes of its payload there.
        byte[] array = new byte[records.Count * 26];
        for (int i = 0; i < records.Count; i++)
        {
            WriteRecord(records[i], array, i * 26);
        }
        return array;
    }

    public static System.Collections.Generic.List<SerializableBlock> DecodeRecords(byte[] data)
    {
        if (data == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923763032));
        }
        System.Collections.Generic.List<SerializableBlock> list = new System.Collections.Generic.List<SerializableBlock>();
        // Trailing bytes that do not fill a whole record are ignored. For example, 60 bytes give 2
        // records.
        int count = data.Length / 26;
        for (int i = 0; i < count; i++)
        {
            list.Add(ReadRecord(data, i * 26));
        }
        return list;
    }

    private static void WriteRecord(SerializableBlock record, byte[] target, int offset)
    {
        System.Buffer.BlockCopy(record.GetPayloadBytes(), 0, target, offset, 26);
    }

    private static SerializableBlock ReadRecord(byte[] data, int offset)
    {
        // Each chunk is copied into its own buffer and turned back into a block by a new
        // CodecFactory.
        CodecFactory factory = new CodecFactory();
        byte[] buffer = new byte[26];
        System.Buffer.BlockCopy(data, offset, buffer, 0, 26);
        return factory.Create(buffer);
    }
}
