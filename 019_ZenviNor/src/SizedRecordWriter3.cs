/*
 * Writes the record's GetFlags5 value ahead of the body that subclasses write in WriteRecord.
 */
using System.IO;

internal abstract class SizedRecordWriter3
{
    protected abstract bool WriteRecord(RecordBase3 a, BinaryWriter b);

    internal bool WriteSizedRecord(RecordBase3 a, BinaryWriter b)
    {
        b.Write(a.GetFlags5());
        return WriteRecord(a, b);
    }
}
