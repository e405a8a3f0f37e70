/*
 * Writes the record's serialized fields and then appends its raw data bytes directly after them.
 */
using System.IO;

internal sealed class MxlRecordWriter : CollectionWriterBase
{
    internal override void WriteBinary(BinaryWriter writer, RecordBase7 record)
    {
        ResourceRecord resource = (ResourceRecord)record;
        new RecordSerializer().WriteBinary(writer, resource);
        writer.Write(resource.get_Data());
    }
}
