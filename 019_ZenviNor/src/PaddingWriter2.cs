using System.IO;

/// <summary>
/// Writes a record by skipping over the number of bytes given by its flags.
/// </summary>
internal sealed class PaddingWriter2 : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        // The flags value is the byte count to skip; zero skips nothing.
        if (record.GetFlags5() != 0)
        {
            // Seeks instead of writing, so the skipped bytes are whatever the stream already holds
            // there.
            writer.BaseStream.Seek(record.GetFlags5(), SeekOrigin.Current);
        }

        return true;
    }
}
