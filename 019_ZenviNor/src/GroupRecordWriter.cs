/*
 * Writes an ObjectRecord3 in this order: the common header, its header through BrushWriter2, then
 * the id, then the item array only when the id is above zero. It always returns true.
 */
using System.IO;



internal sealed class GroupRecordWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(record, writer);
        ObjectRecord3 objectRecord = (ObjectRecord3)record;
        new BrushWriter2().WriteTo(writer, objectRecord.GetHeader());
        writer.Write(objectRecord.GetId());
        if (objectRecord.GetId() > 0u)
        {
            ArrayWriters.WriteGgoArray(writer, objectRecord.GetItems());
        }

        return true;
    }
}
