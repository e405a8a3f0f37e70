/*
 * Writes no bytes for a record. When the record's Flags5 value is nonzero, it seeks that many
 * bytes forward from the current position, and it always reports success.
 */
using System.IO;

internal sealed class PaddingWriter4 : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        RecordBase3 padded = record;
        if (padded.GetFlags5() != 0)
        {
            BinaryWriter writer1 = writer;
            writer1.BaseStream.Seek((long)padded.GetFlags5(), SeekOrigin.Current);
        }

        return true;
    }
}
