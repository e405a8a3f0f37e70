/*
 * Writes the data of a BinaryBlock record to the writer unchanged and reports success.
 */
using System.IO;

internal sealed class ValueRecordWriter : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        var block = (BinaryBlock)record;
        writer.Write(block.GetData());
        return true;
    }
}
