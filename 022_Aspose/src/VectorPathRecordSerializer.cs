/// <summary>
/// Converts a list of VectorPathRecord to and from a flat byte array of fixed 26-byte slots, with
/// the record factory doing the byte conversion for each record in both directions.
/// </summary>
internal static class VectorPathRecordSerializer
{
    private const int RecordSize = 26;

    public static byte[] Serialize(System.Collections.Generic.List<Aspose.PSD.FileFormats.Core.VectorPaths.VectorPathRecord> records)
    {
        if (records == null)
            throw new System.ArgumentNullException(StringTable.DecodeString(2109700987));

        // Slot i starts at byte i * 26, and an empty list gives an empty array.
        byte[] data = new byte[records.Count * RecordSize];

        for (int i = 0; i < records.Count; i++)
        {
            WriteRecord(records[i], data, i * RecordSize);
        }

        return data;
    }

    public static System.Collections.Generic.List<Aspose.PSD.FileFormats.Core.VectorPaths.VectorPathRecord>
        Deserialize(byte[] data)
    {
        if (data == null)
            throw new System.ArgumentNullException(StringTable.DecodeString(2109700966));

        System.Collections.Generic.List<Aspose.PSD.FileFormats.Core.VectorPaths.VectorPathRecord> records =
            new System.Collections.Generic.List<Aspose.PSD.FileFormats.Core.VectorPaths.VectorPathRecord>();

        // Integer division drops any partial slot: 60 bytes give 2 records, and the last 8 bytes
        // are ignored.
        int count = data.Length / RecordSize;
        for (int i = 0; i < count; i++)
        {
            records.Add(ReadRecord(data, i * RecordSize));
        }

        return records;
    }

    private static void WriteRecord(Aspose.PSD.FileFormats.Core.VectorPaths.VectorPathRecord record, byte[] data, int offset)
    {
        VectorPathBase path = Aspose.PSD.FileFormats.Core.VectorPaths.VectorPathRecordFactory.WrapPathRecord(record);
        byte[] bytes = path.ToBytes();

        // Only the first 26 bytes of ToBytes are kept; a shorter array makes BlockCopy throw
        // ArgumentException.
        System.Buffer.BlockCopy(bytes, 0, data, offset, RecordSize);
    }

    private static Aspose.PSD.FileFormats.Core.VectorPaths.VectorPathRecord ReadRecord(byte[] data, int offset)
    {
        byte[] bytes = new byte[RecordSize];
        System.Buffer.BlockCopy(data, offset, bytes, 0, RecordSize);

        return Aspose.PSD.FileFormats.Core.VectorPaths.VectorPathRecordFactory.ProducePathRecord(bytes);
    }
}
