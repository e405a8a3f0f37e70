/*
 * Writes no bytes for the record; a nonzero GetFlags5 value instead moves the output stream
 * forward by that many bytes.
 */
using System.IO;

internal sealed class EmptyPayloadWriter : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 eedata, BinaryWriter writer)
    {
        RecordBase3 record = eedata;
        if (record.GetFlags5() != 0)
        {
            writer.BaseStream.Seek((long)record.GetFlags5(), SeekOrigin.Current);
        }
        return true;
    }
}
