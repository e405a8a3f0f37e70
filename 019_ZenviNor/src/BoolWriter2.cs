/*
 * Writes the index of an IndexHolder6 record and always reports success by returning true.
 */
using System.IO;

internal sealed class BoolWriter2 : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        IndexHolder6 holder = (IndexHolder6)record;
        writer.Write(holder.GetIndex());
        return true;
    }
}
