/*
 * Writes the shared header, then the flag, ratio and option, then the data bytes when there are
 * any.
 */
using System.IO;

internal sealed class ExtendedRecordWriter2 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey entry, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(entry, writer);
        ExtendedRecord6 record = (ExtendedRecord6)entry;

        writer.Write(record.GetFlag());
        writer.Write(record.GetRatio());
        writer.Write(record.GetOption());
        // When data is null nothing more is written. The bytes are written raw, with no length
        // before them.
        if (record.GetData() != null) writer.Write(record.GetData());

        return true;
    }
}
