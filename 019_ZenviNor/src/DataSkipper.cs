/*
 * Writes no bytes. A nonzero Flags5 value moves the writer's stream forward by that many bytes,
 * and the method always returns true.
 */
using System.IO;

internal sealed class DataSkipper : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        if (record.GetFlags5() != 0)
        {
            Stream stream = writer.BaseStream;
            stream.Seek((long)record.GetFlags5(), SeekOrigin.Current);
        }

        return true;
    }
}
