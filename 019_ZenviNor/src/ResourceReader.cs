/*
 * Builds a DrawRectsRecord from the header and a 32-bit flags word read from the stream, then
 * replaces the caller's header with it.
 */
using System.IO;

internal sealed class ResourceReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        var record = new DrawRectsRecord(header);
        var reader = new BinaryReader(stream);
        record.SetFlags(reader.ReadUInt32());
        // The active flag decides whether component or script child arrays follow.
        if (record.IsActive())
        {
            record.SetChildren(RecordArrayReaders.ReadComponentRecordArray(record.GetFlags(), reader));
        }
        else
        {
            record.SetChildren(RecordArrayReaders.ReadScriptRecordArray(record.GetFlags(), reader));
        }
        header = record;
        return true;
    }
}
